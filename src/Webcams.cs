using UnityEngine;

public class Webcams : MonoBehaviour 
{
	public Transform[] pieceContainers;
	//created in start and stopped on destroy of level
	WebCamTexture webcamTexture;
	
	void Start() 
	{
		webcamTexture = new WebCamTexture();
		int deviceNumber = 1;
		// Index 1 means the second device, so this throws when fewer than two cameras are present.
		webcamTexture.deviceName = WebCamTexture.devices[deviceNumber].name;

		// Only the container for the selected difficulty gets the feed; each child needs at least
		// two materials.
		foreach(Transform child in pieceContainers[GlobalVars.SelectedDifficulty])
		{
			child.GetComponent<Renderer>().material.mainTexture = webcamTexture;
			child.GetComponent<Renderer>().materials[1].mainTexture = webcamTexture;
		}
		webcamTexture.Play();
	}
	void OnLevelWasLoaded()
	{
		//stop webcam feed in levels
		webcamTexture.Stop();
	}
	void OnDestroy()
	{
		webcamTexture.Stop();
	}
		
}

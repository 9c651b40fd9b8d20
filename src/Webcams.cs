using UnityEngine;

public class Webcams : MonoBehaviour 
{
	public Transform[] pieceContainers;
	//created in start and stopped on destroy of level
	WebCamTexture webcamTexture;
	
	void Start() 
	{
		webcamTexture = new WebCamTexture();
		// The second device where there are two or more, else the only one.
		int deviceNumber = WebCamTexture.devices.Length > 1 ? 1 : 0;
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

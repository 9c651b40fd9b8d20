/*
 * One frame after starting, turns off the post-effect component on this object and creates a
 * square render texture. The texture is 512 pixels when the system memory size is 2200 MB or less,
 * and 1024 otherwise. It then becomes the target of the camera tagged SourceCamera and the main
 * texture of mat.
 */
using UnityEngine;
using System.Collections;

// Lowers the resolution of the generated texture for the endgame poster on low-memory devices.
public class OldDevicePerformance : MonoBehaviour {
	public Material mat;
	
	IEnumerator Start () {
		yield return 0;
		Debug.Log("Screen resolution is (width): " + Screen.currentResolution.width);
		GetComponent<UnityStandardAssets.ImageEffects.PostEffectsBase>().enabled = false;
		RenderTexture tex;
		if (SystemInfo.systemMemorySize <= 2200) {
			tex = new RenderTexture(512, 512, 24);
		} else {
			tex = new RenderTexture(1024, 1024, 24);
		}
		GameObject sourceCam = GameObject.FindGameObjectWithTag("SourceCamera");
		// If no object carries the tag, the texture is created but not assigned anywhere.
		if (sourceCam != null) {
			sourceCam.GetComponent<Camera>().targetTexture = tex;
			mat.mainTexture = tex;
			print("SourceCamera: texture assigned.");
		}
	}
}

/*
 * Creates a copy of obj at spawnPoint with no rotation each time BuildObject is called.
 */
using UnityEngine;

public class ObjectBuilderScript : MonoBehaviour {
	public GameObject obj;
	public Vector3 spawnPoint;

	public void BuildObject() {
		Instantiate(obj, spawnPoint, Quaternion.identity);
	}
}

/*
 * Each frame sets this object's local x to the main camera's x divided by 85, so it follows camera
 * moves at a small scale.
 */
using UnityEngine;

public class TableLegs : MonoBehaviour {
	Transform t;
	Transform cam;
	void Start () {
		t = transform;
		cam = Camera.mainCamera.transform;
	}
	
	void Update () {
		t.localPosition = new Vector3(cam.position.x/85,0f,0f);
	}
}

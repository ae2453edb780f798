/*
 * Spins this object around the z axis at -5 degrees per second, scaled by frame time.
 */
using UnityEngine;

public class RotateRays : MonoBehaviour {
	Transform t;
	float speed;
	void Start () {
		t = transform;
		speed = -5f;
	}
	
	void Update () {	
		t.Rotate(Vector3.forward * speed * Time.deltaTime);
	}
}

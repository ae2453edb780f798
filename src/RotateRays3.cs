/*
 * Spins this object around the z axis at -2 degrees per second, scaled by frame time.
 */
using UnityEngine;

public class RotateRays3 : MonoBehaviour {
	Transform t;
	float speed;
	void Start () {
		t = transform;
		speed = -2f;
	}
	
	void Update () {	
		t.Rotate(Vector3.forward * speed * Time.deltaTime);
	}
}

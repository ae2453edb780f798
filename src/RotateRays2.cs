/*
 * Spins this object around the z axis at -9 degrees per second, scaled by frame time.
 */
using UnityEngine;

public class RotateRays2 : MonoBehaviour {
	Transform t;
	float speed;
	void Start () {
		t = transform;
		speed = -9f;
	}
	
	void Update () {	
		t.Rotate(Vector3.forward * speed * Time.deltaTime);
	}
}

/*
 * Moves its rigidbody's center of mass to (-0.7, -0.2, 0) on start.
 */
using UnityEngine;

public class COM : MonoBehaviour {

	void Start () {
		transform.rigidbody.centerOfMass = new Vector3 (-0.7f,-0.2f,0);
	}
	
	void Update ()
	{
	
	}
}

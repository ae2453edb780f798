/*
 * Pushes the body once at start with a random sideways impulse between -4 and 4.
 */
using UnityEngine;

public class LampForce : MonoBehaviour
{
	void Start()
	{
		float force = Random.Range(-4f, 4f);
		transform.rigidbody.AddForce(Vector3.right * force, ForceMode.Impulse);
		Debug.Log("asfsa");
	}

	void Update()
	{
		
	}
}

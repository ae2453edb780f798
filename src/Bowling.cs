using UnityEngine;

public class Bowling : MonoBehaviour {

	private Rigidbody r;
	private Transform t;
	private Transform sphere;
	// Use this for initialization
	void Start () {
		t = transform;
		r = t.rigidbody;

		sphere = t.FindChild ("Sprite");
		// Gives the child Sprite a random starting spin of 0–359°. A child with that name must
		// exist.
		sphere.Rotate (Vector3.forward * UnityEngine.Random.Range (0, 360));
	}

	void OnCollisionEnter(Collision col)
	{
	}
}

/*
 * Moves its object to a random x in [-30, 30], keeping y and z.
 */
using UnityEngine;

public class Building : MonoBehaviour {
	
	private Transform t;
	void Start () {
		t = transform;
		randomPos();
	}

	public void randomPos()
	{
		t.position = new Vector3 (UnityEngine.Random.Range (-30f, 30f), t.position.y, t.position.z);
	}
}

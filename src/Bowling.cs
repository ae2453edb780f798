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
		// Like Tennis: the squared impact, clamped to 300, gives a volume up to 0.667.
		float s = Mathf.Clamp(col.impactForceSum.sqrMagnitude, 0f, 300f);
		s /= 300f;
		if (!AudioManager.IsPlaying(21))
		{
			AudioManager.PlaySoundRandomPitchWithVolume(21, 0.1f, s / 1.5f);
		}
	}
}

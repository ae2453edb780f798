/*
 * Gives the ball's sprite a random starting rotation. On collision it plays sound 6 unless that
 * sound is already playing. The volume is the squared impact clamped to 300, divided by 300 and
 * then by 1.5, so it is at most about 0.67.
 */
using UnityEngine;

public class Tennis : MonoBehaviour {
	Rigidbody r;
	Transform t;
	Transform sphere;
	void Start () {
		t = transform;
		r = t.rigidbody;
		sphere = t.FindChild("Sprite");
		sphere.Rotate(Vector3.forward * Random.Range(0,360));
	}

	void OnCollisionEnter(Collision col) {
		float s = Mathf.Clamp(col.impactForceSum.sqrMagnitude, 0f, 300f);
		s /= 300f;
		if (!AudioManager.IsPlaying(6)) {
			AudioManager.PlaySoundRandomPitchWithVolume(6,0.1f,s/1.5f);
		}
	}
}

/*
 * Plays a volume-scaled impact sound on collision, unless that sound is already playing.
 */
using UnityEngine;

public class OnColSound : MonoBehaviour {
	private Rigidbody r;
	private Transform t;

	void Start(){
		t = transform;		
		r = t.rigidbody;
	}
	
	void OnCollisionEnter (Collision col) {
		// Squared impact is capped at 300, so vel reaches at most 0.6 and the volume vel/1.2 at
		// most 0.5.
		float vel = Mathf.Clamp(col.impactForceSum.sqrMagnitude, 0.0f, 300.0f);
		
		vel /= 500.0f;
		
		if(col.transform.tag == "Lamp") {
			int s = 5;
			if(!AudioManager.IsPlaying(s)){
				AudioManager.PlaySoundRandomPitchWithVolume(s, 0.1f, vel/1.2f);
			}
		}
		
		if(t.tag == "Tennis"){
			int s = 6;
			if(!AudioManager.IsPlaying(s)){
				AudioManager.PlaySoundRandomPitchWithVolume(s, 0.1f, vel/1.2f);
			}
		}
	}
}

/*
 * Counts down delay (0.001 s) in frame time, then loads SceneMain. The finished flag stops the
 * load from repeating in later frames.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {
	float delay = .001f;
	bool finished;
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if (delay > 0) {
			delay -= 1 * Time.deltaTime;
		} else {
			if (!finished) {
				Application.LoadLevel("SceneMain");
				finished = true;
			}
		}
	}
}

/*
 * Runs the table's side of the round. Update plays each player's check animation once, when that
 * player becomes ready. Until both are ready the table stays kinematic. Once both are ready, it
 * hides the ready UI once, keeps the body frozen for 0.7 s, then releases it, and once plays sound
 * 18 and the round banner. At round end in slow motion, it launches the table and spins it one way
 * or the other based on Game.p1won.
 */
using UnityEngine;

public class Table : MonoBehaviour {
	Transform t;
	Rigidbody r;
	float kineTime;
	bool soundPlayed;
	Transform textT;
	Transform tugText;
	tk2dTextMesh tugTextText;
	Transform ready;
	Transform scores;
	Transform tutorial;
	/// <summary>
	/// One-shot guards: each animation or sound below fires only on the first frame its condition
	/// holds.
	/// </summary>
	bool readyPlayed;
	bool p1checkPlayed;
	bool p2checkPlayed;
	bool forced;
	Menu ms;
	public Transform butt1;
	public Transform butt2;
	void Start () {
		ms = GameObject.Find("Main Camera").GetComponent<Menu>();
		textT = ms.textT;
		tugText = ms.tugText;
		tugTextText = ms.tugTextText;
		ready = ms.ready;
		scores = ms.scores;
		tutorial = ms.tutorial;
		butt1 = ms.butt1;
		butt2 = ms.butt2;
		t = transform;
		r = t.rigidbody;
		// Seconds the table stays kinematic after both players are ready. At 60 fps that is about
		// 42 frames.
		kineTime = 0.7f;
		butt1.animation.Play("ButtonReady");
		butt2.animation.Play("ButtonReady");
	}
	
	void Update () {
		if (!p1checkPlayed) {
			if (Game.p1ready) {
				butt1.animation.Play("ButtonCheck");
				p1checkPlayed = true;
			}
		}
		if (!p2checkPlayed) {
			if (Game.p2ready) {
				butt2.animation.Play("ButtonCheck");
				p2checkPlayed = true;
			}
		}
		if (Game.p1ready && Game.p2ready) {
			if (!readyPlayed) {
				ready.animation.Play("ReadyOut");
				textT.animation.Play("RandomEventOut");
				readyPlayed = true;
				tutorial.animation.Play ("InstaHide");
				butt1.animation.Play("ButtonCheckOut");
				butt2.animation.Play("ButtonCheckOut");
			}
			if (kineTime > 0) {
				r.isKinematic = true;
				kineTime -= 1 * Time.deltaTime;
			} else {
				if (r.isKinematic) {
					r.isKinematic = false;
				}
			}
			if (!soundPlayed) {
				AudioManager.PlaySound(18);
				// Four wins each means a tiebreaker, and one player at four means match point.
				// Otherwise two fresh rolls choose the text: 0.2% scrambled, then 99% "Tug the
				// Table" and 1% "Hug the Table".
				if (Game.p1wins == 4 && Game.p2wins == 4) {
					tugTextText.text = "Tiebreaker!";
				} else if (Game.p1wins == 4 || Game.p2wins == 4) {
					tugTextText.text = "Match Point!";
				} else if (Random.value > .998f) {
					tugTextText.text = "ugt teh bTale";
				} else if (Random.value < .99f) {
					tugTextText.text = "Tug the Table";
				} else {
					tugTextText.text = "Hug the Table";
				}
				tugTextText.Commit();
				
				tugText.animation.Play("Tug");
				soundPlayed = true;
			}

		} else {
			r.isKinematic = true;
		}
		if (Game.roundOver && Game.slomo) {
			if (!forced) {
				// A single upward impulse plus a torque whose direction depends on the winner,
				// guarded by forced.
				r.AddForce(Vector3.up * 13000f, ForceMode.Impulse);
				if (Game.p1won) {
					r.AddTorque(Vector3.back*250f, ForceMode.Force);
				} else {
					r.AddTorque (Vector3.forward*250f, ForceMode.Force);
				}
				forced = true;
			}
			// While slow motion lasts, heavy drag plus per-frame force. At deltaTime 0.02 that is
			// 30000 up and 3000 torque each frame.
			r.drag = 10f;
			float mod = 1500000f;
			if (Game.p1won) {
				r.AddTorque(Vector3.back * mod/10 * Time.deltaTime, ForceMode.Force);
			} else {
				r.AddTorque(Vector3.forward * mod/10 * Time.deltaTime, ForceMode.Force);
			}
			r.AddForce(Vector3.up * mod * Time.deltaTime, ForceMode.Force);
		} else if (Game.roundOver && !Game.slomo) {
			// Drag goes back to zero once slow motion ends.
			r.drag = 0f;
		}
	}
}

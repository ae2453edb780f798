/*
 * Sets up each round when this container spawns. Start takes the shared UI, camera and building
 * references from the Menu on "Main Camera", resets Game, plays the ready and hide animations,
 * then picks round modifiers. Each modifier adds its label to a tk2dTextMesh banner through
 * addText, counts toward total and sets a Game.modN flag. Update then tilts gravity sideways to
 * follow the camera's roll.
 */
using UnityEngine;

public class RandomThings : MonoBehaviour {
	Transform t;
	/// <summary>
	/// Cap on counted modifiers: every random roll below needs total &lt; 3. Hard mode does not add
	/// to total.
	/// </summary>
	static int maxTotal = 3;
	int total;
	Transform textT;
	Transform ready;
	Transform scores;
	Transform white;
	Transform tutorial;
	Transform tugText;
	Transform redscores;
	Transform bluescores;
	Transform redwins;
	Transform bluewins; 
	tk2dTextMesh text;
	tk2dTextMesh textShadow;
	Transform lightFloorR;
	Transform lightFloorL;
	Player guy1script;
	Player guy2script;
	bool lowgrav;
	Menu ms;
	Transform cam;
	Transform cam2;
	int items;
	Buildings bs;
	void Start () {
		t = transform;
		guy1script = t.FindChild("Guy1").GetComponent<Player>();
		guy2script = t.FindChild("Guy2").GetComponent<Player>();
		ms = GameObject.Find("Main Camera").GetComponent<Menu>();
		white = ms.white;
		white.animation.Play("White");
		// Runs before any Game.modN flag or slipperyLastTime is set or read below.
		Game.reset();
		if (Game.singleplayer) {
			// In single player the second player counts as ready at once, so Table only waits on
			// player 1.
			Game.p2ready = true;
		}
		textT = ms.textT;
		tugText = ms.tugText;
		ready = ms.ready;
		scores = ms.scores;
		tutorial = ms.tutorial;
		redscores = ms.redscores;
		bluescores = ms.bluescores;
		redwins = ms.redwins;
		bluewins = ms.bluewins;
		lightFloorL = ms.lightFloorL;
		lightFloorR = ms.lightFloorR;
		ready.animation.Play("ReadyIn");
		redscores.animation.Play("InstaHide");
		bluescores.animation.Play("InstaHide");
		redwins.animation.Play("InstaHide");
		bluewins.animation.Play("InstaHide");
		text = textT.GetComponent<tk2dTextMesh>();
		textShadow = textT.FindChild("Shadow").GetComponent<tk2dTextMesh>();
		// Clearing the banner makes the first addText or addHardText take the "first item" branch.
		text.text = string.Empty;
		cam = ms.cam;
		cam2 = ms.cam2;
		cam.GetComponent<Camera>().orthographicSize = 10f;
		cam2.GetComponent<Camera>().fieldOfView = 17.4f;
		if (!Game.lowend) {
			bs = ms.bs;
		}
		cam.animation.Play("InstaStop");
		cam2.animation.Play("InstaStop");
		// Hard is added right after the clear, so it is always first and gets the ^9 prefix.
		if (Game.singleplayer && PlayerPrefs.GetInt("hardaiOn") == 1) {
			addHardText("Hard");
			Game.mod1 = true;
		}
		// Unity appends "(Clone)" to instantiated prefabs, so the container variant sets one fixed
		// modifier that always counts toward total.
		if (t.name == "ContainerTT(Clone)") {
			addText("Tiny Table");
			total++;
			Game.mod2 = true;
		} else if (t.name == "ContainerMiniTT(Clone)") {
			addText("Mini");
			total++;
			Game.mod3 = true;
		} else if (t.name == "ContainerLegs(Clone)") {
			addText("Long legs");
			total++;
			Game.mod4 = true;
		}
		// Random modifiers only happen once either player has a win, so the first round of a match
		// is plain.
		if ((Game.p1wins != 0) || (Game.p2wins != 0)) {
			float p1;
			float p2;
			float p3;
			p1 = Random.value;
			if ((p1 < 0.15f && total < maxTotal)) {
				t.FindChild("RandomTennis").gameObject.SetActiveRecursively(true);
				addText("Balls");
				total++;
				Game.mod5 = true;
			} else {
				t.FindChild("RandomTennis").gameObject.SetActiveRecursively(false);
			}
			p2 = Random.value;
			Physics.gravity = new Vector3(0.0f,Game.normalGravity,0.0f);
			// Slippery needs p2 in the 0.20 to 0.30 window (10%). It never runs two rounds in a
			// row, because slipperyLastTime blocks the next roll.
			if ((p2 > 0.20f && p2 < 0.30f) && (!Game.slipperyLastTime && total < maxTotal)) {
				t.FindChild("Ground").gameObject.SetActiveRecursively(false);
				t.FindChild("Slippery").gameObject.SetActiveRecursively(true);
				t.FindChild("Guy1Shadow").GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0.65f);
				t.FindChild("Guy2Shadow").GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0.65f);
				t.FindChild("TableShadow").GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0.65f);
				addText("Slippery");
				Game.slipperyLastTime = true;
				total++;
				Game.mod6 = true;
			} else {
				Game.slipperyLastTime = false;
				t.FindChild("GroundSlippery").gameObject.SetActiveRecursively(false);
				t.FindChild("Slippery").gameObject.SetActiveRecursively(false);
			}
			p3 = Random.value;
			// One p3 roll picks between two exclusive outcomes: below 0.22 gives big heads (22%),
			// and 0.22 to 0.27 gives no heads (5%).
			if ((p3 < 0.22f && total < maxTotal)) {
				Transform head1 = t.FindChild("Guy1").transform.FindChild("Head");
				// The sprite is a child of the head, so it ends up 1.8 × 1.08 = 1.944 times its
				// size. Head mass grows 50 times.
				head1.localScale *= 1.8f;
				head1.FindChild("Sprite").localScale *= 1.08f;
				head1.rigidbody.mass *= 50f;
				Transform head2 = t.FindChild("Guy2").transform.FindChild("Head");
				head2.localScale *= 1.8f;
				head2.FindChild("Sprite").localScale *= 1.08f;
				head2.rigidbody.mass *= 50f;
				addText("Big heads");
				total++;
				Game.mod7 = true;
			} else if ((p3 < 0.27f && total < maxTotal)) {
				Transform head1 = t.FindChild("Guy1").transform.FindChild("Head");
				Destroy(head1.gameObject);
				Transform head2 = t.FindChild("Guy2").transform.FindChild("Head");
				Destroy(head2.gameObject);
				addText("No heads");
				total++;
				Game.mod8 = true;
			}
			if ((Random.value < 0.25f && total < maxTotal)) {
				Transform legs1 = t.FindChild("Board").transform.FindChild("Legs1");
				legs1.gameObject.SetActiveRecursively(false);
				addText("Plank");
				total++;
				Game.mod9 = true;
			}
			// Reverse is 4%. Otherwise a fresh roll gives Dizzy at 38%, about 0.96 × 0.38 ≈ 36%
			// overall. Setting upsideDown also stops Update's gravity tilt.
			if ((Random.value < 0.04f && total < maxTotal)) {
				Game.upsideDown = true;
				cam.animation.Play("UpsideDown");
				cam2.animation.Play("UpsideDown");
				addText ("Reverse");
				total++;
				Game.mod10 = true;
			} else if ((Random.value < 0.38f && total < maxTotal)) {
				if (Random.value < 0.50f) {
					cam.animation.Play("Quake");
					cam2.animation.Play("Quake");
				} else {
					cam.animation.Play("Quake2");
					cam2.animation.Play("Quake2");
				}
				addText ("Dizzy");
				total++;
				Game.mod11 = true;
			}
			if ((Random.value < 0.07f && total < maxTotal)) {
				guy1script.makeOneHanded();
				guy2script.makeOneHanded();
				addText("One-Handed");
				total++;
				Game.mod12 = true;
			}
		} else {
			// First round of the match: tennis and slippery objects are turned off and gravity is
			// reset.
			t.FindChild("RandomTennis").gameObject.SetActiveRecursively(false);
			t.FindChild("GroundSlippery").gameObject.SetActiveRecursively(false);
			Physics.gravity = new Vector3(0.0f, Game.normalGravity, 0.0f);
			t.FindChild("Slippery").gameObject.SetActiveRecursively(false);
		}
		// bs is only assigned when not low-end, so this needs the same guard.
		if (!Game.lowend) {
			bs.changeMaterial();
		}
		text.Commit();
		// The shadow mesh copies the committed banner so both show the same text.
		textShadow.text = text.text;
		textShadow.Commit();
		textT.animation.Play("RandomEventIn");
		// The tutorial only shows in the first round. It appears at once on the first play ever
		// and is delayed after that. The PlayedBefore flag is stored at this point.
		if (Game.p1wins == 0 && Game.p2wins == 0) {
			if (PlayerPrefs.GetInt("PlayedBefore") != 1) {
				tutorial.animation.Play("TutorialIn");
			} else {
				tutorial.animation.Play("TutorialInDelayed");
			}
			PlayerPrefs.SetInt("PlayedBefore",1);
		}
	}
	/// <summary>
	/// Appends one modifier label. The first one gets the "^4" prefix and later ones are joined
	/// with "^0 + ^4". For example, Mini then Balls gives "^4Mini^0 + ^4Balls".
	/// </summary>
	void addText(string nt) {
		items++;
		if (text.text == string.Empty) {
			text.text = "^4"+nt;
		} else {
			string plus = "^0 + ^4";
			text.text = text.text+plus+nt;
		}
	}
	void addHardText(string nt) {
		items++;
		if (text.text == string.Empty) {
			text.text = "^9"+nt;
		} else {
			string plus = "^0 + ^4";
			text.text = text.text+plus+nt;
		}
	}
	/// <summary>
	/// Sideways gravity is camera.localRotation.z × 120, so the Quake rolls push bodies sideways.
	/// For example, z = 0.05 gives x = 6. The y part is kept.
	/// </summary>
	void Update () {
		if (!Game.upsideDown) {
			Physics.gravity = new Vector3(cam.localRotation.z*120f,Physics.gravity.y,0f);
		}
	}
}

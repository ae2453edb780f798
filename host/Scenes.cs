/*
 * Builds from code the object trees that the game's scripts look up. Launch hands Engine a builder
 * for the splash scene and for "SceneMain", to run when a level loads, and registers the four
 * round prefabs, which RegisterPrefab builds at once outside the scene. Every object goes through
 * Make; Sprite and MakeCamera then add a tk2dSprite or a Camera after the listed components. In a
 * loaded scene each added script gets Awake as soon as it is added, so the order of objects and
 * components here is the order in which Awake runs. Prefab scripts get Awake only when Instantiate
 * clones them. Find lets host commands reach objects by a slash path.
 */
using System;
using UnityEngine;

/// <summary>
/// The engine's part that the editor's scenes and prefabs play in Unity: the splash scene,
/// "SceneMain" and the four round prefabs, with every object that a script finds by name, tag or
/// child name, and every script where its code expects it.
/// </summary>
public static class Scenes {
	static readonly string[] rounds = { "Container", "ContainerMiniTT", "ContainerTT", "ContainerLegs" };

	/// <summary>Registers the scenes and rounds, and loads the splash scene at the end of the next frame.</summary>
	public static void Launch() {
		// SplashScreen is added before ApplicationSettings, so its Awake runs while the object has
		// no ApplicationSettings yet.
		Engine.RegisterScene("Splash", () => Make("Splash", null, typeof(SplashScreen), typeof(ApplicationSettings)));
		Engine.RegisterScene("SceneMain", BuildMain);
		foreach (string round in rounds) {
			// RegisterPrefab calls this builder immediately. After this loop all four rounds
			// exist, none of them among the scene's roots, and Awake has not run for any of their
			// scripts.
			Engine.RegisterPrefab(round, () => BuildRound(round));
		}
		Application.LoadLevel("Splash");
	}

	/// <summary>The object at a path such as "Guy1/Torso", its first step an active object of the scene.</summary>
	public static GameObject Find(string path) {
		// A count of 2 keeps the rest of the path whole: "MenuItems/SFX/Visu/1" gives "MenuItems"
		// to GameObject.Find and "SFX/Visu/1" to FindChild, which walks it step by step.
		// GameObject.Find searches nested active objects too, so the first step need not be a
		// root.
		string[] steps = path.Split(new[] { '/' }, 2);
		GameObject found = GameObject.Find(steps[0]);
		if (found == null || steps.Length == 1) {
			return found;
		}
		// FindChild does not check whether objects are active, so a child reached this way may be
		// inactive even though the first step had to be active.
		Transform child = found.transform.FindChild(steps[1]);
		return child == null ? null : child.gameObject;
	}

	/// <summary>
	/// The parent is set before any component is added. In a loaded scene each Awake therefore sees
	/// the hierarchy above its object, but not siblings or children made afterwards.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] components) {
		GameObject made = new GameObject(name);
		made.transform.parent = parent;
		foreach (Type component in components) {
			made.AddComponent(component);
		}
		return made;
	}

	static GameObject Sprite(string name, Transform parent, params Type[] components) {
		GameObject made = Make(name, parent, components);
		made.AddComponent<tk2dSprite>();
		return made;
	}

	/// <summary>
	/// The Camera, tag, position and projection are all set after the listed components are added.
	/// Their Awake therefore sees an untagged object at the origin with no Camera. Both sizes are
	/// set so that either projection has a value.
	/// </summary>
	static Camera MakeCamera(string name, string tag, Vector3 position, bool orthographic, params Type[] components) {
		Camera c = Make(name, null, components).AddComponent<Camera>();
		c.tag = tag;
		c.transform.position = position;
		c.isOrthoGraphic = orthographic;
		c.orthographicSize = 10f;
		c.fieldOfView = 17.4f;
		return c;
	}

	static void BuildMain() {
		MakeCamera("Main Camera", "MainCamera", new Vector3(0f, 6f, -20f), true, typeof(Animation), typeof(Menu), typeof(CameraFollow));
		MakeCamera("Main Camera2", "Untagged", new Vector3(0f, 6f, -60f), false, typeof(Animation), typeof(CameraFollow));
		MakeCamera("GUICamera", "Untagged", new Vector3(0f, 0f, -10f), true);
		Make("AudioManager", null, typeof(AudioManager));
		Make("Kong", null, typeof(Kong));

		foreach (string name in new[] { "MenuContainer", "RedScores", "BlueScores", "RedWins", "BlueWins", "Flawless", "Ready", "Tutorial", "WhiteLoading", "Back" }) {
			Make(name, null, typeof(Animation));
		}
		Sprite("WhiteShade", null, typeof(Animation), typeof(White));
		Make("Tug", null, typeof(Animation), typeof(tk2dTextMesh));
		Make("Congrats", null, typeof(Animation), typeof(tk2dTextMesh));
		Make("Shadow", Make("RandomText", null, typeof(Animation), typeof(tk2dTextMesh)).transform, typeof(tk2dTextMesh));
		foreach (string name in new[] { "Confetti1", "Confetti2", "ConfettiX", "ConfettiF" }) {
			Make(name, null, typeof(ParticleSystem));
		}

		Transform menu = Make("MenuItems", null, typeof(Animation)).transform;
		foreach (string name in new[] { "SFX", "Music", "HardAI" }) {
			Transform visu = Make("Visu", Make(name, menu).transform).transform;
			Sprite("0", visu);
			Sprite("1", visu);
		}
		Sprite("AppStore", menu, typeof(DisableIfWeb));

		Transform scores = Make("Scores", null, typeof(Animation)).transform;
		foreach (string side in new[] { "P1Score", "P2Score" }) {
			// Each side's tag equals its name. Under it, Stars holds Star1 to Star5, each with a
			// "Star" sprite that carries RotateStar; for example "P1Score/Stars/Star3/Star".
			GameObject score = Make(side, scores, typeof(Anchor));
			score.tag = side;
			Transform stars = Make("Stars", score.transform).transform;
			for (int i = 1; i <= 5; i++) {
				Sprite("Star", Make("Star" + i, stars, typeof(Animation)).transform, typeof(RotateStar));
			}
		}

		Transform buttons = Make("InGameButtons", null, typeof(Animation)).transform;
		foreach (string side in new[] { "P1Button", "P2Button" }) {
			GameObject button = Make(side, buttons, typeof(Animation), typeof(Anchor));
			button.tag = side;
			button.transform.localPosition = new Vector3(0f, -5f, 8f);
			Sprite("Visual", button.transform);
			GameObject col = Make("Col", button.transform, typeof(BoxCollider));
			col.layer = 14;
			col.GetComponent<BoxCollider>().size = new Vector3(23f, 30f, 3f);
		}

		Transform lightFloor = Make("LightFloor", null).transform;
		Sprite("FloorL", lightFloor, typeof(Animation), typeof(WhiteFloor));
		Sprite("FloorR", lightFloor, typeof(Animation), typeof(WhiteFloor));

		Transform buildings = Make("Buildings", null, typeof(Buildings)).transform;
		for (int i = 0; i < 3; i++) {
			// Each of the three Building objects gets a child named "Container", the same as a
			// round prefab key. A round's clone is named "Container(Clone)", so Find("Container")
			// still gives the first Building's child, found children first.
			Make("Container", Make("Building", buildings, typeof(Building)).transform, typeof(Animation), typeof(Renderer), typeof(SkyColor));
		}
		foreach (Type turn in new[] { typeof(RotateRays), typeof(RotateRays2), typeof(RotateRays3) }) {
			GameObject rays = Make(turn.Name, buildings, turn, typeof(RaysColor), typeof(DisableIfLowend2));
			rays.tag = "Rays";
			Sprite("Ray", rays.transform);
		}

		Transform arena = Make("Arena", null).transform;
		foreach (string name in new[] { "BWall", "Ceiling", "WindowSeam", "WindowSeamB", "InnerShadow", "Stripe", "Floor", "BG2" }) {
			Sprite(name, arena, typeof(WallColor));
		}
		Sprite("Mist", arena, typeof(SkyColor));

		// The position is set only after Rigidbody, BoxCollider, LampForce and COM are added, so
		// any Awake among them sees the lamp at the origin.
		GameObject lamp = Make("Lamp", null, typeof(Rigidbody), typeof(BoxCollider), typeof(LampForce), typeof(COM));
		lamp.tag = "Lamp";
		lamp.transform.position = new Vector3(-6f, 14f, 2f);
		foreach (string name in new[] { "Root", "Wire", "Stub", "RootShadow", "StubShadow", "WireShadow" }) {
			Sprite(name, lamp.transform, typeof(LampColor));
		}
	}

	/// <summary>One round: the guys gripping the board, the zones, shadows, balls and grounds.</summary>
	static GameObject BuildRound(string name) {
		// This tree is built while Engine.buildingPrefab is set, so it never becomes a scene root.
		// Its scripts get Awake only in a clone, after Clone has copied positions and redirected
		// internal references.
		Transform round = Make(name, null, typeof(RandomThings)).transform;

		GameObject board = Make("Board", round, typeof(Rigidbody), typeof(BoxCollider), typeof(Table), typeof(OnColSound));
		board.transform.localPosition = new Vector3(0f, 2.6f, 0f);
		foreach (string part in new[] { "Top", "Shadow", "FixedShadow" }) {
			Sprite(part, board.transform, typeof(TableColor));
		}
		Transform legs = Make("Legs", Make("Legs1", board.transform).transform, typeof(TableLegs)).transform;
		Sprite("LegSprite", legs, typeof(TableColor));
		Sprite("LegBackSprite", legs, typeof(TableColor));

		// The board is built first because each hand hinges to its rigidbody. The guys stand at x
		// -4 and x 4.
		Guy(round, "Guy1", -4f, board.rigidbody);
		Guy(round, "Guy2", 4f, board.rigidbody);

		foreach (string zone in new[] { "HitLeft", "HitRight", "Line" }) {
			GameObject z = Make(zone, round, typeof(HitZone));
			z.AddComponent<BoxCollider>().isTrigger = true;
			z.transform.localPosition = new Vector3(zone == "HitLeft" ? -12f : zone == "HitRight" ? 12f : 0f, 0f, 0f);
		}
		foreach (string shadow in new[] { "Guy1Shadow", "Guy2Shadow", "TableShadow" }) {
			Sprite(shadow, round, typeof(GuyShadow));
		}

		Transform balls = Make("RandomTennis", round).transform;
		foreach (string ball in new[] { "Tennis1", "Tennis2", "Bowling" }) {
			GameObject b = Make(ball, balls, typeof(Rigidbody), typeof(BoxCollider), ball == "Bowling" ? typeof(Bowling) : typeof(Tennis));
			b.tag = ball == "Bowling" ? "Untagged" : "Tennis";
			Sprite("Sprite", b.transform);
		}
		foreach (string ground in new[] { "Ground", "GroundSlippery", "Slippery" }) {
			Sprite(ground, round, typeof(BoxCollider));
		}
		return round.gameObject;
	}

	/// <summary>
	/// A ragdoll: each part hinged to the one it hangs from, each hand also to the board. Limbs
	/// ending in 1 are drawn in front, those ending in 2 behind.
	/// </summary>
	static void Guy(Transform round, string name, float x, Rigidbody board) {
		Transform guy = Make(name, round, typeof(Player)).transform;
		guy.localPosition = new Vector3(x, 0f, 0f);
		// Each entry is "PART" or "PART PARENT", and the part hinges to the named sibling. That
		// sibling must come earlier in the list, because FindChild looks it up among the parts
		// made so far. All parts are direct children of the guy, so only the joints give the body
		// its shape. Torso has no hinge.
		string[] joints = { "Torso", "TorsoLo Torso", "Head Torso", "ArmHi1 Torso", "ArmLo1 ArmHi1", "Hand1 ArmLo1", "ArmHi2 Torso", "ArmLo2 ArmHi2", "Hand2 ArmLo2",
			"LegHi1 TorsoLo", "LegLo1 LegHi1", "Foot1 LegLo1", "LegHi2 TorsoLo", "LegLo2 LegHi2", "Foot2 LegLo2" };
		foreach (string joint in joints) {
			string[] names = joint.Split(' ');
			GameObject part = Make(names[0], guy, typeof(Rigidbody), typeof(BoxCollider), typeof(GuySprite));
			// Leg and foot parts go on layer 10, all others on layer 8. "LegLo1" is Front on layer
			// 10, "Hand2" is Back on layer 8, and "TorsoLo" and "Head" stay Untagged on layer 8.
			part.layer = names[0].StartsWith("Leg") || names[0].StartsWith("Foot") ? 10 : 8;
			part.tag = names[0].EndsWith("1") ? "Front" : names[0].EndsWith("2") ? "Back" : "Untagged";
			Sprite("Sprite", part.transform);
			Sprite("Shadow", part.transform);
			if (names.Length > 1) {
				part.AddComponent<HingeJoint>().connectedBody = guy.FindChild(names[1]).rigidbody;
			}
			if (names[0].StartsWith("Hand")) {
				part.AddComponent<HingeJoint>().connectedBody = board;
			}
		}
	}
}

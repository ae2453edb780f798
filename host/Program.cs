using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The example host: it does the engine's part for the game's scripts and no more. It loads the
/// splash scene, then runs frames from the commands on standard input, one a line, printing what
/// the stand-ins print.
/// </summary>
public static class Program {
	public static void Main() {
		PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		Scenes.Launch();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Execute(line);
		}
	}

	/// <summary>
	/// wait SECONDS | key KEYCODE SECONDS | touch X Y SECONDS | send OBJECT MESSAGE |
	/// hit OBJECT PART [FORCE]
	/// </summary>
	public static void Execute(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float seconds = 0f;
		float x = 0f;
		float y = 0f;
		float force = 10f;
		KeyCode key;
		GameObject target = w.Length > 2 ? Scenes.Find(w[0] == "send" ? string.Join(" ", w, 1, w.Length - 2) : w[1]) : null;
		GameObject part = w.Length > 2 && w[0] == "hit" ? Scenes.Find(w[2]) : null;
		if (w.Length == 0) {
			return;
		} else if (w[0] == "wait" && w.Length == 2 && Number(w[1], out seconds)) {
			Engine.Run(seconds);
		} else if (w[0] == "key" && w.Length == 3 && Enum.TryParse(w[1], out key) && Number(w[2], out seconds)) {
			Input.SetKey(key, true);
			Engine.Run(seconds);
			Input.SetKey(key, false);
		} else if (w[0] == "touch" && w.Length == 4 && Number(w[1], out x) && Number(w[2], out y) && Number(w[3], out seconds)) {
			Input.SetTouch(new Vector2(x, y));
			Engine.Run(seconds);
			Input.SetTouch(null);
		} else if (w[0] == "send" && target != null) {
			target.SendMessage(w[w.Length - 1]);
		} else if (w[0] == "hit" && target != null && part != null && part.GetComponent<Collider>() != null && (w.Length == 3 || w.Length == 4 && Number(w[3], out force))) {
			Collider own = target.GetComponent<Collider>();
			if (own != null && own.isTrigger) {
				target.SendMessage("OnTriggerEnter", part.GetComponent<Collider>());
			} else {
				target.SendMessage("OnCollisionEnter", new Collision { transform = part.transform, impactForceSum = new Vector3(force, 0f, 0f) });
			}
		} else {
			Console.WriteLine("can't read: " + line);
		}
	}

	static bool Number(string text, out float value) {
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= 0f;
	}
}

// Stand-in for the Unity engine's platform services (not the engine itself): application and web page
// calls that are printed, the input and screen that the host sets, the frame clock, PlayerPrefs kept
// in a file, Resources, Debug, and Social, a sign-in stand-in that signs a local player in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Application {
		public static int targetFrameRate;

		/// <summary>The registered scene replaces the loaded one at the end of the frame.</summary>
		public static void LoadLevel(string name) {
			Engine.levelToLoad = name;
		}

		public static void OpenURL(string url) {
			Engine.Say("open URL " + url);
		}

		public static void ExternalCall(string functionName, params object[] args) {
			Engine.Say("web page call " + functionName + "(" + string.Join(", ", args) + ")");
		}

		public static void ExternalEval(string script) {
			Engine.Say("web page eval " + script);
		}
	}

	public enum KeyCode {
		Alpha1,
		Alpha2,
		Escape,
		M,
		UpArrow,
		W
	}

	public enum TouchPhase {
		Began,
		Stationary,
		Ended
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The keys and the touch that the host holds.</summary>
	public static class Input {
		static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
		static Vector2? touch;
		static int touchFrame;

		public static void SetKey(KeyCode key, bool down) {
			if (down) {
				held[key] = Time.frameCount;
			} else {
				held.Remove(key);
			}
		}

		/// <summary>A touch held at that screen point, or none for null.</summary>
		public static void SetTouch(Vector2? position) {
			touch = position;
			touchFrame = Time.frameCount;
		}

		public static bool GetKey(KeyCode key) {
			return held.ContainsKey(key);
		}

		/// <summary>True on the first frame that the key is held.</summary>
		public static bool GetKeyDown(KeyCode key) {
			return held.ContainsKey(key) && held[key] == Time.frameCount;
		}

		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

		public static Touch GetTouch(int index) {
			return new Touch { position = touch.Value, phase = touchFrame == Time.frameCount ? TouchPhase.Began : TouchPhase.Stationary };
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	/// <summary>Frames of a fixed step, 1/60 s.</summary>
	public static class Time {
		public static int frameCount { get; internal set; }
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get { return frameCount * deltaTime; } }
	}

	/// <summary>Kept in the file that path names, so that they survive a restart.</summary>
	public static class PlayerPrefs {
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		public static string path {
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, int> Values() {
			if (values == null) {
				values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
			}
			return values;
		}

		/// <summary>0 for a key that was never set.</summary>
		public static int GetInt(string key) {
			int value;
			return Values().TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) {
			Values()[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class LocalUser {
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			Engine.Say("signed in as the local player");
			callback(true);
		}
	}

	public static class Social {
		public static readonly LocalUser localUser = new LocalUser();
		static readonly List<string> reported = new List<string>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			reported.Add(achievementID);
			Engine.Say("achievement " + achievementID + " reported at " + progress + "%");
			callback(true);
		}

		public static void ShowAchievementsUI() {
			Engine.Say("achievements shown: " + string.Join(", ", reported.Distinct()));
		}
	}

	public static class Resources {
		/// <summary>
		/// A prefab that the host registered; else a blank placeholder for the file of that name in
		/// Resources/ (a material for .mat, else a sound); else null.
		/// </summary>
		public static Object Load(string name) {
			if (Engine.prefabs.ContainsKey(name)) {
				return Engine.prefabs[name];
			}
			string found = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), name + ".*").FirstOrDefault();
			if (found == null) {
				return null;
			}
			Object asset = Path.GetExtension(found) == ".mat" ? new Material() : (Object)new AudioClip();
			asset.name = name;
			return asset;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Engine.Say("log: " + message);
		}
	}
}

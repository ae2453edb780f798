// Stand-in for the Unity engine's audio, animation, particles and rendering (not the engine itself):
// no sound is played and nothing is drawn; each sound, animation and particle burst is printed as one
// line of what a player would hear or see.
namespace UnityEngine {

	/// <summary>A placeholder clip: blank, so it lasts 0 s.</summary>
	public class AudioClip : Object {
		internal AudioClip() {
		}

		public float length { get { return 0f; } }
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		float startTime;

		public void Play() {
			Play(0);
		}

		/// <summary>The delay counts samples at 44.1 kHz.</summary>
		public void Play(ulong delay) {
			playing = true;
			startTime = Time.time + delay / 44100f;
			string after = delay > 0 ? " after " + (delay / 44100f).ToString("0.##") + " s" : "";
			Engine.Say("sound " + (clip == null ? "(none)" : clip.name) + " volume " + volume.ToString("0.##") + " pitch " + pitch.ToString("0.##") + after);
		}

		public void Stop() {
			if (playing) {
				Engine.Say("sound " + (clip == null ? "(none)" : clip.name) + " stopped");
			}
			playing = false;
		}

		/// <summary>From Play until Stop or, unless it loops, until the clip's length has passed.</summary>
		public bool isPlaying {
			get { return playing && (loop || Time.time < startTime + (clip == null ? 0f : clip.length)); }
		}
	}

	public class Animation : Component {
		public void Play(string clip) {
			Engine.Say(transform.path + " plays " + clip);
		}

		public void Stop() {
		}
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;

		public void Play() {
			Engine.Say(transform.path + " particles " + (enableEmission ? "burst" : "started, emitting none"));
		}

		public void Stop() {
		}

		public void Clear() {
			Engine.Say(transform.path + " particles cleared");
		}
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}
}

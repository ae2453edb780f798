// Stand-in for the Unity engine (not the engine itself): its objects, components, scenes, frames and
// coroutines, doing the plain work that the scripts in src/ rest on, and Engine, the calls that a host
// program uses to register scenes and prefabs and to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Unity's null rule: a destroyed object equals null and tests false.
		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object CloneMembers() { return (Object)MemberwiseClone(); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object o) {
			if (o) {
				Engine.doomed.Add(o);
			}
		}

		public static Object Instantiate(Object original) {
			return Engine.Clone((GameObject)original);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		/// <summary>A new object is a root of the loaded scene, or of a prefab while one is built.</summary>
		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!Engine.buildingPrefab) {
				Engine.roots.Add(this);
			}
		}

		internal bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component {
			return GetComponents<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : Component {
			return components.OfType<T>().Where(c => c).ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent need in type.GetCustomAttributes<RequireComponent>()) {
				if (!components.Any(c => need.type.IsInstanceOfType(c))) {
					AddComponent(need.type);
				}
			}
			Component added = (Component)Activator.CreateInstance(type);
			added.gameObject = this;
			components.Add(added);
			if (Engine.roots.Contains(transform.root.gameObject)) {
				Engine.Call(added, "Awake");
			}
			return added;
		}

		public void SetActiveRecursively(bool state) {
			activeSelf = state;
			foreach (Transform child in transform) {
				child.gameObject.SetActiveRecursively(state);
			}
		}

		/// <summary>Calls the method of that name on every script of this object that has it.</summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>()) {
				Engine.Call(script, methodName, value);
			}
		}

		/// <summary>The active object of that name in the loaded scene, or null.</summary>
		public static GameObject Find(string name) {
			return Engine.Active<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
	}

	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		internal Transform() {
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				if (!ReferenceEquals(parentTransform, null)) {
					parentTransform.children.Remove(this);
				} else {
					Engine.roots.Remove(gameObject);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				} else if (!Engine.buildingPrefab) {
					Engine.roots.Add(gameObject);
				}
			}
		}

		internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		/// <summary>The names from the root down, such as "P1Score/Stars/Star1".</summary>
		internal string path { get { return parentTransform == null ? name : parentTransform.path + "/" + name; } }

		/// <summary>The parent's position plus the local one: parents here neither turn nor scale.</summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public void Rotate(Vector3 eulers) {
			localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}

		public void Rotate(float x, float y, float z) {
			Rotate(new Vector3(x, y, z));
		}

		/// <summary>The child of that name, or the one at the end of a path such as "Guy1/Torso".</summary>
		public Transform FindChild(string path) {
			Transform found = this;
			foreach (string step in path.Split('/')) {
				found = found.children.FirstOrDefault(c => c.name == step);
				if (found == null) {
					return null;
				}
			}
			return found;
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		/// <summary>Runs the routine at once up to its first yield, then on from frame to frame.</summary>
		public void StartCoroutine(IEnumerator routine) {
			Engine.Routine r = new Engine.Routine { owner = this, steps = routine };
			Engine.routines.Add(r);
			Engine.Step(r);
		}

		public void StopAllCoroutines() {
			Engine.routines.RemoveAll(r => r.owner == this);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// What the engine does around the scripts: the registered scenes and prefabs, the loaded scene,
	/// and the frames that start, update and resume its scripts.
	/// </summary>
	public static class Engine {
		internal class Routine {
			internal MonoBehaviour owner;
			internal IEnumerator steps;
			internal float wakeTime;
			internal int frame;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static bool buildingPrefab;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string levelToLoad;

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		/// <summary>Builds the prefab at once, outside the scene, for Resources.Load and Instantiate.</summary>
		public static void RegisterPrefab(string name, Func<GameObject> build) {
			buildingPrefab = true;
			prefabs[name] = build();
			buildingPrefab = false;
		}

		/// <summary>Prints what a player would see or hear, with the game time.</summary>
		public static void Say(string text) {
			Console.WriteLine(Time.time.ToString("0.00") + " " + text);
		}

		public static void Run(float seconds) {
			for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0; i--) {
				Frame();
			}
		}

		/// <summary>
		/// One frame: Start for the scripts that have not started (children before their parent),
		/// then FixedUpdate, Update, the coroutines that are due, and what waits for the frame's end.
		/// </summary>
		public static void Frame() {
			List<MonoBehaviour> waiting;
			while ((waiting = Active<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0) {
				foreach (MonoBehaviour b in waiting.Where(b => b && b.gameObject.activeInHierarchy && !b.started)) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (string method in new[] { "FixedUpdate", "Update" }) {
				foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started)) {
					if (b && b.gameObject.activeInHierarchy) {
						Call(b, method);
					}
				}
			}
			foreach (Routine r in routines.ToArray()) {
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) {
					routines.Remove(r);
				} else if (r.frame < Time.frameCount && Time.time >= r.wakeTime && routines.Contains(r)) {
					Step(r);
				}
			}
			foreach (Object o in doomed.ToArray()) {
				Kill(o);
			}
			doomed.Clear();
			if (levelToLoad != null) {
				foreach (GameObject root in roots.ToArray()) {
					Kill(root);
				}
				string level = levelToLoad;
				levelToLoad = null;
				Say("scene " + level + " loaded");
				scenes[level]();
			}
			Time.frameCount++;
		}

		internal static void Step(Routine r) {
			r.frame = Time.frameCount;
			if (!r.steps.MoveNext()) {
				routines.Remove(r);
			} else {
				WaitForSeconds wait = r.steps.Current as WaitForSeconds;
				r.wakeTime = Time.time + (wait == null ? 0f : wait.seconds);
			}
		}

		static void Kill(Object o) {
			o.destroyed = true;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (!ReferenceEquals(g, null)) {
				foreach (Component part in g.components) {
					part.destroyed = true;
				}
				foreach (Transform child in g.transform) {
					Kill(child.gameObject);
				}
				g.transform.parent = null;
				roots.Remove(g);
			} else if (!ReferenceEquals(c, null)) {
				c.gameObject.components.Remove(c);
			}
		}

		/// <summary>The components of that type on the active objects of the loaded scene, children first.</summary>
		internal static List<T> Active<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject root in roots.ToArray()) {
				Collect(root, found);
			}
			return found;
		}

		static void Collect<T>(GameObject g, List<T> found) where T : Component {
			if (g.activeSelf && !g.destroyed) {
				foreach (Transform child in g.transform.children) {
					Collect(child.gameObject, found);
				}
				found.AddRange(g.components.OfType<T>());
			}
		}

		/// <summary>Calls a script's method by name, as the engine does for its messages.</summary>
		internal static void Call(Component target, string method, params object[] args) {
			MethodInfo m;
			if (!methods.TryGetValue((target.GetType(), method), out m)) {
				m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(target.GetType(), method)] = m;
			}
			if (m != null) {
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
			}
		}

		/// <summary>
		/// An independent copy named "NAME(Clone)", at the root of the scene: each reference that
		/// pointed inside the original points to the matching part of the copy.
		/// </summary>
		internal static GameObject Clone(GameObject original) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, null, copies);
			copy.name = original.name + "(Clone)";
			foreach (Component c in copies.Values.OfType<Component>().Where(c => !(c is Transform))) {
				for (Type type = c.GetType(); type != typeof(Object); type = type.BaseType) {
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue(c) as Object;
						if (!ReferenceEquals(value, null) && copies.ContainsKey(value)) {
							f.SetValue(c, copies[value]);
						}
					}
				}
			}
			foreach (Component c in copies.Values.OfType<MonoBehaviour>()) {
				Call(c, "Awake");
			}
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			if (parent != null) {
				copy.transform.parent = parent;
			}
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				Component k = (Component)c.CloneMembers();
				copy.components.Add(k);
				copies[c] = k;
			}
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, copy.transform, copies);
			}
			return copy;
		}
	}
}

// Stand-in for the Unity engine's physics and cameras (not the engine itself). Nothing is simulated:
// bodies keep the state that the scripts set, forces change a body's velocity by an impulse over its
// mass, contacts come from the host, and a ray finds the nearest box collider on the mask's layers.
namespace UnityEngine {

	public enum ForceMode {
		Force,
		Impulse
	}

	public class Rigidbody : Component {
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public Vector3 centerOfMass;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		/// <summary>A force acts for one frame step; an impulse acts at once.</summary>
		static Vector3 Change(Vector3 force, ForceMode mode, float mass) {
			return (mode == ForceMode.Impulse ? force : force * Time.deltaTime) / mass;
		}

		public void AddForce(Vector3 force, ForceMode mode) {
			velocity += Change(force, mode, mass);
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode) {
			AddForce(transform.rotation * force, mode);
		}

		/// <summary>Pushes the body away from the point, or pulls it for a negative force.</summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f) {
			Vector3 away = transform.position - position;
			float length = Mathf.Sqrt(away.sqrMagnitude);
			AddForce(length > 0f ? away * (force / length) : Vector3.up * force, ForceMode.Impulse);
		}

		public void AddTorque(Vector3 torque, ForceMode mode) {
			angularVelocity += Change(torque, mode, mass);
		}
	}

	public struct JointLimits {
		public float min;
		public float max;
		public float minBounce;
		public float maxBounce;
	}

	public class HingeJoint : Component {
		public JointLimits limits;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;
		public Rigidbody connectedBody;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	/// <summary>A contact that the host delivers: the other object and the force of the impact.</summary>
	public class Collision {
		public Transform transform;
		public Vector3 impactForceSum;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>The nearest box collider on the mask's layers that the ray meets in front of it.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			foreach (BoxCollider box in Engine.Active<BoxCollider>()) {
				if ((layerMask >> box.gameObject.layer & 1) == 1) {
					Vector3 c = box.transform.position;
					float near = 0f;
					float far = distance;
					if (Slab(ray.origin.x, ray.direction.x, c.x, box.size.x / 2f, ref near, ref far)
						&& Slab(ray.origin.y, ray.direction.y, c.y, box.size.y / 2f, ref near, ref far)
						&& Slab(ray.origin.z, ray.direction.z, c.z, box.size.z / 2f, ref near, ref far)) {
						distance = near;
						hit.collider = box;
					}
				}
			}
			return hit.collider != null;
		}

		/// <summary>Narrows the stretch of the ray that lies between two faces of a box.</summary>
		static bool Slab(float origin, float direction, float centre, float half, ref float near, ref float far) {
			if (direction == 0f) {
				return Mathf.Abs(origin - centre) <= half;
			}
			float a = (centre - half - origin) / direction;
			float b = (centre + half - origin) / direction;
			near = Mathf.Max(near, Mathf.Min(a, b));
			far = Mathf.Min(far, Mathf.Max(a, b));
			return near <= far;
		}
	}

	public class Camera : Component {
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public bool isOrthoGraphic;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera mainCamera {
			get { return Engine.Active<Camera>().Find(c => c.tag == "MainCamera"); }
		}

		/// <summary>A ray forward from the point of an orthographic view that a screen point shows.</summary>
		public Ray ScreenPointToRay(Vector3 p) {
			float aspect = (float)Screen.width / Screen.height;
			Vector3 offset = new Vector3((p.x / Screen.width * 2f - 1f) * orthographicSize * aspect, (p.y / Screen.height * 2f - 1f) * orthographicSize, 0f);
			return new Ray(transform.position + offset, transform.rotation * Vector3.forward);
		}
	}
}

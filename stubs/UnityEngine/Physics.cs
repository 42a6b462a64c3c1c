// Stand-in for the Unity engine (a host, not rebuilt): Physics (Raycast and OverlapSphere against
// box colliders in the scene), RaycastHit, LayerMask with this project's layers, Collider,
// Rigidbody, Collision, ContactPoint and ForceMode. Bodies are not moved: the host sends the
// collision messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Acceleration,
		Impulse,
		VelocityChange,
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	public struct LayerMask
	{
		// The project's layer settings: Unity's built-in layers, then the user layers from 8.
		private static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Wall", "BodyPart" };

		public int value;

		public static int NameToLayer(string layerName)
		{
			return System.Array.IndexOf(layerNames, layerName);
		}

		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	/// <summary>
	/// A box of the given size about center, kept upright.
	/// </summary>
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 Min { get { return transform.position + center - size / 2; } }
		internal Vector3 Max { get { return transform.position + center + size / 2; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity = velocity + Change(force, mode);
		}

		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			angularVelocity = angularVelocity + Change(new Vector3(x, y, z), mode);
		}

		/// <summary>
		/// Pushes away from the explosion, lowered by upwardsModifier, fading to nothing at radius.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 away = transform.position - (explosionPosition - new Vector3(0, upwardsModifier, 0));
			float distance = (transform.position - explosionPosition).magnitude;
			if (distance <= explosionRadius)
			{
				AddForce(away.normalized * explosionForce * (1 - distance / explosionRadius), mode);
			}
		}

		Vector3 Change(Vector3 amount, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return amount * Time.fixedDeltaTime / mass;
				case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
				case ForceMode.Impulse: return amount / mass;
				default: return amount;
			}
		}
	}

	public static class Physics
	{
		static List<Collider> SceneColliders()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in GameObject.scene)
			{
				if (go.activeInHierarchy && go.GetComponent<Collider>() != null)
				{
					colliders.Add(go.GetComponent<Collider>());
				}
			}
			return colliders;
		}

		/// <summary>
		/// The nearest box on the mask's layers that the ray enters within maxDistance.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			bool found = false;
			direction = direction.normalized;
			foreach (Collider collider in SceneColliders())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) == 0)
				{
					continue;
				}
				float enter = 0f;
				float exit = maxDistance;
				float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
				float[] min = { collider.Min.x, collider.Min.y, collider.Min.z }, max = { collider.Max.x, collider.Max.y, collider.Max.z };
				for (int axis = 0; axis < 3 && enter <= exit; axis++)
				{
					if (d[axis] == 0)
					{
						exit = o[axis] < min[axis] || o[axis] > max[axis] ? -1f : exit;
						continue;
					}
					float t1 = (min[axis] - o[axis]) / d[axis], t2 = (max[axis] - o[axis]) / d[axis];
					enter = System.Math.Max(enter, System.Math.Min(t1, t2));
					exit = System.Math.Min(exit, System.Math.Max(t1, t2));
				}
				if (enter <= exit && enter <= nearest)
				{
					nearest = enter;
					found = true;
					hitInfo.point = origin + direction * enter;
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return SceneColliders().FindAll(collider => (Clamp(position, collider.Min, collider.Max) - position).magnitude <= radius).ToArray();
		}

		static Vector3 Clamp(Vector3 v, Vector3 min, Vector3 max)
		{
			return new Vector3(System.Math.Clamp(v.x, min.x, max.x), System.Math.Clamp(v.y, min.y, max.y), System.Math.Clamp(v.z, min.z, max.z));
		}
	}
}

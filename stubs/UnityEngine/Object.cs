// Stand-in for the Unity engine (a host, not rebuilt): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only what the game's scripts call. The engine's scene, its
// messages (Awake, OnEnable, Start, Update, OnDestroy and those sent by SendMessage), Invoke timers
// and coroutines are run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		public static Object Instantiate(Object original)
		{
			// Takes only a GameObject: a component passed in throws an InvalidCastException,
			// whereas Unity clones the component's object and returns the copied component.
			return Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);
		}

		/// <summary>
		/// Copies the whole hierarchy; references inside it point at the copies, the copy is placed
		/// before it wakes, and it wakes when active.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> copies = new Dictionary<object, object>();
			GameObject copy = ((GameObject)original).CloneTree(copies);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in copies)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, copies);
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeInHierarchy)
			{
				copy.Wake();
			}
			return copy;
		}

		/// <summary>
		/// Removes the object and runs OnDestroy at once, where Unity waits for the end of the
		/// frame; references never compare equal to null afterwards, unlike Unity, and a component
		/// passed in throws.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = (GameObject)obj;
			go.transform.parent = null;
			go.DestroyTree();
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in GameObject.scene)
			{
				// Takes one component of T per object, where Unity returns every match, several on
				// one object included.
				if (go.activeInHierarchy && go.GetComponent<T>() != null)
				{
					found.Add(go.GetComponent<T>());
				}
			}
			return found.ToArray();
		}

		// Fields declared by the engine's own bases hold its bookkeeping, and events are not copied.
		static void CopyFields(object from, object to, Dictionary<object, object> copies)
		{
			// Copies every declared field, private and unserialized ones too, which Unity's
			// Instantiate does not copy.
			for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						field.SetValue(to, Remap(field.GetValue(from), copies));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> copies)
		{
			object copy;
			if (value != null && copies.TryGetValue(value, out copy))
			{
				return copy;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					newArray.SetValue(Remap(array.GetValue(i), copies), i);
				}
				return newArray;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList newList = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					newList.Add(Remap(item, copies));
				}
				return newList;
			}
			return value;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			scene.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && activeInHierarchy)
			{
				behaviour.Wake();
			}
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return component as T;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			return components.FindAll(component => component is T).ConvertAll(component => component as T).ToArray();
		}

		public void SetActive(bool value)
		{
			// Turning an object off sends no OnDisable here, unlike Unity; only the switch to
			// active sends messages, through Wake.
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!wasActive && activeInHierarchy)
			{
				Wake();
			}
		}

		/// <summary>
		/// A message that no script on the object takes is dropped silently, where Unity logs an
		/// error by default.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					Host.Send(component, methodName, value);
				}
			}
		}

		internal void Wake()
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					((MonoBehaviour)component).Wake();
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Wake();
				}
			}
		}

		internal GameObject CloneTree(Dictionary<object, object> copies)
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copy.tag = tag;
			copy.layer = layer;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copies[this] = copy;
			copies[transform] = copy.transform;
			foreach (Component component in components)
			{
				if (!(component is Transform))
				{
					Component componentCopy = (Component)Activator.CreateInstance(component.GetType());
					componentCopy.gameObject = copy;
					copy.components.Add(componentCopy);
					copies[component] = componentCopy;
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.CloneTree(copies).transform.Attach(copy.transform);
			}
			return copy;
		}

		internal void DestroyTree()
		{
			scene.Remove(this);
			foreach (Component component in components)
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && behaviour.awoken)
				{
					Host.Send(behaviour, "OnDestroy");
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.DestroyTree();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it sends no OnEnable or OnDisable, as Unity's property does;
		/// Host only skips Start and Update while it is false.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		private readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
		private readonly List<KeyValuePair<IEnumerator, int>> coroutines = new List<KeyValuePair<IEnumerator, int>>();

		private class InvokeTimer
		{
			public string methodName;
			public float time;
			public float repeatRate;
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new InvokeTimer { methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			invokes.RemoveAll(timer => timer.methodName == methodName);
		}

		/// <summary>
		/// Runs the routine up to its first yield; each later frame resumes it once.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			// Whatever the routine yields is ignored, so WaitForSeconds and the like resume on the
			// next frame, unlike Unity; no Coroutine is returned.
			if (routine.MoveNext())
			{
				coroutines.Add(new KeyValuePair<IEnumerator, int>(routine, Host.frameCount));
			}
		}

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Host.Send(this, "Awake");
			}
			if (enabled && gameObject.activeInHierarchy)
			{
				Host.Send(this, "OnEnable");
			}
		}

		internal void RunTimers()
		{
			foreach (KeyValuePair<IEnumerator, int> coroutine in coroutines.ToArray())
			{
				if (coroutine.Value < Host.frameCount && !coroutine.Key.MoveNext())
				{
					coroutines.Remove(coroutine);
				}
			}
			foreach (InvokeTimer timer in invokes.ToArray())
			{
				if (timer.time <= Time.time && invokes.Contains(timer))
				{
					if (timer.repeatRate < 0)
					{
						invokes.Remove(timer);
					}
					timer.time = Time.time + timer.repeatRate;
					Host.Send(this, timer.methodName);
				}
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		/// <summary>
		/// Setting the parent keeps the world position and rotation, as in Unity.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Attach(value);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? Quaternion.Normalize(value) : Quaternion.Inverse(parentTransform.rotation) * Quaternion.Normalize(value); }
		}

		internal void Attach(Transform newParent)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
		}
	}
}

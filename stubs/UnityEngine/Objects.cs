// Stand-in for the Unity engine, not the engine itself: scene objects, components, transforms.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool removed;

		public static implicit operator bool(Object o) => o != null && !o.removed;

		// Copies a prefab with its components' field values (not its children), live in the scene.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
		{
			GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
			copy.transform.parent = parent;
			(copy.transform.position, copy.transform.rotation, copy.transform.localScale) = (position, rotation, original.transform.localScale);
			copy.components.AddRange(original.components.Skip(1).Select(c => c.CopyTo(copy)));
			return copy;
		}

		public static void Destroy(GameObject obj, float t = 0f) => Engine.doomed[obj] = Time.time + t;
	}

	public class GameObject : Object
	{
		/// <summary>
		/// A new object's tag is null here, not Unity's "Untagged"; FindGameObjectsWithTag gives an
		/// empty array for an undefined tag, where Unity throws.
		/// </summary>
		public string tag;
		public int layer;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public Transform transform => (Transform)components[0];

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T GetComponentInParent<T>() =>
			GetComponent<T>() is T found ? found : transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T>();

		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		public static GameObject Find(string name) => Engine.scene.Find(o => o.name == name);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(o => o.tag == tag).ToArray();

		internal void Kill()
		{
			if (removed)
			{
				return;
			}
			removed = true;
			components.ForEach(c => c.removed = true);
			Engine.scene.Remove(this);
			Engine.doomed.Remove(this);
			transform.parent?.children.Remove(transform);
			transform.children.ToList().ForEach(c => c.gameObject.Kill());
		}

		internal void Send(string message, params object[] args) =>
			components.OfType<MonoBehaviour>().ToList().ForEach(script => script.Call(message, args));
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		internal Component CopyTo(GameObject owner)
		{
			// MemberwiseClone is shallow: a list field of the copy is the prefab's own list,
			// whereas Unity's Instantiate copies serialized lists.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		// Calls the named message, private or public, as the engine does.
		internal void Call(string message, params object[] args) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args.Length == 0 ? null : args);
	}

	// A child follows its parent: world = parent's position + parent's rotation * local (scale is not passed on).
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		// Setting it keeps the local values.
		public Transform parent
		{
			get => parentTransform;
			// Reparenting keeps local values, so the world position may jump; Unity's parent
			// setter keeps the world position.
			set
			{
				parentTransform?.children.Remove(this);
				(parentTransform = value)?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.rotation.Inverse * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.Inverse * value;
		}

		public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);
		public Vector3 right => rotation * new Vector3(1f, 0f, 0f);
		public Vector3 up => rotation * new Vector3(0f, 1f, 0f);

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position);
		}
	}
}

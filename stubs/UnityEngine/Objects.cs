// Stand-in for the Unity engine (not Unity): objects, components, the transform hierarchy, Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static Object Instantiate(Object original) {
			Transform t = Owner(original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		/// <summary>
		/// Keeps the copy's world position, unlike Unity, whose Instantiate with only a parent
		/// places the copy at the original's local position under that parent.
		/// </summary>
		public static Object Instantiate(Object original, Transform parent) {
			Object copy = Instantiate(original);
			Owner(copy).transform.SetParent(parent);
			return copy;
		}

		//copies the object with its children and components; references into the copied hierarchy point at the copies
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(Owner(original), map);
			foreach (Object o in map.Values) Relink(o, map);
			copy.name += "(Clone)";
			// The copy is always active here, unlike Unity, where a copy of an inactive object
			// stays inactive.
			copy.SetActive(true);
			copy.transform.parentTransform = null;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake(copy);
			return map[original];
		}

		//takes effect at the end of the frame in which seconds have passed
		public static void Destroy(Object obj, float seconds = 0) => Engine.destroys.Add((obj, Time.time + seconds));

		public static T[] FindObjectsOfType<T>() => Engine.Live<T>().ToArray();

		static GameObject Owner(Object o) => o as GameObject ?? ((Component)o).gameObject;

		static GameObject Clone(GameObject original, Dictionary<Object, Object> map) {
			var copy = (GameObject)original.MemberwiseClone();
			map[original] = copy;
			copy.components = original.components.ConvertAll(c => (Component)(map[c] = (Component)c.MemberwiseClone()));
			GameObject.all.Add(copy);
			foreach (Transform child in original.transform.children) Clone(child.gameObject, map);
			return copy;
		}

		static void Relink(Object o, Dictionary<Object, Object> map) {
			for (Type t = o.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(o);
					if (value is Object r && map.TryGetValue(r, out Object copy)) f.SetValue(o, copy);
					else if (value is Object[] array) {
						array = (Object[])array.Clone();
						for (int i = 0; i < array.Length; i++)
							if (array[i] != null && map.TryGetValue(array[i], out Object element)) array[i] = element;
						f.SetValue(o, array);
					} else if (value is List<Transform> children) f.SetValue(o, children.ConvertAll(c => (Transform)map[c]));
				}
			if (o is MonoBehaviour b) b.awoken = b.started = false;
		}
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool active = true;

		public Transform transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.Wake(this);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>
		/// Includes inactive children, unlike Unity, which skips them unless asked.
		/// </summary>
		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		public T GetComponentInParent<T>() {
			T found = GetComponent<T>();
			return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
		}

		public bool CompareTag(string tag) => this.tag == tag;

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// Ignores the type, unlike Unity, which adds the required component along with the script.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public enum Space { World, Self }

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		internal Quaternion localRotation = Quaternion.identity;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentTransform; set => SetParent(value); }

		//keeps the world position, rotation and scale
		public void SetParent(Transform p) {
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			position = pos;
			rotation = rot;
			localScale = p == null ? scale : Divide(scale, p.lossyScale);
		}

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		//setting up turns the world up of this transform onto the value by the shortest arc
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(up, value) * rotation; }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;

		public void Translate(Vector3 v, Space space) => position += space == Space.Self ? rotation * v : v;
		/// <summary>
		/// Ignores space and always turns about the local axis, unlike Unity, which turns about the
		/// world axis for Space.World.
		/// </summary>
		public void Rotate(Vector3 axis, float degrees, Space space) => localRotation = localRotation * Quaternion.AngleAxis(degrees, axis);
		public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position, Vector3.up);
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		internal Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 p) {
			if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}

		internal Vector3 InverseTransformVector(Vector3 v) {
			if (parentTransform != null) v = parentTransform.InverseTransformVector(v);
			return Divide(Quaternion.Inverse(localRotation) * v, localScale);
		}

		//the world axis-aligned box around a box in this transform's space
		internal Bounds WorldBounds(Bounds local) {
			Vector3 min = Vector3.one * float.MaxValue, max = -min;
			for (int i = 0; i < 8; i++) {
				Vector3 corner = TransformPoint(local.center + Vector3.Scale(local.size / 2, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1)));
				min = Vector3.Min(min, corner);
				max = Vector3.Max(max, corner);
			}
			return new Bounds((min + max) / 2, max - min);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
	}
}

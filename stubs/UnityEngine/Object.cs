// Stand-in of Unity's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour,
// ScriptableObject and the attributes the scripts use. Lifecycle and timing are run by Host (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Host.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target) { Host.KeepOnLoad(target); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Instantiate(original, position, rotation);
		}
		public static T Instantiate<T>(T original) where T : Object
		{
			Transform t = original is GameObject g ? g.transform : ((Component)(Object)original).transform;
			return (T)Host.Instantiate(original, t.localPosition, t.localRotation);
		}

		public override string ToString() { return name; }
	}

	public class ScriptableObject : Object { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfState = true;
		internal bool isTemplate;
		internal bool keepOnLoad;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			// Every object gets a RectTransform here, so a cast to RectTransform always succeeds.
			// In Unity only UI objects have one, and the rest have a plain Transform.
			transform = new RectTransform();
			transform.go = this;
			components.Add(transform);
			if (inScene) Host.roots.Add(this);
			else isTemplate = true;
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfState; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentTransform)
				{
					if (!t.go.activeSelfState) return false;
					if (t.parentTransform == null) return !t.go.isTemplate && !t.go.destroyed;
				}
				return false;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfState == value) return;
			activeSelfState = value;
			Host.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			Host.Refresh(this);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			Component c = GetComponent(typeof(T));
			if (c != null) return (T)(object)c;
			foreach (Transform child in transform.children.ToList())
			{
				T found = child.go.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public static GameObject Find(string name) { return Host.Find(name); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Vector3 position
		{
			// The world position here is the sum of the parents' local positions. Unity also
			// applies each parent's rotation and scale, so objects under a rotated or scaled
			// parent end up in other places here.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		/// <summary>
		/// This ignores the parents' rotations, unlike Unity, where it is the combined world
		/// rotation.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 localEulerAngles
		{
			get { Vector3 e = localRotation.eulerAngles; return new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360)); }
			set { localRotation = Quaternion.Euler(value); }
		}
		/// <summary>
		/// This is always world forward here, whatever the rotation. In Unity it turns with the
		/// transform.
		/// </summary>
		public Vector3 forward { get { return Vector3.forward; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Host.roots.Remove(go);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			else if (!go.isTemplate) Host.roots.Add(go);
			if (worldPositionStays) position = world;
			Host.Refresh(go);
		}

		/// <summary>Finds a child by name or "A/B" path, inactive ones too.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.go.destroyed && c.go.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public int GetSiblingIndex() { return parentTransform == null ? Host.roots.IndexOf(go) : parentTransform.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place here, while Unity also reorders root objects in the
			// scene.
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(Math.Max(0, Math.Min(index, parentTransform.children.Count)), this);
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledState = true;
		public bool enabled
		{
			get { return enabledState; }
			set { if (enabledState == value) return; enabledState = value; if (go != null) Host.Refresh(go); }
		}
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal string methodName;
		internal float resumeAt;
	}
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, startQueued, isOn;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Host.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
			return Host.StartCoroutine(this, routine, methodName);
		}
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public void StopCoroutine(string methodName) { coroutines.RemoveAll(c => c.methodName == methodName); }
		public void StopAllCoroutines() { coroutines.Clear(); }
	}
}

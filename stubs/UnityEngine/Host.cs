// The stand-in's player loop: what Unity does between the scripts, driven by the host program (example/ or a test).
// It keeps the scene's root objects, runs the Unity messages (Awake, OnEnable, Start, FixedUpdate, Update,
// OnDisable, OnDestroy) by name, coroutines, Destroy at the end of the frame, scene loads, Instantiate, and the
// output lines that stand for the screen, the speaker and the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static string pendingScene;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Seconds of game time per frame.</summary>
		public const float FrameStep = 1f / 60f;
		public static long FrameCount { get; private set; }
		/// <summary>Run each frame before the scripts' updates (input replacements).</summary>
		public static readonly List<Action> BeforeUpdate = new List<Action>();
		/// <summary>Run each frame after the scripts' updates and coroutines (timers, tweens).</summary>
		public static readonly List<Action> AfterUpdate = new List<Action>();
		/// <summary>Run by Reset, to drop what the replacements keep.</summary>
		public static readonly List<Action> OnReset = new List<Action>();
		/// <summary>Where the output lines go; standard output unless a test points it elsewhere.</summary>
		public static Action<string> Output = Console.WriteLine;

		public static void Print(string line) { Output(line); }

		/// <summary>Destroys every object, kept ones too, and starts the clock again.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToList()) DestroyNow(go);
			roots.Clear();
			pendingDestroy.Clear();
			pendingScene = null;
			FrameCount = 0;
			Time.time = 0;
			Input.Clear();
			SceneManager.activeName = "";
			foreach (Action a in OnReset) a();
		}

		public static void Step()
		{
			FrameCount++;
			// Every frame is exactly FrameStep long here, while Unity measures deltaTime from real
			// time, so in Unity it varies from frame to frame.
			Time.deltaTime = FrameStep;
			Time.time = (float)(FrameCount * (double)FrameStep);
			Input.BeginFrame();
			foreach (Action a in BeforeUpdate.ToList()) Guard(a);
			List<MonoBehaviour> live;
			while ((live = Behaviours().Where(b => b.isOn && b.startQueued && !b.started).ToList()).Count > 0)
				foreach (MonoBehaviour b in live)
				{
					b.started = true;
					Send(b, "Start");
				}
			// FixedUpdate runs exactly once per frame here, before Update. Unity runs it on its
			// own fixed timestep, so a frame there may get no call or several.
			foreach (MonoBehaviour b in Behaviours()) if (b.isOn) Send(b, "FixedUpdate");
			foreach (MonoBehaviour b in Behaviours()) if (b.isOn) Send(b, "Update");
			foreach (MonoBehaviour b in Behaviours())
				foreach (Coroutine c in b.coroutines.ToList())
					if (b.isOn && b.coroutines.Contains(c) && Time.time + 1e-4f >= c.resumeAt) Advance(b, c);
			foreach (Action a in AfterUpdate.ToList()) Guard(a);
			FlushDestroy();
			if (pendingScene != null) LoadPendingScene();
			Input.EndFrame();
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run(float seconds)
		{
			long frames = (long)Math.Ceiling(seconds / FrameStep - 1e-3);
			for (long i = 0; i < frames; i++) Step();
		}

		/// <summary>A touch on the object: press and release on it, then its Button's onClick, as uGUI does.</summary>
		public static bool Tap(GameObject go)
		{
			Input.mousePosition = go.transform.position;
			Input.SetPressed(true);
			Step();
			Input.SetPressed(false);
			var button = go.GetComponent<UI.Button>();
			// No raycast decides the click here: an object behind another one, or off screen, is
			// still clicked if it is active and its Button is enabled and interactable. uGUI sends
			// the click only to the topmost raycast target under the pointer.
			bool clicked = go.activeInHierarchy && button != null && button.enabled && button.interactable;
			if (clicked) Guard(() => button.onClick.Invoke());
			Step();
			return clicked;
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject root in roots.ToList()) Collect(root.transform, list);
			return list;
		}
		static void Collect(Transform t, List<MonoBehaviour> list)
		{
			if (t.go.destroyed) return;
			foreach (Component c in t.go.components.ToList())
				if (c is MonoBehaviour b && !b.destroyed) list.Add(b);
			foreach (Transform child in t.children.ToList()) Collect(child, list);
		}

		internal static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject root in roots.ToList())
			{
				GameObject found = FindIn(root.transform, parts, name.StartsWith("/"));
				if (found != null) return found;
			}
			return null;
		}
		static GameObject FindIn(Transform t, string[] parts, bool rootOnly)
		{
			if (!t.go.activeSelf || t.go.destroyed) return null;
			if (t.go.name == parts[0])
			{
				Transform r = t;
				for (int i = 1; i < parts.Length && r != null; i++)
					r = r.children.FirstOrDefault(c => c.go.name == parts[i] && c.go.activeSelf && !c.go.destroyed);
				if (r != null) return r.go;
			}
			if (rootOnly) return null;
			foreach (Transform child in t.children.ToList())
			{
				GameObject found = FindIn(child, parts, false);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>Brings the messages of the object's tree in line with whether each object is active now.</summary>
		internal static void Refresh(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToList())
			{
				if (!(c is MonoBehaviour b) || b.destroyed) continue;
				if (active && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
				bool on = active && b.enabled && !b.destroyed;
				if (on && !b.isOn)
				{
					b.isOn = true;
					b.startQueued = true;
					Send(b, "OnEnable");
				}
				else if (!on && b.isOn)
				{
					b.isOn = false;
					if (!active) b.coroutines.Clear();
					Send(b, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToList()) Refresh(child.go);
		}

		internal static void Destroy(Object obj)
		{
			if (obj is null || obj.destroyed || pendingDestroy.Contains(obj)) return;
			pendingDestroy.Add(obj);
		}
		static void FlushDestroy()
		{
			while (pendingDestroy.Count > 0)
			{
				Object obj = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (obj is GameObject go) DestroyNow(go);
				else if (obj is Component c && !c.destroyed) DestroyComponent(c);
			}
		}
		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.go);
			foreach (Component c in go.components.ToList()) DestroyComponent(c);
			go.destroyed = true;
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			else roots.Remove(go);
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b)
			{
				b.coroutines.Clear();
				if (b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
				if (b.awoken) Send(b, "OnDestroy");
			}
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target is GameObject g ? g : ((Component)target).gameObject;
			while (go.transform.parentTransform != null) go = go.transform.parentTransform.go;
			go.keepOnLoad = true;
		}

		internal static void LoadScene(string name) { pendingScene = name; }
		static void LoadPendingScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in roots.ToList()) if (!go.keepOnLoad) DestroyNow(go);
			SceneManager.activeName = name;
			Print("[scene] " + name);
			SceneManager.RaiseLoaded(name);
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneObject(source, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
			roots.Add(clone);
			clone.isTemplate = false;
			Refresh(clone);
			return original is GameObject ? clone : (Object)map[original];
		}
		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name, false);
			clone.activeSelfState = source.activeSelfState;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.go = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				if (child.go.destroyed) continue;
				GameObject childClone = CloneObject(child.go, map);
				childClone.isTemplate = false;
				childClone.transform.parentTransform = clone.transform;
				clone.transform.children.Add(childClone.transform);
			}
			return clone;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabledState = fb.enabledState;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != null; t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Host).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
					if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			// Unity also serializes a user struct marked Serializable, so its values carry over to
			// a clone. Here only structs in the UnityEngine namespace are copied, and other
			// structs keep their default.
			if (t.IsValueType) return t.Namespace == "UnityEngine";
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.IsGenericType);
		}
		internal static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(CopyValue(e, map));
				return copy;
			}
			if (v is Events.UnityEvent ev) return ev.CloneFor(map);
			// Any other object, such as an instance of a Serializable class, is returned as it is,
			// so the clone shares it with the original. Unity serializes such an instance by value
			// and gives the clone its own copy.
			return v;
		}

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
			return methods[key] = m;
		}

		/// <summary>Calls a Unity message by name, as Unity does; an exception is logged and the frame goes on.</summary>
		internal static void Send(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, 0);
			if (m != null) Guard(() => m.Invoke(b, null));
		}

		/// <summary>Runs a call from the player loop: an exception is printed and the frame goes on, as Unity does.</summary>
		public static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Print("[exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			var c = new Coroutine { routine = routine, methodName = name };
			b.coroutines.Add(c);
			Advance(b, c);
			return c;
		}
		static void Advance(MonoBehaviour b, Coroutine c)
		{
			bool more = false;
			Guard(() => more = c.routine.MoveNext());
			if (!more) { b.coroutines.Remove(c); return; }
			// Only WaitForSeconds is waited on here. Any other yielded value, a Coroutine or
			// WaitForEndOfFrame included, resumes on the next frame. Unity instead waits for a
			// yielded Coroutine to finish and for the end of the frame.
			c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + FrameStep / 2;
		}
	}
}

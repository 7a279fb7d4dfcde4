// Stand-in of Unity's Resources: reads the Resources/ folder beside the program (the game's Assets/Resources).
// <path>.json is a ScriptableObject table ({"list": [...]}) or a prefab (a tree of objects, loaded as a template
// that is not in the scene); <path>.txt is a sprite atlas (a sprite name a line); files in a folder such as
// Audio/ are AudioClips named by their file names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>Folders searched in order; a test may put its own first.</summary>
		public static readonly List<string> Roots = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		static string Locate(string relative)
		{
			foreach (string root in Roots)
			{
				string file = Path.Combine(root, relative);
				if (File.Exists(file) || Directory.Exists(file)) return file;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>Untyped: a table loads as the ScriptableObject type its file is named after (its asset's type), else a prefab.</summary>
		public static Object Load(string path) { return Load(path, Prefab.TypeNamed(Path.GetFileName(path), typeof(ScriptableObject)) ?? typeof(GameObject)); }
		static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			if (cache.TryGetValue(key, out Object hit)) return hit;
			string file = Locate(path + ".json");
			if (file == null) return null;
			// A table becomes a plain object through System.Text.Json and gets no messages. Unity
			// calls a ScriptableObject's OnEnable when it is loaded.
			Object asset = typeof(ScriptableObject).IsAssignableFrom(type)
				? (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, options)
				: Prefab.Read(file);
			asset.name = Path.GetFileName(path);
			return cache[key] = asset;
		}

		public static Object[] LoadAll(string path)
		{
			string dir = Locate(path);
			if (dir == null) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f)
				.Select(f => (Object)LoadClip(Path.GetFileNameWithoutExtension(f))).ToArray();
		}
		static AudioClip LoadClip(string name)
		{
			string key = "AudioClip:" + name;
			if (!cache.TryGetValue(key, out Object clip)) cache[key] = clip = new AudioClip { name = name };
			return (AudioClip)clip;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string key = "Atlas:" + path;
			if (!cache.TryGetValue(key, out Object atlas))
			{
				string file = Locate(path + ".txt");
				var sprites = new SpriteList();
				if (file != null)
					foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0))
						sprites.items.Add(new Sprite { name = line });
				cache[key] = atlas = sprites;
			}
			return ((SpriteList)atlas).items.OfType<T>().ToArray();
		}
		class SpriteList : Object { public readonly List<Sprite> items = new List<Sprite>(); }

		/// <summary>Forgets what was loaded, so that a test's own files are read.</summary>
		public static void ClearCache() { cache.Clear(); }
	}

	/// <summary>Builds a template object tree from a prefab file (the format is in README.md).</summary>
	static class Prefab
	{
		public static GameObject Read(string file)
		{
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
			var pending = new List<Action>();
			GameObject root = Build(doc.RootElement.Clone(), null, pending);
			foreach (Action a in pending) a();
			return root;
		}

		static GameObject Build(JsonElement e, GameObject root, List<Action> pending)
		{
			var go = new GameObject(e.GetProperty("name").GetString(), false);
			if (root == null) root = go;
			if (e.TryGetProperty("active", out JsonElement active)) go.activeSelfState = active.GetBoolean();
			if (e.TryGetProperty("position", out JsonElement pos)) go.transform.localPosition = (Vector3)Convert(pos, typeof(Vector3), root);
			if (e.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement c in comps.EnumerateArray())
				{
					Type type = FindType(c.GetProperty("type").GetString());
					var component = (Component)Activator.CreateInstance(type);
					component.go = go;
					go.components.Add(component);
					GameObject owner = root;
					pending.Add(() => Configure(component, c, owner));
				}
			if (e.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement c in children.EnumerateArray())
				{
					GameObject child = Build(c, root, pending);
					child.isTemplate = false;
					child.transform.parentTransform = go.transform;
					go.transform.children.Add(child.transform);
				}
			return go;
		}

		static void Configure(Component component, JsonElement c, GameObject root)
		{
			if (c.TryGetProperty("fields", out JsonElement fields))
				foreach (JsonProperty p in fields.EnumerateObject())
				{
					MemberInfo m = Member(component.GetType(), p.Name) ?? throw new Exception(component.GetType().Name + " has no member " + p.Name);
					if (m is FieldInfo f) f.SetValue(component, Convert(p.Value, f.FieldType, root));
					else ((PropertyInfo)m).SetValue(component, Convert(p.Value, ((PropertyInfo)m).PropertyType, root));
				}
			if (c.TryGetProperty("onClick", out JsonElement listeners))
				foreach (JsonElement l in listeners.EnumerateArray())
				{
					GameObject target = Resolve(l.GetProperty("target").GetString(), root);
					Type type = FindType(l.GetProperty("component").GetString());
					string method = l.GetProperty("method").GetString();
					bool hasArg = l.TryGetProperty("arg", out JsonElement arg);
					MethodInfo mi = type.GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (hasArg ? 1 : 0)
						&& (!hasArg || Fits(arg, x.GetParameters()[0].ParameterType)))
						?? throw new Exception(type.Name + " has no method " + method);
					((UI.Button)component).onClick.persistent.Add(new Events.UnityEvent.Persistent
					{
						target = target.GetComponent(type),
						method = mi,
						argument = hasArg ? Convert(arg, mi.GetParameters()[0].ParameterType, root) : null
					});
				}
		}

		static bool Fits(JsonElement v, Type t)
		{
			switch (v.ValueKind)
			{
				case JsonValueKind.True: case JsonValueKind.False: return t == typeof(bool);
				case JsonValueKind.Number: return t == typeof(int) || t == typeof(float);
				case JsonValueKind.String: return v.GetString().StartsWith("@") ? typeof(Object).IsAssignableFrom(t) : t == typeof(string);
				default: return false;
			}
		}

		static MemberInfo Member(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				MemberInfo m = (MemberInfo)t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					?? t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (m != null) return m;
			}
			return null;
		}

		static GameObject Resolve(string reference, GameObject root)
		{
			string path = reference.Substring(1);
			if (path.Length == 0) return root;
			return root.transform.Find(path)?.go ?? throw new Exception("no object " + reference + " in prefab " + root.name);
		}

		static object Convert(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("@") && typeof(Object).IsAssignableFrom(t))
			{
				GameObject go = Resolve(v.GetString(), root);
				return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
			}
			// Each field that names a sprite gets a new Sprite holding only that name, so it is
			// not the same object as the sprite from LoadAll. In Unity both refer to one sprite
			// asset and compare equal.
			if (t == typeof(Sprite)) return new Sprite { name = v.GetString() };
			if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color))
			{
				float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
				if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
				if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
				return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
			}
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				JsonElement[] items = v.EnumerateArray().ToArray();
				Array a = Array.CreateInstance(et, items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(Convert(items[i], et, root), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (System.Collections.IList)Activator.CreateInstance(t);
				foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, t.GetGenericArguments()[0], root));
				return list;
			}
			return JsonSerializer.Deserialize(v.GetRawText(), t);
		}

		static readonly Dictionary<(string, Type), Type> types = new Dictionary<(string, Type), Type>();
		/// <summary>The loaded type of that name (simple or full) that derives from baseType, or null.</summary>
		internal static Type TypeNamed(string name, Type baseType)
		{
			if (types.TryGetValue((name, baseType), out Type t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
				.FirstOrDefault(x => baseType.IsAssignableFrom(x) && (x.Name == name || x.FullName == name));
			return types[(name, baseType)] = t;
		}
		static Type FindType(string name) { return TypeNamed(name, typeof(Component)) ?? throw new Exception("no component type " + name); }
	}
}

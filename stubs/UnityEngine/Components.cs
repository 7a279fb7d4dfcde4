// Stand-in of the engine components the scripts use: AudioSource/AudioClip (a played clip is printed),
// Animator (states are printed and parameters kept; no animation runs), Camera (screen and world units are
// the same), Collider/BoxCollider and Physics.Raycast, ParticleSystem, Sprite.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = clip != null;
			if (clip != null) Host.Print("[sound] " + clip.name + " on " + name);
		}
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { Host.Print("[sound] " + c.name + " on " + name); }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		public string state;
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			Host.Print("[anim] " + name + ": " + stateName);
		}
		/// <summary>
		/// The hash is used as its number text here, whereas Unity plays the state whose name
		/// hashes to that value.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime) { Play(stateNameHash.ToString(), layer, normalizedTime); }
		public void SetInteger(string key, int value) { parameters[key] = value; Host.Print("[anim] " + name + ": " + key + "=" + value); }
		public void SetBool(string key, bool value) { parameters[key] = value; Host.Print("[anim] " + name + ": " + key + "=" + value); }
		public int GetInteger(string key) { return parameters.TryGetValue(key, out object v) ? (int)v : 0; }
		public bool GetBool(string key) { return parameters.TryGetValue(key, out object v) && (bool)v; }
	}

	public class Camera : Behaviour
	{
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, float.NegativeInfinity), Vector3.forward); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public class Collider : Component { }

	/// <summary>A box of the given size around the object's position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		/// <summary>Hits the nearest active collider whose box holds the ray's screen point.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			// maxDistance and the ray's direction are ignored here, and only BoxColliders are
			// tested, unlike Unity.
			hitInfo = new RaycastHit();
			BoxCollider best = null;
			foreach (GameObject root in Host.roots.ToList())
				foreach (BoxCollider c in Colliders(root.transform))
				{
					Vector3 p = c.transform.position;
					if (System.Math.Abs(ray.origin.x - p.x) <= c.size.x / 2 && System.Math.Abs(ray.origin.y - p.y) <= c.size.y / 2
						&& (best == null || p.z < best.transform.position.z)) best = c;
				}
			if (best == null) return false;
			hitInfo.collider = best;
			return true;
		}
		static IEnumerable<BoxCollider> Colliders(Transform t)
		{
			if (!t.go.activeSelf) yield break;
			foreach (Component c in t.go.components) if (c is BoxCollider b && !b.destroyed) yield return b;
			foreach (Transform child in t.children.ToList())
				foreach (BoxCollider b in Colliders(child)) yield return b;
		}
	}

	public class ParticleSystem : Component
	{
		public void Emit(int count) { Host.Print("[effect] " + name + " x" + count + " at " + transform.position); }
	}
}

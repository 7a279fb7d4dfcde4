// Replacement of the part of DOTween that the sample scripts (Basics.cs, Sequences.cs) use: DOTween.To,
// DOMove/DOMoveX/DOMoveY/DORotate/DOScaleY on a Transform, SetRelative, SetLoops (Yoyo, endless) and
// sequences (Append, Join, Insert). Tweens really move, rotate and scale over the engine stand-in's frame clock.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public enum LoopType { Restart, Yoyo }
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }
	public enum RotateMode { Fast }
	public struct VectorOptions { }
	public struct QuaternionOptions { }
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
	public interface IDOTweenInit { }

	public abstract class Tween
	{
		internal int loops = 1;
		internal LoopType loopType;
		internal bool isRelative, started;
		internal float elapsed;
		internal abstract float CycleDuration { get; }
		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : CycleDuration * loops; } }
		internal abstract void Begin();
		internal abstract void Apply(float t);

		/// <summary>Puts the tween where it is after the given seconds, loops included.</summary>
		internal void Goto(float time)
		{
			if (!started) { started = true; Begin(); }
			float d = CycleDuration;
			if (d <= 0) { Apply(1); return; }
			int cycle = (int)Math.Floor(time / d);
			float local = time - cycle * d;
			if (loops >= 0 && time >= loops * d) { cycle = loops - 1; local = d; }
			bool back = loopType == LoopType.Yoyo && cycle % 2 == 1;
			Apply(back ? 1 - local / d : local / d);
		}
	}

	public class Tweener : Tween
	{
		internal float duration;
		internal Func<Vector3> get;
		internal Action<Vector3> set;
		internal Vector3 end, from, to;
		internal override float CycleDuration { get { return duration; } }
		internal override void Begin() { from = get(); to = isRelative ? from + end : end; }
		internal override void Apply(float t) { set(Vector3.Lerp(from, to, t)); }
	}

	public class TweenerCore<T1, T2, TPlugOptions> : Tweener { }

	public class Sequence : Tween
	{
		internal readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
		internal float lastStart;
		internal override float CycleDuration { get { return items.Count == 0 ? 0 : items.Max(i => i.at + i.tween.FullDuration); } }
		internal override void Begin() { }
		internal override void Apply(float t)
		{
			float time = t * CycleDuration;
			foreach (var (at, tween) in items)
				if (time >= at || tween.started) tween.Goto(Math.Max(0, Math.Min(time - at, tween.FullDuration)));
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> running = new List<Tween>();

		static DOTween()
		{
			Host.AfterUpdate.Add(Update);
			Host.OnReset.Add(running.Clear);
		}

		/// <summary>
		/// Init does nothing here and returns null, whereas DOTween's Init applies its settings and
		/// returns a non-null object for chaining.
		/// </summary>
		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { return null; }

		public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Play(new TweenerCore<Vector3, Vector3, VectorOptions> { get = () => getter(), set = v => setter(v), end = endValue, duration = duration });
		}

		public static Sequence Sequence() { return Play(new Sequence()); }

		internal static T Play<T>(T tween) where T : Tween { running.Add(tween); return tween; }
		internal static void Nest(Tween tween) { running.Remove(tween); }

		static void Update()
		{
			foreach (Tween t in running.ToList())
			{
				t.elapsed += Time.deltaTime;
				t.Goto(t.elapsed);
				if (t.elapsed >= t.FullDuration) running.Remove(t);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetRelative<T>(this T t) where T : Tween { t.isRelative = true; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static Sequence Append(this Sequence s, Tween t) { s.lastStart = s.CycleDuration; return Insert(s, s.lastStart, t); }
		public static Sequence Join(this Sequence s, Tween t) { return Insert(s, s.lastStart, t); }
		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			DOTween.Nest(t);
			s.items.Add((atPosition, t));
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static float Duration(this Tween t, bool includeLoops = true) { return includeLoops ? t.FullDuration : t.CycleDuration; }
	}

	public static class ShortcutExtensions
	{
		static TweenerCore<Vector3, Vector3, VectorOptions> Make(Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			return DOTween.Play(new TweenerCore<Vector3, Vector3, VectorOptions> { get = get, set = set, end = end, duration = duration });
		}
		/// <summary>
		/// The snapping argument is ignored in DOMove, DOMoveX and DOMoveY here, whereas DOTween
		/// rounds the values to integers when snapping is true.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Make(() => target.position, v => target.position = v, endValue, duration);
		}
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(() => new Vector3(target.position.x, 0, 0), v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0, 0), duration);
		}
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(() => new Vector3(0, target.position.y, 0), v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0, endValue, 0), duration);
		}
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
		{
			return Make(() => new Vector3(0, target.localScale.y, 0), v => target.localScale = new Vector3(target.localScale.x, v.y, target.localScale.z), new Vector3(0, endValue, 0), duration);
		}
		public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// Here the Euler angles are interpolated component by component, whereas DOTween's
			// RotateMode.Fast turns by the shortest way.
			return DOTween.Play(new TweenerCore<Quaternion, Vector3, QuaternionOptions> { get = () => target.rotation.eulerAngles, set = v => target.rotation = Quaternion.Euler(v), end = endValue, duration = duration });
		}
	}
}

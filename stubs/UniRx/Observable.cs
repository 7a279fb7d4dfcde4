// Replacement of the part of UniRx that the scripts use: Observable.Timer, Return, Delay and Subscribe.
// Timers count game time on the engine stand-in's frame clock and fire on the main loop, after the
// scripts' updates, as UniRx's main-thread scheduler does; they keep firing after their owner is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static class Observable
	{
		public static IObservable<long> Timer(TimeSpan dueTime) { return new Source<long>(o => MainLoop.Schedule(dueTime, () => { o.OnNext(0L); o.OnCompleted(); })); }
		public static IObservable<T> Return<T>(T value) { return new Source<T>(o => { o.OnNext(value); o.OnCompleted(); }); }
		public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			return new Source<T>(o => source.Subscribe(new Observer<T>(x => MainLoop.Schedule(dueTime, () => o.OnNext(x)))));
		}
	}

	public static class ObservableExtensions
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) { return source.Subscribe(new Observer<T>(onNext)); }
	}

	class Source<T> : IObservable<T>
	{
		readonly Action<IObserver<T>> subscribe;
		public Source(Action<IObserver<T>> subscribe) { this.subscribe = subscribe; }
		public IDisposable Subscribe(IObserver<T> observer) { subscribe(observer); return new Nothing(); }
		class Nothing : IDisposable { public void Dispose() { } }
	}

	class Observer<T> : IObserver<T>
	{
		readonly Action<T> onNext;
		public Observer(Action<T> onNext) { this.onNext = onNext; }
		public void OnNext(T value) { onNext(value); }
		public void OnError(Exception error) { throw error; }
		public void OnCompleted() { }
	}

	static class MainLoop
	{
		static readonly List<(float due, long order, Action action)> queue = new List<(float, long, Action)>();
		static long count;

		static MainLoop()
		{
			Host.AfterUpdate.Add(Tick);
			Host.OnReset.Add(queue.Clear);
		}

		public static void Schedule(TimeSpan dueTime, Action action) { queue.Add((Time.time + (float)dueTime.TotalSeconds, count++, action)); }

		static void Tick()
		{
			while (true)
			{
				int next = -1;
				for (int i = 0; i < queue.Count; i++)
					if (queue[i].due <= Time.time + 1e-4f && (next < 0 || queue[i].due < queue[next].due || (queue[i].due == queue[next].due && queue[i].order < queue[next].order))) next = i;
				if (next < 0) return;
				Action action = queue[next].action;
				queue.RemoveAt(next);
				Host.Guard(action);
			}
		}
	}
}

// Stand-in for UniRx: CompositeDisposable, BooleanDisposable and AddTo.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public class BooleanDisposable : IDisposable
	{
		public bool IsDisposed { get; private set; }
		public void Dispose() { IsDisposed = true; }
	}

	public class CompositeDisposable : IDisposable
	{
		readonly List<IDisposable> items = new List<IDisposable>();
		bool disposed;

		public void Add(IDisposable item)
		{
			if (disposed) { item.Dispose(); return; }
			items.Add(item);
		}

		// Disposes every item and empties the set; the set stays usable.
		public void Clear()
		{
			var all = items.ToArray();
			items.Clear();
			foreach (var d in all) d.Dispose();
		}

		public void Dispose() { disposed = true; Clear(); }
	}

	public static class DisposableExtensions
	{
		public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
		{
			container.Add(disposable);
			return disposable;
		}

		// Disposes the subscription when the gameObject is destroyed.
		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
		{
			if (gameObject == null) { disposable.Dispose(); return disposable; }
			// UniRx disposes via a destroy trigger on the object; this stub polls each frame, so
			// disposal can lag destruction by a frame.
			MainThreadDispatcher.AddStep(() =>
			{
				if (disposable is BooleanDisposable b && b.IsDisposed) return false;
				if (gameObject != null) return true;
				disposable.Dispose();
				return false;
			});
			return disposable;
		}
	}
}

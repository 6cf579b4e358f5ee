// Stand-in for UniRx: Observable.EveryUpdate, ObserveEveryValueChanged and the frame observable they return.
using System;
using System.Collections.Generic;

namespace UniRx
{
	// An observable whose subscribers are stepped once a frame by MainThreadDispatcher.
	public class FrameObservable<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, Func<bool>> start;

		internal FrameObservable(Func<IObserver<T>, Func<bool>> start) { this.start = start; }

		public IDisposable Subscribe(IObserver<T> observer)
		{
			var step = start(observer);
			var sub = new BooleanDisposable();
			MainThreadDispatcher.AddStep(() => !sub.IsDisposed && step());
			return sub;
		}

		public IDisposable Subscribe(Action<T> onNext) { return Subscribe(new ActionObserver(onNext)); }

		class ActionObserver : IObserver<T>
		{
			readonly Action<T> onNext;
			public ActionObserver(Action<T> onNext) { this.onNext = onNext; }
			public void OnNext(T value) { onNext(value); }
			public void OnError(Exception error) { throw error; }
			public void OnCompleted() { }
		}
	}

	public static class Observable
	{
		// Sends the count of frames since the subscription, once every frame.
		public static FrameObservable<long> EveryUpdate()
		{
			return new FrameObservable<long>(o => { long n = 0; return () => { o.OnNext(n++); return true; }; });
		}
	}

	public static class ObserveExtensions
	{
		// Sends the selected value now and again on each frame where it has changed; ends when the source is gone.
		public static FrameObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector) where TSource : class
		{
			return new FrameObservable<TProperty>(o =>
			{
				bool first = true;
				TProperty last = default(TProperty);
				return () =>
				{
					if (source == null || (source is UnityEngine.Object uo && uo == null)) { o.OnCompleted(); return false; }
					var v = propertySelector(source);
					if (first || !EqualityComparer<TProperty>.Default.Equals(v, last)) { first = false; last = v; o.OnNext(v); }
					return true;
				};
			});
		}
	}
}

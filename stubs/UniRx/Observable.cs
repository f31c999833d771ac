// Stand-in for UniRx's Observable: Timer, whose ticks come on game time (Time.deltaTime, so
// Time.timeScale slows them) from the MainThreadDispatcher's Update, and Where.
using System;
using UnityEngine;

namespace UniRx
{
	public static class Observable
	{
		class TimerObservable : IObservable<long>
		{
			public TimeSpan dueTime;
			public TimeSpan period;

			public IDisposable Subscribe(IObserver<long> observer)
			{
				return MainThreadDispatcher.Instance.AddTimer((float)dueTime.TotalSeconds, (float)period.TotalSeconds, observer);
			}
		}

		class WhereObservable<T> : IObservable<T>, IObserver<T>
		{
			public IObservable<T> source;
			public Func<T, bool> predicate;
			IObserver<T> observer;

			public IDisposable Subscribe(IObserver<T> observer)
			{
				WhereObservable<T> subscription = new WhereObservable<T> { source = source, predicate = predicate, observer = observer };
				return source.Subscribe(subscription);
			}

			public void OnNext(T value)
			{
				if (predicate(value))
				{
					observer.OnNext(value);
				}
			}

			public void OnError(Exception error)
			{
				observer.OnError(error);
			}

			public void OnCompleted()
			{
				observer.OnCompleted();
			}
		}

		// Ticks 0, 1, 2, ... the first after dueTime, then one every period.
		public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period)
		{
			return new TimerObservable { dueTime = dueTime, period = period };
		}

		// Passes on only the values the predicate accepts.
		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return new WhereObservable<T> { source = source, predicate = predicate };
		}
	}
}

// Stand-in for UniRx's ObservableExtensions: Subscribe with a plain callback.
using System;

namespace UniRx
{
	public static class ObservableExtensions
	{
		class ActionObserver<T> : IObserver<T>
		{
			public Action<T> onNext;

			public void OnNext(T value)
			{
				onNext(value);
			}

			// An error no handler takes goes up to the caller, as UniRx throws it.
			public void OnError(Exception error)
			{
				throw error;
			}

			public void OnCompleted()
			{
			}
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new ActionObserver<T> { onNext = onNext });
		}
	}
}

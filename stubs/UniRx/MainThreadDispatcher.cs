// Stand-in for UniRx's MainThreadDispatcher: the scene object (made on first use, and again after
// the scene is cleared) whose Update runs the timers of Observable.Timer on game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public class MainThreadDispatcher : MonoBehaviour
	{
		class TimerEntry : IDisposable
		{
			public MainThreadDispatcher owner;
			public float due;
			public float period;
			public float elapsed;
			public long count;
			public IObserver<long> observer;

			public void Dispose()
			{
				owner.timers.Remove(this);
			}
		}

		static MainThreadDispatcher instance;
		readonly List<TimerEntry> timers = new List<TimerEntry>();

		public static MainThreadDispatcher Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("MainThreadDispatcher").AddComponent<MainThreadDispatcher>();
				}
				return instance;
			}
		}

		internal IDisposable AddTimer(float due, float period, IObserver<long> observer)
		{
			TimerEntry timer = new TimerEntry { owner = this, due = due, period = period, observer = observer };
			timers.Add(timer);
			return timer;
		}

		void Update()
		{
			foreach (TimerEntry timer in timers.ToArray())
			{
				timer.elapsed += Time.deltaTime;
				while (timers.Contains(timer) && timer.elapsed >= timer.due)
				{
					timer.observer.OnNext(timer.count++);
					if (timer.period <= 0)
					{
						timers.Remove(timer);
						timer.observer.OnCompleted();
						break;
					}
					timer.due += timer.period;
				}
			}
		}
	}
}

using System;
using System.Collections.Generic;

/// <summary>
/// A movement pattern played by a MovementsObject: its events run one after another, each for
/// its own time when it uses the timer; the last one, or one without a timer, runs until the
/// pattern is changed.
/// </summary>
[Serializable]
public class Movements {
	/// <summary>
	/// One row of the movements table: the pattern's name and the names of its events in order.
	/// </summary>
	[Serializable]
	public class Data {
		public string name;
		public string[] events;
	}

	public Data data;
	public List<MovementsEvent> list;
	public MovementsObject movementsObject;
	public Timer timer; //現在のイベントの時間

	private int index;

	public void Start() {
		index = 0;
		StartEvent();
	}

	public void Update() {
		if(index >= list.Count) return;
		MovementsEvent movementsEvent = list[index];
		movementsEvent.Update(movementsObject);
		if(!movementsEvent.useTimer || index + 1 >= list.Count) return;

		//時間が来たら次のイベントへ
		timer.UpdateTimer();
		if(timer.isFinished) {
			index++;
			StartEvent();
		}
	}

	private void StartEvent() {
		if(index >= list.Count) return;
		MovementsEvent movementsEvent = list[index];
		if(movementsEvent.useTimer) {
			timer.time = movementsEvent.time;
			timer.StartTimer();
		}
		movementsEvent.Start(movementsObject);
	}
}

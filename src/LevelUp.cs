/*
 * Plays a sound, starts a timer and makes a blink object blink for the same duration. This runs
 * each time the object is enabled, unless onEnable is false.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class LevelUp : MonoBehaviour {

	public BlinkObject blink;
	public string soundName;

	public Timer timer;

	public float blinkStart;

	public bool onEnable = true;

	public void StartLevelUp()
	{
		MasterAudio.PlaySound(soundName);
		timer.StartTimer ();

		blink.timer.time = timer.time;
		blink.StartBlink ();
	}

	void OnEnable()
	{
		if (onEnable)
			StartLevelUp ();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		timer.UpdateTimer ();
		if (timer.isFinished) {
		}
			
	}
}

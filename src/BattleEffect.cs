/*
 * Spawns the configured effect types at this object's position whenever the delay timer finishes,
 * restarting the timer on enable and after each spawn; isEnabled halts the cycle.
 */
using UnityEngine;

public class BattleEffect : MonoBehaviour {

	public BattleEffectType[] types;
	public Timer delay;
	public bool isEnabled = true;

	private void StartTimer(){
		delay.StartTimer();
	}

	// Use this for initialization
	void Start () {}

	private void OnEnable(){
		StartTimer();
	}

	// Update is called once per frame
	void Update () {
		if (!isEnabled) return;
		
		delay.UpdateTimer();
		if (delay.isFinished) {
			SetEffect();
			// Restarting after each spawn makes the effect repeat on every delay interval.
			StartTimer();
		}
	}

	private void SetEffect(){
		BattleManager.battleEffectFactory.SetEffect(types,transform.position);
	}
}

/*
 * Kills its character after it stays in the timer zone for killTimer (set to 30 s at Awake), or at
 * once past the outer area. All checks are skipped while the character's state is outside.
 */
using UnityEngine;

public class KillAreaObject : MonoBehaviour {
	public CharacterBehavior characterBehavior;

	[SerializeField]
	private bool over;
	public Timer killTimer;

	void Awake () {
		killTimer.time = 30f;
	}

	void Start () {
		
	}

	void OnEnable () {
		over = false;
	}

	void Update () {
		if (characterBehavior.state.outside) {
			return;
		}

		if (KillArea.isTimerOberArea(this)) {
			if (over) {
				killTimer.UpdateTimer();

				if (killTimer.isFinished) {
					KillArea.Kill(this);
				}
			} else {
				over = true;
				killTimer.StartTimer();
			}
		} else {
			over = false;
		}

		if (KillArea.isOverArea(this)) {
			KillArea.Kill(this);
		}
	}
}

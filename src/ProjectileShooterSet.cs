/*
 * Each frame with a non-empty needState, sets shooter.shooter to the transform of the first enemy
 * in activeEnemys that carries that state effect.
 */
using UnityEngine;

public class ProjectileShooterSet : MonoBehaviour {

	public ProjectileShooter shooter;

	public string needState;

	void Start () {
	}

	void Update () {
		if (needState != string.Empty) {
			CharacterBehavior target = BattleManager.activeEnemys.Find ((e) => { 
				return e.IsContainsStateEffect (needState);
			});
			if (target != null) {
				shooter.shooter = target.transform;
			}
		}
	}
}

/*
 * Thrusts a fist sprite in from one side of the field three times and then despawns. Titan mirrors
 * and offsets the sprite for the facing direction. Each round then eases from the outer point (x 0
 * or 10) to x 5.5 over 0.3 s, holds 0.3 s, eases back over 0.2 s and waits 0.4 s. StartTitanFist
 * restarts the coroutine, and OnDisable restores the left-facing layout and stops it.
 */
using UnityEngine;
using System.Collections;

public class TitanFist : MonoBehaviour {

	public CharacterBehavior characterBehavior;
	public CharacterState state;
	public Projectile projectile;

	[SerializeField]
	SpawnObject spawnObject;
	[SerializeField]
	tk2dSprite sprite;

	IEnumerator corutine;

	public string stateName = "titanfist";

	/// <summary>
	/// Right facing uses a negative y scale to mirror the sprite, with this value as the size.
	/// </summary>
	float scale = 2;

	/// <summary>
	/// Both sides thrust to the same inner point and differ only in their outer starting point.
	/// </summary>
	Vector3 leftIn = new Vector3(5.5f, 0, 1);
	Vector3 leftOut = new Vector3(0, 0, 1);
	Vector3 rightIn = new Vector3(5.5f, 0, 1);
	Vector3 rightOut = new Vector3(10f, 0, 1);

	public Direction direction = Direction.Left;

	void Start() {
		state = Singleton<BattleManager>.instance.stateData.GetSkillData(stateName);
		projectile.state.Set(state);
	}

	IEnumerator Titan() {
		Vector3 from = Vector3.zero;
		Vector3 to = Vector3.zero;
		Timer timer = new Timer();
		
		if(direction == Direction.Left) {
			sprite.scale = new Vector3(scale, scale, 1);
			sprite.transform.localPosition = new Vector3(-3.6f, 3.4f, 0);
		} else {
			sprite.scale = new Vector3(scale, -scale, 1);
			sprite.transform.localPosition = new Vector3(3.6f, 3.4f, 0);
		}

		// Three rounds of 0.3 + 0.3 + 0.2 + 0.4 = 1.2 s last about 3.6 s before Despawn.
		int repeat = 3;
	    for (int i = 0; i < repeat; i++) {
			timer.time = 0.3f;
			timer.StartTimer();
			
			if(direction == Direction.Left) {
				from = leftOut;
				to = leftIn;
			} else {
				from = rightOut;
				to = rightIn;
			}
			
			while(!timer.isFinished) {
				timer.UpdateTimer();
				var t = timer.t;
				var easeType = EaserEase.InOutBack;
				var pos = Easer.EaseVector3(easeType, from, to, t);
				
				transform.localPosition = pos;
				yield return null;
			}

			yield return new WaitForSeconds(0.3f);

			timer.time = 0.2f;
			timer.StartTimer();
			
			if(direction == Direction.Left) {
				from = leftIn;
				to = leftOut;
			} else {
				from = rightIn;
				to = rightOut;
			}

			while(!timer.isFinished) {
				timer.UpdateTimer();
				var t = timer.t;
				var easeType = EaserEase.InOutBack;
				var pos = Easer.EaseVector3(easeType, from, to, t);
				
				transform.localPosition = pos;
				yield return null;
			}

			yield return new WaitForSeconds(0.4f);
		}

		spawnObject.Despawn();
	}

	/// <summary>
	/// The sprite is reset to the left-facing layout here, and Titan sets the layout again at the
	/// top of every run.
	/// </summary>
	void OnDisable() {
		transform.localPosition = new Vector3(0, 0, 0);
		sprite.scale = new Vector3(scale, scale, 1);
		sprite.transform.localPosition = new Vector3(-3.6f, 3.4f, 0);
		Stop();
	}

	void Stop() {
		if(corutine != null) {
			StopCoroutine(corutine);
			corutine = null;
		}
	}

	public void StartTitanFist() {
		// Stopping first keeps a repeated call from running two coroutines on the same transform.
		Stop();
		corutine = Titan();
		StartCoroutine(corutine);
	}

}

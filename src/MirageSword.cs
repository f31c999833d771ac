/*
 * Runs a timed copy of the player that patrols the field while copying the player's weapon.
 * StartMirageSword copies the player's state, attack type and weapon sprite and starts a timer.
 * Until the timer ends, Update bounces the copy between local x 0.5 and 9.5, keeps its weapon
 * sprite and angle matched to the player's, and moves it forward. Optional flags make it jump when
 * the player jumps and turn when the player turns, mirrored if reverseDirection is set. When time
 * runs out, Finish calls the supplied callback and despawns the copy.
 */
using UnityEngine;

public class MirageSword : MonoBehaviour {

	public CharacterBehavior characterBehavior;
	public CharacterBehavior player;
	public BattleWeapon weapon;
	public SpawnObject spawnObject;
	public Timer timer;
	public bool syncJump;
	public bool syncDirection;
	public bool reverseDirection;

	public System.Action finish;

	/// <summary>
	/// Starts true, so Update does nothing until StartMirageSword has been called.
	/// </summary>
	bool isFinished = true;

	void Start() {
		if(syncJump) {
			player.motor.OnJump += HandleOnJump;
			player.motor.OnExtraJump += HandleOnJump;
		}

		if(syncDirection) {
			player.motor.OnChangeDirection += HandleOnChangeDirection;	
		}
	}

	/// <summary>
	/// With reverseDirection the copy faces the opposite way, for example turning Right when the
	/// player turns Left. Directions other than Left and Right are ignored.
	/// </summary>
	void HandleOnChangeDirection (Direction obj)
	{
		if(obj == Direction.Left) {
			if(reverseDirection) {
				characterBehavior.motor.TurnRight();
			} else {
				characterBehavior.motor.TurnLeft();
			}
		} else if(obj == Direction.Right) {
			if(reverseDirection) {
				characterBehavior.motor.TurnLeft();
			} else {
				characterBehavior.motor.TurnRight();
			}
		}
	}

	void OnDisable() {
		// Every disable resets the local position, so a reused copy starts from the same spot.
		transform.localPosition = new Vector3(11,4,0);
	}

	void HandleOnJump ()
	{
		characterBehavior.motor.Jump();
	}

	/// <summary>
	/// The callback runs before Despawn, while this object is still active.
	/// </summary>
	public void Finish() {
		isFinished = true;

		if(finish != null) {
			finish();
		}

		spawnObject.Despawn();
	}

	public void StartMirageSword(float time, System.Action finish) {
		player = Singleton<BattleManager>.instance.player;
		weapon.characterBehavior = player;

		characterBehavior.state = player.state;
		weapon.attackType = player.battleWeapon.attackType;

		timer.time = time;
		timer.StartTimer();
		isFinished = false;
		this.finish = finish;

		characterBehavior.characterSprite.weaponSprite = player.characterSprite.weaponSprite;
		characterBehavior.characterSprite.SetSprite();
		weapon.transform.localEulerAngles = player.battleWeapon.transform.localEulerAngles;
	}

	void Update () {
		if(isFinished) {
			return;
		}

		timer.UpdateTimer();

		if(timer.isFinished) {
			Finish();
			return;
		}


		Vector3 position = transform.localPosition;

		// Example: at x 0.3 it turns right and at x 9.7 it turns left. In between it keeps its
		// facing, so MoveForward sweeps it back and forth.
		if(position.x <= 0.5f) {
			characterBehavior.motor.TurnRight();
		} else if(position.x >= 9.5f) {
			characterBehavior.motor.TurnLeft();
		}

		characterBehavior.characterSprite.weaponSprite = player.characterSprite.weaponSprite;
		characterBehavior.characterSprite.SetSprite();
		weapon.transform.localEulerAngles = player.battleWeapon.transform.localEulerAngles;

		characterBehavior.motor.MoveForward();
	}

}

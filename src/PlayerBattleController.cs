/*
 * Reads one Rewired player's input each frame and drives a CharacterBehavior: pause toggling,
 * movement through CharacterMotor, jump and glide, and press, hold and release for three skill
 * slots. Nothing runs while the player is dead, and everything after the pause check is skipped
 * while the game is paused.
 */
using UnityEngine;

public class PlayerBattleController : MonoBehaviour {
	public CharacterBehavior player;

	public CharacterMotor characterMotor;

	public Vector2 axis;

	public int joyNum;

	public int playerID;
	private Rewired.Player inputPlayer;

	void Awake () {
		// playerID must be set before Awake, since the Rewired player is fetched only once, here.
		inputPlayer = Rewired.ReInput.players.GetPlayer(playerID);
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (player.isDead) {
			return;
		}

        if (inputPlayer.GetButtonDown("Pause"))
        {
            // Pause can only toggle while the battle is neither in its finish phase nor ended.
            if (BattleManager.isFinishPhase == false && Singleton<BattleManager>.instance.isEnded == false)
            {
                GameManager.isPause = !GameManager.isPause;
            }
        }

		if (GameManager.isPause) {
			return;
		}

		axis = inputPlayer.GetAxis2D("Move Horizontal", "Move Vertical");

		axis.x = CustomUtility.Limit(axis.x, -1f, 1f);
		axis.y = CustomUtility.Limit(axis.y, -1f, 1f);
		
		float x = axis.x;
		float y = axis.y;

		if (player.isDoNotMovement == false) {
			// When flying, any input moves the character; on the ground, vertical input alone is
			// ignored and movement needs a nonzero x.
			if (player.motor.fly) {
				if (x != 0f || y != 0f) {
					characterMotor.Move(new Vector2(x, y));
				}
			} else {
				if (x != 0f) {
					characterMotor.Move(new Vector2(x, y));
				}
			}
		}

		if (player.isDoNotJump == false) {
			if (inputPlayer.GetButtonDown("Jump")) {
				player.Jump();
            }

			// Glide is on exactly while Jump is held, so it switches off as soon as the button is
			// released.
			if (inputPlayer.GetButton ("Jump")) {
				player.motor.glide = true;
			} else {
				player.motor.glide = false;
			}
		}

		if (inputPlayer.GetButtonDown("Skill1")) {
			// Only the press checks that the slot has an item; hold and release are sent to the
			// slot regardless.
			Item item = Singleton<ItemManager>.instance.GetItem(Singleton<PlayerManager>.instance.equipment.activeSkills[0]);
			if (item != null) {
				player.UseSkill(0, axis);
			}
		}
		
		if (inputPlayer.GetButton("Skill1")) {
			player.HoldSkill(0, axis);
		}
		
		if (inputPlayer.GetButtonUp("Skill1")) {
			player.ReleaseSkill(0, axis);
		}

		if (inputPlayer.GetButtonDown("Skill2")) {
			Item item = Singleton<ItemManager>.instance.GetItem(Singleton<PlayerManager>.instance.equipment.activeSkills[1]);
			if (item != null) {
				player.UseSkill(1, axis);
			}
		}
		
		if (inputPlayer.GetButton("Skill2")) {
			player.HoldSkill(1, axis);
		}
		
		if (inputPlayer.GetButtonUp("Skill2")) {
			player.ReleaseSkill(1, axis);
		}
		
		if (inputPlayer.GetButtonDown("Skill3")) {
			Item item = Singleton<ItemManager>.instance.GetItem(Singleton<PlayerManager>.instance.equipment.activeSkills[2]);
			if (item != null) {
				player.UseSkill(2, axis);
			}
		}
		
		if (inputPlayer.GetButton("Skill3")) {
			player.HoldSkill(2, axis);
		}
		
		if (inputPlayer.GetButtonUp("Skill3")) {
			player.ReleaseSkill(2, axis);
		}
	}
}

/*
 * Drives one character from a Rewired player chosen by controllerID. Each unpaused frame while the
 * character lives, it reads the move axis, clamped to -1..1, then movement, jump and glide, and
 * three skill slots. Each skill slot maps to a button and an active-skill index in the player's
 * equipment.
 */
using UnityEngine;

public class CompanionBattleController : MonoBehaviour {
	[Header ("Components")]
	public CharacterBehavior player;
	public CharacterMotor characterMotor;

	[Header ("Variables")]
	public Vector2 axis;
	public int joyNum = 0;
	public int controllerID = 0;
	private Rewired.Player inputPlayer;

	// Use this for initialization
	void Awake () {
		// Runs in Awake, so controllerID must be set in the inspector beforehand; later changes
		// are not picked up.
		inputPlayer = Rewired.ReInput.players.GetPlayer (controllerID);
	}

	void Start () {

	}

	void Update () {
		if (player.isDead) {
			return;
		}

		if (GameManager.isPause) {
			return;
		}

		// input|motion
		axis = inputPlayer.GetAxis2D ("Move Horizontal", "Move Vertical");
		axis.x = CustomUtility.Limit (axis.x, -1f, 1f);
		axis.y = CustomUtility.Limit (axis.y, -1f, 1f);
		float x = axis.x;
		float y = axis.y;

		if (!player.isDoNotMovement) {
			// Flying characters move whenever either axis is non-zero. Grounded characters move
			// only on horizontal input, though y is still passed along.
			if(player.motor.fly){
				if(x == 0f && y == 0f){

				}
				else{
					characterMotor.Move (new Vector2(x, y));
				}
			}
			else{
				if(x == 0f){

				}
				else{
					characterMotor.Move (new Vector2(x, y));
				}
			}
		}

		// input|jump
		if(!player.isDoNotJump){
			if (inputPlayer.GetButtonDown ("Jump")){
				player.Jump ();
			}

			// Glide stays on for as long as Jump is held, so a held jump keeps gliding after the
			// initial jump.
			if (inputPlayer.GetButton ("Jump")){
				player.motor.glide = true;
			}
			else{
				player.motor.glide = false;
			}
		}

		// skill
		if (inputPlayer.GetButtonDown ("Skill1")) {
			// Use fires only when the slot holds an item, but Hold and Release below are called
			// for the slot either way.
			Item item = Singleton<ItemManager>.instance.GetItem (Singleton<PlayerManager>.instance.equipment.activeSkills [0]);

			if (item != null) {
				player.UseSkill (0, axis);
			}
		}
		if (inputPlayer.GetButton("Skill1")) {
			player.HoldSkill (0, axis);
		}
		if (inputPlayer.GetButtonUp ("Skill1")) {
			player.ReleaseSkill (0, axis);
		}


		if (inputPlayer.GetButtonDown ("Skill2")) {
			Item item = Singleton<ItemManager>.instance.GetItem (Singleton<PlayerManager>.instance.equipment.activeSkills [1]);

			if (item != null) {
				player.UseSkill (1, axis);
			}
		}
		if (inputPlayer.GetButton("Skill2")) {
			player.HoldSkill (1, axis);
		}
		if (inputPlayer.GetButtonUp ("Skill2")) {
			player.ReleaseSkill (1, axis);
		}


		if (inputPlayer.GetButtonDown ("Skill3")) {
			Item item = Singleton<ItemManager>.instance.GetItem (Singleton<PlayerManager>.instance.equipment.activeSkills [2]);

			if (item != null) {
				player.UseSkill (2, axis);
			}
		}
		if (inputPlayer.GetButton("Skill3")) {
			player.HoldSkill (2, axis);
		}
		if (inputPlayer.GetButtonUp ("Skill3")) {
			player.ReleaseSkill (2, axis);
		}
	}
}

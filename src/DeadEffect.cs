/*
 * Pooled death animation that the effect factory sets up. Set picks one of two modes. Boss or
 * champion: sink downward at a fixed slow speed for 5 seconds, setting off an explosion every
 * 0.075 seconds. Otherwise: fling along the hit vector for 0.5 seconds, growing, fading and
 * changing speed. Update applies the chosen mode each frame and despawns when the timer finishes.
 * OnEnable and OnDisable hide the sprite, so Set must follow enabling.
 */
using UnityEngine;

public class DeadEffect : MonoBehaviour {
	[Header ("Components")]
	[SerializeField]
	private Timer timer;
	[SerializeField]
	private SpawnObject spawnObject;
	[SerializeField]
	private tk2dSprite sprite;
	[SerializeField]
	private Color color;
	[SerializeField]
	private EaserEase easeColor;
	[SerializeField]
	private bool changeAlpha;
	[SerializeField]
	private Vector3 vector;
	[SerializeField]
	private bool changeSpeed;
	[SerializeField]
	private EaserEase easeSpeed;
	[SerializeField]
	private float currentSpeed;
	[SerializeField]
	private EaserEase easeScale;
	[SerializeField]
	private float toScale;
	[SerializeField]
	private float currentToScale;
	[SerializeField]
	private bool changeScale;
	[SerializeField]
	private bool deadExplosion;
	[SerializeField]
	private Timer deadExplosionTimer;
	
	[SerializeField]
	private Direction direction;
	[SerializeField]
	private float fromAlpha = 1f;
	[SerializeField]
	private float speed = 1f;
	[SerializeField]
	private float fromSpeed = 1f;
	[SerializeField]
	private float toSpeed = 2f;
	[SerializeField]
	private float fromScale = 1f;
	[SerializeField]
	private float curentScale = 1f;
	[SerializeField]
	private CharacterBehavior characterBehavior;

	// Use this for initialization
	public void Set (CharacterBehavior deadCharacter, int spriteID, Vector3 position, Vector3 vector, Vector3 scale, Direction direction) {
		this.characterBehavior = deadCharacter;
		transform.position = position;
		sprite.spriteId = spriteID;
		this.direction = direction;

		// Only scale.x is used, for both axes. toScale is added on: scale 1 with toScale 0.5 grows
		// from 1 to 1.5.
		curentScale = scale.x;
		sprite.scale = new Vector2 (curentScale, curentScale);
		fromScale = curentScale;
		currentToScale = fromScale + toScale;
		if (direction == Direction.Left){
			// Negative x local scale mirrors the sprite for left-facing characters.
			transform.localScale = new Vector3 (-1f, 1f, 1f);
		}
		else{
			transform.localScale = Vector3.one;
		}

		var criteria = false;
		// A character tagged with the championboss effect name dies like a boss.
		if (deadCharacter.effectsNames.Count != 0) {
			if(deadCharacter.effectsNames.Contains("championboss")){
				criteria = true;
			}
		}

		if (deadCharacter.state.boss || criteria) {
			timer.time = 5f;

			this.vector = new Vector3(0, -1, 0);

			// The first explosion fires at once; Update repeats it whenever deadExplosionTimer
			// ends.
			BattleManager.battleEffectFactory.SetDeadExplosion(characterBehavior.dropPoint);
			deadExplosionTimer.time = 0.075f;

			currentSpeed = 0.1f;
			changeSpeed = false;

			changeAlpha = false;
			changeScale = false;
			deadExplosion = true;
		} else {
			timer.time = 0.5f;
			float radian;
			// A hit vector of (1,1) gives 45 degrees, randomized to 20..70. The magnitude is
			// dropped, since the direction is rebuilt as a unit vector, so speed comes only from
			// currentSpeed.
			float angle = Mathf.Atan2 (vector.y, vector.x) * Mathf.Rad2Deg;
			angle += Random.Range (-25f, 25f);
			radian = angle * Mathf.Deg2Rad;
			this.vector = new Vector3(Mathf.Cos(radian), Mathf.Sin (radian));

			currentSpeed = speed;
			changeSpeed = true;

			changeAlpha = true;
			changeScale = true;
			deadExplosion = false;
		}

		timer.StartTimer ();

		// Set makes the sprite visible; OnEnable had cleared its alpha to 0.
		color.a = fromAlpha;
		sprite.color = color;
	}

	void OnEnable () {
		timer.Finish ();
		color.a = 0f;
		sprite.color = color;
	}

	void OnDisable () {
		timer.Finish ();
		color.a = 0f;
		sprite.color = color;
	}
	
	// Update is called once per frame
	void Update () {
		timer.UpdateTimer ();

		if (deadExplosion) {
			deadExplosionTimer.UpdateTimer ();
			if (deadExplosionTimer.isFinished) {
				BattleManager.battleEffectFactory.SetDeadExplosion (characterBehavior.dropPoint);
				deadExplosionTimer.StartTimer ();
			}
		}
		if (changeScale) {
			// All eased values use the main timer's progress, so scale, fade and speed end
			// together.
			curentScale = Easer.Ease (easeScale, fromScale, currentToScale, timer.t);
			sprite.scale = new Vector2 (curentScale, curentScale);
		}

		if (changeAlpha) {
			color.a = Easer.Ease (easeColor, fromAlpha, 0f, timer.t);
		}
		if (changeSpeed) {
			currentSpeed = Easer.Ease (easeSpeed, fromSpeed, toSpeed, timer.t);
		}

		sprite.color = color;
		// Moves vector times currentSpeed units per second; in boss mode this is 0.1 units per
		// second downward.
		transform.position += vector * currentSpeed * Time.deltaTime;

		if (timer.isFinished) {
			spawnObject.Despawn ();
		}
	}
}

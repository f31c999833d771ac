/*
 * Controls a summoned umbrella with four levels, indexed 0–3, that loads one CharacterState per
 * level. While idle it follows the player's facing and gains a level each time levelupTimer
 * finishes. Once started it walks, and it starts attacking when it is between minX and maxX while
 * enemies exist. Hits and timers then drive level-specific behaviour: waiting at level 0, swing
 * magic at level 1, latching onto a target at level 2, and a falling charge at level 3. When the
 * main timer ends it sets isOut, walks off screen and despawns. OnDisable resets all state so the
 * object can be spawned again.
 */
using System;
using UnityEngine;


public class Umbrella : MonoBehaviour {
	
	public string stateName = "special_umbrella";
	public Timer timer;
	public ActiveSkillSpecial2 activeSkillSpecial2;
	public CharacterBehavior characterBehavior;
	public CharacterState state;
	/// <summary>
	/// One state per level, loaded from names such as "special_umbrella_level_1"; the array index
	/// equals level.
	/// </summary>
	public CharacterState[] states;
	public int level;
	public int maxLevel = 4;
	public SpawnObject spawnObject;
	public tk2dSprite sprite;
	public tk2dSpriteAnimator animator;
	public tk2dSprite characterSprite;
	/// <summary>
	/// Vertical bob of the sprite, toggled between 0 and spritePositionOffset.
	/// </summary>
	private float currentSpritePositionOffset;
	public float spritePositionOffset = 0.1f;
	public string spriteName = "umbrella_level_";
	public string swingSpriteName = "umbrella_swing_level_";
	public string weaponSpriteName = "umbrella_weapon/";
	public Projectile projectile;
	public Timer spriteTimer;
	public Timer levelupTimer;
	public float movementSpeed;
	public bool isWalking;
	public bool isWait;
	public bool isAttacking;
	public bool isFallDown;
	public bool isOut;
	public float minX = 0.5f;
	public float maxX = 9.5f;
	public tk2dSprite weapon;
	public CharacterBehavior player;
	public bool swingWeapon;
	public Timer swingTimer;
	public LayerMask layerMask;
	public CharacterBehavior target;
	public Timer waitTimer;
	public Direction startDirection;
	public bool walkingSwing;
	public Timer fallDownTimer;
	public Timer fallDownSpeedTimer;
	/// <summary>
	/// Chance that a delayed start jumps straight to level index 3.
	/// </summary>
	public float randomLevel4 = 0.05f;
	public string finishSound;
	public GameObject movePanel;
	/// <summary>
	/// Level passed from DelayStartSkill to DelayStart across the Invoke delay.
	/// </summary>
	private int _delaySetLevel;
	
	private void Awake() {
		weapon.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
	}
	
	// Use this for initialization
	void Start () {
		player = Singleton<BattleManager>.instance.player;
		state = Singleton<BattleManager>.instance.stateData.GetSkillData(stateName);
		states = new CharacterState[maxLevel];
		for(var i=0;i<states.Length;i++) {
			states[i] = Singleton<BattleManager>.instance.stateData.GetSkillData(stateName + "_level_" + (i+1));
		}
		level = 0;
		// The projectile starts with level 0 stats. OnDisable later resets it to the base state,
		// and each attacking frame applies states[level].
		projectile.state.Set(states[level]);
		
		isWalking = false;
  
		weapon.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
		
		projectile.OnCollideEnemy += HandleOnCollideEnemy;
		isWait = false;
		characterBehavior.motor.movementSpeedRate =1f;
	}

	private void HandleOnCollideEnemy(Projectile arg1, CharacterBehavior arg2)
	{
		// Hits during a fall are ignored, so a level 3 collision cannot restart the fall.
		if(isFallDown) {
			return;
		}
		if(isWalking && !swingWeapon) {
			StartSwingWeapon();
		}
		// Keeps the first living enemy hit as the target; later hits do not replace it.
		if(target == null && arg2 != null && !arg2.isDead) {
			target = arg2;
			weapon.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
		}
		//lv1 멈춤
		if(level == 0) {
			StartWait();
		}
		
		//lv4 대롱대롱
		if(level == 3) {
			weapon.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
			StartFallDown();
			animator.Play("falldown");
		}

	}



	void OnEnable () {
		weapon.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
		walkingSwing = false;
		isAttacking = false;
		isOut = false;
	}
	
	void OnDisable() {
		isWalking = false;
		isWait = false;
		isAttacking = false;
		isFallDown = false;
		isOut = false;
		weapon.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
		level = 0;
		SetSprite();
		projectile.state.Set(state);
		levelupTimer.StartTimer();
		FinishSwingWeapon();
		target = null;
		walkingSwing = false;
		characterBehavior.motor.movementSpeedRate =1f;
		
		// Cancels a pending DelayStart so a despawned umbrella does not start walking when it is
		// reused.
		if(IsInvoking("DelayStart")) {
			CancelInvoke("DelayStart");
		}
	}
	
	public void DelayStartSkill(int level) {
		
		// For example, a roll of 0.03 with randomLevel4 at 0.05 overrides the requested level with
		// 3.
		if(UnityEngine.Random.value <= randomLevel4) {
			
			_delaySetLevel = 3;
		}
		else {
			_delaySetLevel = level;
		}
		
		
		movePanel.SetActive(false);
		// Starts the skill 0.1 seconds later, then applies _delaySetLevel.
		Invoke("DelayStart",0.1f);
	}
	
	private void DelayStart() {
		StartSkill();
		SetLevel(_delaySetLevel);
	}
	
	//bool on 했을때.
	public void ReleaseSkill(CharacterBehavior arg1, Vector2 arg2) {
		StartSkill();
	}
	
	public void SetLevel(int level) {
		this.level = level;
		SetSprite();
	}
	
	private void StartSkill() {
		
		
		player = Singleton<BattleManager>.instance.player;
		// Only the first start records startDirection. Later calls while walking leave it
		// unchanged, because the level 2 placement relies on it.
		if(!isWalking) {
			isWalking = true;
			isWait = false;
			startDirection = player.motor.direction;
		}
	}
	
	private void SetSprite() {
		
		
		 
		if(swingWeapon) {
			// Animation names are one-based, for example "umbrella_level_1" at level 0. The weapon
			// sprite uses the raw level, for example "umbrella_weapon/0".
			animator.Play(swingSpriteName + (level+1));
			
		}
		else {
		 	animator.Play(spriteName + (level+1));
		}
		
		weapon.SetSprite(weaponSpriteName+level);
		 
		
		
	}
	
	private void LevelUp() {
		// With maxLevel 4, level 3 cannot rise further, so a level-up at the top level makes the
		// umbrella start walking instead.
		if(level + 1 >= maxLevel) {
			StartSkill();
			return;
		}
		level++;
		
		
		
		
		SetSprite();
	}
	
	void Update () {
		
		//우산이 날라간 상태
		if(isOut) {
			
			// A level 3 fall still in progress is closed out once the umbrella leaves.
			if(level == 3) {
				movePanel.SetActive(false);
				FinishFallDown();
			}
			 
			weapon.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
			weapon.transform.localEulerAngles = new Vector3(0,0,-45);
			// The position is sampled before moving, so the despawn check uses the previous
			// frame's x. With minX 0.5 it despawns at x ≤ −0.5.
			Vector3 originalPosition = transform.localPosition;
			Walking();
			WalkAnimation();
			//화면에서 벗어나면, 사라짐.
			if(originalPosition.x <= minX-1 || originalPosition.x >= maxX +1 ) {
				spawnObject.Despawn();
			}
			
			SetSprite();
			
			return;
		}
		
		if(level == 1 && level == 2) {
			walkingSwing = true;
		}
		
		
		//우산이 떨어지는 중
		if( isFallDown ) {
			// While falling, the umbrella moves and bounces between the bounds until the main
			// timer sets isOut.
			movePanel.SetActive(true);
			FallDown();
			timer.UpdateTimer();
			if(timer.isFinished) {
				isOut = true;
				Singleton<GameManager>.instance.PlaySound(finishSound,1f,1f);
				return;
			}
			
			Turn();
			return;
		}
		movePanel.SetActive(false);
		//걷고 있으면, 우산 들고 공격모션.
		if(isWalking) {
			if(isAttacking) {
				
				// The main timer limits how long attacking lasts; it is started by StartUmbrella.
				timer.UpdateTimer();
				if(timer.isFinished) {
					isOut = true;
					Singleton<GameManager>.instance.PlaySound(finishSound,1f,1f);
					return;
				}
				projectile.state.Set(states[level]);
				Walking();
				WalkAnimation();
				
				//1렙일때 무기 스윙어택
				if(level == 0) {
						weapon.gameObject.layer = LayerMask.NameToLayer("Projectile");
					
					SwingWeapon();
				}
				//2렙일때 무기 스윙
				else if(level == 1) {
					weapon.gameObject.layer = LayerMask.NameToLayer("Projectile");
					AutoSwingWeapon();
					SwingWeapon();
				}
				//3렙일때 따라다니면서 떄림.
				else if(level == 2) {
					Level3();
				}
				else if(level == 3 ) {
					weapon.gameObject.layer = LayerMask.NameToLayer("Projectile");	
					
					 
				}
				
			}
			//적 발견 전은 사이에 이동.
			else {
				Vector3 originalPosition = transform.localPosition;
				// Attacking begins only inside the bounds with at least one enemy alive; until
				// then it just walks.
				if(originalPosition.x >= minX && originalPosition.x <= maxX && BattleManager.enemysCount > 0) {
					isAttacking = true;
				}
				Walking();
				WalkAnimation();
			}
							
		}
		//걷기 끝나면 우산 들고 서있음.
		else 
		{
			weapon.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
			// Idle levelling: each time levelupTimer finishes the level rises, and the timer is
			// started again.
			levelupTimer.UpdateTimer();
			if(levelupTimer.isFinished) {
				LevelUp();
				levelupTimer.StartTimer();
			}
			
			if(player.motor.direction == Direction.Left) {
				characterBehavior.motor.TurnLeft(true);
			}
			else {
				characterBehavior.motor.TurnRight(true);
			}
			Vector3 originalRotation = weapon.transform.localEulerAngles;
			originalRotation.z = -45;
			weapon.transform.localEulerAngles = originalRotation;
			WaitSprite();
		}
		
		SetSprite();
	}
	
	private void Level3() 
	{
		if(target != null) {
			if(target.isDead) {
				target = null;
				return;
			}
			
			// Snaps to the target's GroundPoint, raised 0.3, and 0.5 behind it on the side
			// opposite startDirection.
			Transform point = tk2dUtility.GetAttachPoint(target.characterSprite.attachPoint,"GroundPoint");
			Vector3 pos = point.position;
			pos.y+=0.3f;
			characterBehavior.motor.direction = startDirection;
			if(startDirection == Direction.Left) {
				pos.x += 0.5f;
			}
			else {
				pos.x -= 0.5f;
			}
			transform.position = pos;
			AutoSwingWeapon();
			SwingWeapon();
		}
		else {
			// Without a target, the weapon is held at −45° and on the Projectile layer.
			weapon.gameObject.layer = LayerMask.NameToLayer("Projectile");
			Vector3 originalRotation = weapon.transform.localEulerAngles;
			originalRotation.z = -45;
			weapon.transform.localEulerAngles = originalRotation;
			swingWeapon = false;
		}
		
		
	}
	
	private void Level4() {
		
	}

	
	public void StartUmbrella() {
		timer.StartTimer();
		spriteTimer.StartTimer();
	}
	
	/* 자동 무기 휘두르기 */
	private void AutoSwingWeapon() {
		// At level 2 the weapon is moved to IgnoreAll when a swing starts, and back to Projectile
		// while the swing runs.
		if(!swingWeapon) {
			//3렙일때
			if(level == 2) {
				weapon.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
			}
			StartSwingWeapon();
		}
		//스윙어택 중이면
		else {
			//3렙일때 타격중 히트 키움.
			if(level == 2) {
				weapon.gameObject.layer = LayerMask.NameToLayer("Projectile");
			}
			
		}
	}
	
	private void StartSwingWeapon() {
		swingWeapon = true;
		swingTimer.StartTimer();
	}
	
	private void SwingWeapon() {
				
		if(!swingWeapon) {
			return;
		}
		// Rotates the weapon from 0° to −90° with an InOutBack ease on the swing timer. At the
		// end, level 1 casts UmbrellaMagic and the weapon returns to −45°.
		swingTimer.UpdateTimer();
		if(swingTimer.isFinished) {
			if(level == 1) {
				activeSkillSpecial2.UmbrellaMagic(this);
			}
			FinishSwingWeapon();
			return;
		}
		Vector3 originalRotation = weapon.transform.localEulerAngles;
		originalRotation.z = Easer.Ease(EaserEase.InOutBack,0,-90,swingTimer.t);
		weapon.transform.localEulerAngles = originalRotation;
	}
	
	private void FinishSwingWeapon() {
		// Also called from OnDisable and FinishFallDown, so any swing in progress is cancelled and
		// the weapon is reset to −45°.
		swingTimer.Finish();
		swingWeapon = false;
		Vector3 originalRotation = weapon.transform.localEulerAngles;
		originalRotation.z = -45;
		weapon.transform.localEulerAngles = originalRotation;
	}	
	
	//우산 날라감
	private void StartFallDown() {
		// Both fall timers are started together. fallDownTimer ends the fall inside FallDown.
		fallDownSpeedTimer.StartTimer();
		fallDownTimer.StartTimer();
		isFallDown = true;
		
		characterBehavior.motor.movementSpeedRate = 1f;
	}
	
	private void FinishFallDown() {
		isFallDown = false;
		characterBehavior.motor.movementSpeedRate = 1f;
		FinishSwingWeapon();
		SetSprite();
	}
	
	private void FallDown() {
		fallDownSpeedTimer.UpdateTimer();
		weapon.gameObject.layer = LayerMask.NameToLayer("Projectile");
		fallDownTimer.UpdateTimer();
		if(fallDownTimer.isFinished) {
			FinishFallDown();
			return;
		}
		characterBehavior.motor.MoveForward();
	}
	
	private void Turn() 
	{
		Vector3 originalPosition = transform.localPosition;
		// Turns only at or beyond a bound, so the umbrella walks back and forth between minX and
		// maxX.
		if(originalPosition.x <= minX) {
			characterBehavior.motor.TurnRight(true);
		}
		else if(originalPosition.x >= maxX) {
			characterBehavior.motor.TurnLeft(true);
		}
	}
	
	private void Walking() 
	{
		//기다리는중.
		if(UpdateWait()) {
			return;
		}
		
		characterBehavior.motor.MoveForward();
		// Once out, the umbrella keeps moving forward without turning, so it can leave the screen.
		if(isOut) {
			return;
		}
		Turn();
		
		
	}
	
	//기다림
	private bool UpdateWait() {
		// Returns true while waiting, which makes Walking skip its move. The wait clears itself
		// when waitTimer finishes.
		if(isWait) {
			waitTimer.UpdateTimer();
			if(waitTimer.isFinished) {
				isWait = false;
			}
		}
		
		return isWait;
	}
	
	private void StartWait() {
		waitTimer.StartTimer();
		isWait = true;
	}
	
	private void WaitSprite() {
		Vector3 originalPosition = Vector3.zero;
		originalPosition.y = currentSpritePositionOffset;
		sprite.transform.localPosition = originalPosition;
		return;
	}
	
	//걸어다님.
	private void WalkAnimation() {
		
		//휘두르는 중에 중간에 걸으면 true임.... 이땐 그냥 리턴
		if(swingWeapon && !walkingSwing) {
			
			Vector3 originalPosition = Vector3.zero;
			currentSpritePositionOffset = 0f;
			originalPosition.y = currentSpritePositionOffset;
			sprite.transform.localPosition = originalPosition;
			return;
		}
		
		spriteTimer.UpdateTimer();
		// Each spriteTimer period toggles the bob between 0 and spritePositionOffset, 0.1 by
		// default.
		if(spriteTimer.isFinished) {
			if(currentSpritePositionOffset == 0) {
				currentSpritePositionOffset = spritePositionOffset;
			}
			else {
				currentSpritePositionOffset = 0;
			}
			
			spriteTimer.StartTimer();
		}
		
		Vector3 originalPositionX = Vector3.zero;
		originalPositionX.y = currentSpritePositionOffset;
		sprite.transform.localPosition = originalPositionX;
	}
}

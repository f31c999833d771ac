/*
 * Controls a companion dog that follows a character. By default it barks periodically, which
 * applies barkingStates to the player at a growing level. UseWanko toggles biting: the dog latches
 * onto the closest enemy and applies biteStates to it every frame. The bite level grows over time
 * and adds chances to drop coins and item bags. Globes drop on a timer, during barking, and by
 * chance when the player takes damage. StartWanko sets the player and the follow target and must
 * run before any Update.
 */
using System;
using UnityEngine;

public class Wanko : MonoBehaviour {
	
	public CharacterBehavior characterBehavior;
	
	[SerializeField]
	private SpawnObject spawnObject;
	
	[SerializeField]
	private tk2dSprite sprite;
	
	public tk2dSpriteAnimator animator;
	
	/* 전처리 */
	private CharacterBehavior player;
	private CharacterBehavior followingTarget;
	
	/* 설정 */
	public Direction direction = Direction.Left;
	public float movementSpeed;
	
	public Vector3 offset;
	public Vector3 barkingOffset;
	public Vector3 bitingOffset;
	
	/// <summary>
	/// Incremented on each player hit and reset by StartWanko.
	/// </summary>
	public int rage;
	public int damageCounter;
	
	//물기, 짓기에 따른 아이템 드랍 퍼포스.
	public int barkingDropGlobeCount; 
	public Timer barkingDropGlobeTimer;
	public int dropGlobeCount;
	public Timer dropGlobeTimer;
	public bool autoDropGlobe;
	public bool barkingDropGlobe;
	public bool damageDropGlobe;
	
	/* 물기에 따른 레벨처리 */
	public int biteLevel;
	public int barkingLevel;
	public int maxBiteLevel = 3;
	public int maxBarkingLevel = 3;
	public Timer biteLevelUpTimer;
	public Timer barkingLevelUpTimer;
	public Timer barkingTimer;
	
	
	/*물기모션*/
	public bool isBiting;
	public CharacterBehavior biteTarget;
	public bool isBarking;
	//적이 없을 경우 짓고.
	
	/* 물기 */
	public CharacterState[] biteStates;
	public float globeFind = 0.001f;
	public int absoluteGlobeDropCount = 15; // 확정 드랍
	public float globeDropBonusHealthValue = 0.3F;
	public float globeDropBonus = 0.1f;
	public Timer biteWaitTimer;
	
	/* 짓기 */
	public CharacterState[] barkingStates;
	
	
	/* canvas에서 계산식 후 상태이상 넣음. */
	public float itemFind = 0.01f;
	public float goldFind = 0.01f;
	public Timer itemDropTimer;
	
	
	/* 늑대 스킬 */
	public string biteStateName = "special_wanko_bite";
	public string barkingStateName = "special_wanko_barking";
	
	
	
	void Start () {
		biteStates = new CharacterState[3];
		for(var i=0; i<biteStates.Length;i++) {
			biteStates[i] = Singleton<BattleManager>.instance.stateData.GetSkillData(biteStateName + "_level_" + (i+1));
		}
		
		barkingStates = new CharacterState[3];
		for(var i=0; i<barkingStates.Length;i++) {
			barkingStates[i] = Singleton<BattleManager>.instance.stateData.GetSkillData(barkingStateName + "_level_" + (i+1));
		}
		
		// player is set only in StartWanko, so this subscription relies on StartWanko having run
		// first.
		player.OnDamage += HandleOnDamage;
	}

	private void HandleOnDamage(BattleManager.AttackInfo obj)
	{
		damageCounter++;
		rage++;
		if(damageDropGlobe) {
			// Base chance is globeFind. It becomes certain after absoluteGlobeDropCount hits, and
			// gets a bonus at low health. For example, at health 0.2 with 4 hits the chance is
			// 0.001 + 0.1 = 0.101.
			float per = globeFind;
			if(damageCounter >= absoluteGlobeDropCount) {
				per = 1f;
			}
			if(player.state.healthValue <= globeDropBonusHealthValue) {
				per+= globeDropBonus;
			}
			if(UnityEngine.Random.value <= per) {
				Singleton<BattleManager>.instance.DropGlobe(transform.position);
				// The hit counter resets only when a globe actually drops.
				damageCounter = 0;
			}
		}
	}
	
	void Update () {		

		/* 자동드랍 옵션 */
		if(autoDropGlobe) {
			dropGlobeTimer.UpdateTimer();
			if(dropGlobeTimer.isFinished) {
				Singleton<BattleManager>.instance.DropGlobe(transform.position);
				// Once barking has levelled at least once, each timed drop adds
				// barkingDropGlobeCount extra globes.
				if(isBarking && barkingLevel >= 1) {
					for(var i=0;i<barkingDropGlobeCount; i++) {
						Singleton<BattleManager>.instance.DropGlobe(transform.position);
					}
				}
			 	dropGlobeTimer.StartTimer();
			}
		}
		
		// Priority order: biting, then barking, then idle following. Only the idle branch advances
		// the bark timer.
		if(isBiting) {
			Biting();		
			return;
		}
		if(isBarking) {
			Barking();
			Follow(followingTarget,barkingOffset, 1.5f);
			return;
		}
		
		Bark();
		animator.Play("idle");
		Follow(followingTarget, offset, 1f);
		
	}
	
	private void Follow(CharacterBehavior target, Vector3 offset, float speed) {
		Vector3 position = target.transform.position;
		Vector3 targetPosition;
		
		Vector3 localScale;
		
		// Flips the sprite to face the target.
		if(target.transform.position.x < transform.position.x) {
			direction = Direction.Left;
			sprite.FlipX = true;
		}
		else {
			direction = Direction.Right;
			sprite.FlipX = false;
		}
		
		// The offset is applied on the side the target is facing.
		if(target.motor.direction == Direction.Left) {
			position.x -= offset.x;
		}
		else {
			position.x += offset.x;
		}
		
		position.y += offset.y;
		position.z = -0.1f;
		// Moves at most movementSpeed × speed × deltaTime per frame along the normalized
		// direction, so the dog approaches rather than snapping.
		targetPosition = position - transform.position;
		targetPosition.Normalize();
		Vector3 originalPosition = transform.position;
		originalPosition.x += targetPosition.x * (movementSpeed * speed) * Time.deltaTime;
		originalPosition.y += targetPosition.y * (movementSpeed * speed) * Time.deltaTime;
		transform.position = originalPosition;
		
		// The resulting local z is pinned to −0.5.
		localScale = transform.localPosition;
		localScale.z = -0.5f;
		transform.localPosition = localScale;
	}
	
	
	/* 적 탐색 */
	private void SearchEnemy() 
	{
		// Keeps an existing target; only a new search resets the bite level and timers.
		if(biteTarget != null) {
			return;
		}
		
		
		biteTarget = BattleManager.SearchClosestEnemy();
		if(biteTarget == null || biteTarget.isDead) {
			FinishBiting();
			return;
		}
		
		
		biteLevel = 0;
		isBiting = true;
		isBarking = false;
		itemDropTimer.StartTimer();
		biteLevelUpTimer.StartTimer();
		
	}
	
	private void FinishBiting() {
		biteTarget = null;
		isBiting = false;
		//회복하는 시간.
		barkingLevel = 0;
		barkingTimer.StartTimer();
	}
	
	private void Biting() {
		
		// The bite ends when the target is missing, dead or inactive.
		if(biteTarget == null || biteTarget.isDead || !biteTarget.gameObject.activeSelf) {
			FinishBiting();
			return;
		}
		animator.Play("biting_level_"+(biteLevel+1));
		
		//아이템 드랍타이머
		itemDropTimer.UpdateTimer();
		if(itemDropTimer.isFinished) {
			itemDropTimer.StartTimer();
			//레벨 2이상
			if(biteLevel >= 1) {
				if(UnityEngine.Random.value <= goldFind) {
					Singleton<BattleManager>.instance.DropCoin(biteTarget.transform.position,3,3);
				}
			}
			//레벨 3이상
			if(biteLevel >= 2) {
				if(UnityEngine.Random.value <= itemFind) {
					Singleton<BattleManager>.instance.DropItemBag(biteTarget.transform.position);
				}
			}
		}
		
		biteLevelUpTimer.UpdateTimer();
		if(biteLevelUpTimer.isFinished) {
			biteLevelUpTimer.StartTimer();
			biteLevel++;
			// Clamped to maxBiteLevel − 1. biteStates holds three entries, so the index must stay
			// at or below 2.
			if(biteLevel >= maxBiteLevel) {
				biteLevel = maxBiteLevel-1;
			}
		}
		
		// Applied every frame while biting.
		BattleManager.AddStateEffect(biteTarget, biteStates[biteLevel], player, false);
		
		Follow(biteTarget, bitingOffset,2f);
	}

	//짓기.
	private void Barking() {
		if(!isBarking) {
			return;
		}
		
		if(barkingDropGlobe) {
			barkingDropGlobeTimer.UpdateTimer();
			if(barkingDropGlobeTimer.isFinished) {
				for(int i=0; i<barkingDropGlobeCount;i++) 
				{
					Singleton<BattleManager>.instance.DropGlobe(transform.position);
					barkingDropGlobeTimer.StartTimer();	
				}
				
			}
		}
		
		barkingLevelUpTimer.UpdateTimer();
		if(barkingLevelUpTimer.isFinished) {
			barkingLevelUpTimer.StartTimer();
			barkingLevel++;
			if(barkingLevel >= maxBarkingLevel) {
				barkingLevel = maxBarkingLevel-1;
			}
		}
		
		
		
		
		animator.Play("barking_level_"+(barkingLevel + 1));
		// Barking applies the buff to the player, with the player as its source.
		BattleManager.AddStateEffect(player,barkingStates[barkingLevel], player, false);
	}
	
	/* 짓기 모션 */
	private void Bark() 
	{
		barkingTimer.UpdateTimer();
		// Barking starts only when barkingTimer finishes; the level-up and globe timers are
		// started at the same moment.
		if(!barkingTimer.isFinished) {
			return;
		}
		
		isBarking = true;
		
		barkingTimer.StartTimer();
		barkingLevelUpTimer.StartTimer();
		
		//악세서리.
		if(barkingDropGlobe) {
			barkingDropGlobeTimer.StartTimer();
		}
	}
	
	private void Bite() {
		SearchEnemy();
		
	}
	
	
	
	
	public void UseWanko(CharacterBehavior obj, Vector2 axis) {
		//주인이 물면, 물기를 끔.
		if(isBiting) {
			FinishBiting();
			return;
		}
		Bite();
	}
	
	
	
	public void StartWanko() {
		
		player = Singleton<BattleManager>.instance.player;
		followingTarget = player;
		
		damageCounter = 0;
		rage = 0;
		
		biteLevel =0;
		
		isBiting = false;
		isBarking = false;
		
		biteTarget = null;
		// Starts the bark and auto-drop timers, so the first bark and the first drop each come
		// after a full period.
		barkingTimer.StartTimer();
		
		dropGlobeTimer.StartTimer();
	}
		
}

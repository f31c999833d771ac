/*
 * Puts a character into a timed shadow state. Activate moves its sprite and attack collider to
 * pass-through layers, blackens the sprite and sets gravity, then Update and FixedUpdate keep
 * reapplying those settings until the timer ends and Deactivate restores the normal layers and
 * colour. The ignoreAll, ignoreWall and alphaFade flags pick the variant and are cleared by Reset
 * on enable and disable.
 */
using UnityEngine;

public class BattleSpawnShadow : MonoBehaviour {

	[SerializeField]
	private Timer time;
	[SerializeField]
	private CharacterBehavior characterBehavior;
	[SerializeField]
	private BattleBehaviour battleBehaviour;
	[SerializeField]
	private Rigidbody2D characterRigidbody;
	[SerializeField]
	private tk2dSprite sprite;
	[SerializeField]
	private GameObject attackCollider;
	[SerializeField]
	private string ignore;
	[SerializeField]
	private string ignoreAllLayer {
		get { return "IgnoreAll"; }
	}
	[SerializeField]
	private string ignoreWallLayer {
		get { return "IgnoreWall"; }
	}
	[SerializeField]
	private string setLayer;
	[SerializeField]
	private string setAttackLayer;

	[SerializeField]
	private Color activateColor;

	[SerializeField]
	public bool isActive = false;
	public bool ignoreAll = false;
	public bool ignoreWall = false;

	public bool alphaFade = false;

	public void Activate()
	{
		// The shadow lasts 4 seconds, or 0.5 for minions.
		time.time = 4f;
		if(characterBehavior.state.minion)
			time.time = 0.5f;
		time.StartTimer();
		isActive = true;

		sprite.gameObject.layer = LayerMask.NameToLayer(ignore);
		attackCollider.gameObject.layer = LayerMask.NameToLayer(ignore);
		Color defaultColor = Color.black;
		if(alphaFade)
			defaultColor.a = 0f;
        characterBehavior.characterSprite.color = defaultColor;

		// Later assignments win, so ignoreAll overrides ignoreWall, which overrides the plain
		// ignore layer.
		if(ignoreWall)
		{
			sprite.gameObject.layer = LayerMask.NameToLayer(ignoreWallLayer);
			attackCollider.gameObject.layer = LayerMask.NameToLayer(ignoreWallLayer);
		}

		if(ignoreAll)
		{
			characterRigidbody.gravityScale = 0f;
			sprite.gameObject.layer = LayerMask.NameToLayer(ignoreAllLayer);
			attackCollider.gameObject.layer = LayerMask.NameToLayer(ignoreAllLayer);
		}
		else
		{
			characterRigidbody.gravityScale = 1f;
		}
	}

	void Deactivate()
	{
		isActive = false;
		sprite.gameObject.layer = LayerMask.NameToLayer(setLayer);
		attackCollider.gameObject.layer = LayerMask.NameToLayer(setAttackLayer);
		characterBehavior.characterSprite.color = Color.white;

		if(ignoreAll)
			characterRigidbody.gravityScale = 1f;

		// Outside picks EnemyBodyIgnoreWall, the ceiling flag picks EnemyBodyIgnoreCeiling,
		// otherwise EnemyBody; outside wins when both are set.
		if(characterBehavior.state.outside)
			characterBehavior.characterSprite.sprite.gameObject.layer = LayerMask.NameToLayer("EnemyBodyIgnoreWall");
		else if(characterBehavior.state.ingnoreCeiling)
			characterBehavior.characterSprite.sprite.gameObject.layer = LayerMask.NameToLayer("EnemyBodyIgnoreCeiling");
		else
			characterBehavior.characterSprite.sprite.gameObject.gameObject.layer = LayerMask.NameToLayer("EnemyBody");
	}

	void Reset()
	{
		this.ignoreAll = false;
		this.alphaFade = false;
		characterRigidbody.gravityScale = 1f;
		this.time.Finish();
		this.time.time = 4f;
		// Reset leaves the body on the IgnoreAll layer and black until a Deactivate sets the
		// state-based body layer.
		characterBehavior.characterSprite.sprite.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
		characterBehavior.characterSprite.color = Color.black;
	}

	void OnEnable()
	{
		Reset();
	}

	void OnDisable()
	{
		Reset();
	}

	public void Finish()
	{
		Deactivate();
	}

	void Start()
	{
		
	}
	
	void Update()
	{
		if(!isActive)
			return;

		time.UpdateTimer();
		if(time.isFinished)
		{
			Finish();
			return;
		}

		// Layers and gravity are reasserted every frame while active, so anything else changing
		// them meanwhile is overwritten.
		if(this.ignoreAll)
		{
			characterRigidbody.gravityScale = 0f;
			this.sprite.gameObject.layer = LayerMask.NameToLayer(ignoreAllLayer);
			this.attackCollider.gameObject.layer = LayerMask.NameToLayer(ignoreAllLayer);
		}
		else
		{
			characterRigidbody.gravityScale = 1f;
			this.sprite.gameObject.layer = LayerMask.NameToLayer(ignore);
			this.attackCollider.gameObject.layer = LayerMask.NameToLayer(ignore);
			if(ignoreWall)
			{
				sprite.gameObject.layer = LayerMask.NameToLayer(ignoreWallLayer);
				attackCollider.gameObject.layer = LayerMask.NameToLayer(ignoreWallLayer);
			}
		}

		characterBehavior.characterSprite.color = Color.black;
		
		// The colour is set to opaque black each frame first; with alphaFade, the alpha of
		// characterSprite.sprite then rises from 0 to 1 along an InSine ease of the timer's t.
		if(this.alphaFade)
		{
			float a = Easer.Ease(EaserEase.InSine, 0f, 1f, time.t);
			Color color = characterBehavior.characterSprite.sprite.color;
			color.a = a;
			characterBehavior.characterSprite.sprite.color = color;
		}
	}

	void FixedUpdate()
	{
		if(!isActive)
			return;

		// Repeated at physics rate so gravity stays zero for ignoreAll between frames.
		if(ignoreAll)
		{
			characterRigidbody.gravityScale = 0f;
			this.sprite.gameObject.layer = LayerMask.NameToLayer(ignoreAllLayer);
			this.attackCollider.gameObject.layer = LayerMask.NameToLayer(ignoreAllLayer);
		}
	}
}

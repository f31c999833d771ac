using System;
using UnityEngine;

/// <summary>
/// Side view platform motor of a battle character, driving the Rigidbody2D on the same object by
/// its velocity: walking (and flying) input, jumps and extra jumps, glide, knockback and other
/// forces, pulls, drops and charges. Gravity is the body's own (gravityScale); the battle field
/// bounds act as floor, ceiling and walls, with the character's position taken as its feet.
/// Facing left mirrors the character (local scale x negative).
/// </summary>
public class CharacterMotor : MonoBehaviour
{
	/// <summary>
	/// A glide of 1 caps the fall at this speed, a glide of 2 at half of it.
	/// </summary>
	const float glideFallSpeed = 2f;

	/// <summary>
	/// Moves longer than this in one step are warps or placements, which the floor, ceiling and
	/// walls do not catch.
	/// </summary>
	const float teleportDistance = 1f;

	/// <summary>
	/// Feet this far below the floor still land on it.
	/// </summary>
	const float floorTolerance = 0.05f;

	[SerializeField]
	private Direction _direction = Direction.Right;

	/// <summary>
	/// Set by the character from its stats each frame; the speed actually used is this times
	/// movementSpeedRate.
	/// </summary>
	public float movementSpeed;
	public float movementSpeedRate = 1f;
	public float jumpForce;
	public int extraJump;
	public float glidePower;

	public bool glide;
	public bool fixedDirection;
	public bool isControlled = true;
	public bool isCharge;

	/// <summary>
	/// Share of the knockback and other forces kept after each 1/60 s, e.g. 0.8 leaves 0.64 after
	/// two steps.
	/// </summary>
	public Vector2 forceFriction = new Vector2(0.9f, 0.9f);

	/// <summary>
	/// While not zero the body is held to this vertical speed (a drop or a launch).
	/// </summary>
	public Vector2 dropVelocity;

	public event Action OnJump;
	public event Action OnExtraJump;
	public event Action OnGround;
	public event Action<Direction> OnChangeDirection;
	public event Action OnFinishCharge;
	public event Action OnDropFinish;

	private Rigidbody2D body;
	private CharacterBehavior characterBehavior;
	private float defaultGravityScale = 1f;
	private bool _gravity = true;
	private bool _fly;
	private bool moved;
	private bool isDrop;
	private bool touchingWall;
	private float wallSide;
	private int extraJumpCounter;
	private Vector2 forceVelocity;
	private Vector3 lastPosition;
	private bool isPulling;
	private Vector3 pullFrom;
	private Vector3 pullTo;
	private Timer pullTimer = new Timer();

	public Direction direction
	{
		get
		{
			return _direction;
		}
		set
		{
			bool changed = _direction != value;
			_direction = value;
			ApplyDirection();

			if (changed && OnChangeDirection != null)
			{
				OnChangeDirection(_direction);
			}
		}
	}

	/// <summary>
	/// Off, the character neither falls nor rises by itself (warps, hovers); it stays where it is
	/// until gravity is back.
	/// </summary>
	public bool gravity
	{
		get
		{
			return _gravity;
		}
		set
		{
			if (_gravity == value)
			{
				return;
			}
			_gravity = value;
			ApplyGravity();
		}
	}

	/// <summary>
	/// A flying character has no gravity and moves up and down by its input.
	/// </summary>
	public bool fly
	{
		get
		{
			return _fly;
		}
		set
		{
			if (_fly == value)
			{
				return;
			}
			_fly = value;
			ApplyGravity();
		}
	}

	/// <summary>
	/// The velocity of this frame's move input, kept until a frame passes without one.
	/// </summary>
	public Vector2 moveVelocity { get; private set; }

	public bool isGrounded { get; private set; }

	public bool isMoving
	{
		get
		{
			return moveVelocity != Vector2.zero;
		}
	}

	/// <summary>
	/// In the air and not flying, whether from a jump, a knockback or a fall.
	/// </summary>
	public bool isJump
	{
		get
		{
			return !isGrounded && !fly;
		}
	}

	public bool isFly
	{
		get
		{
			return fly && !isGrounded;
		}
	}

	private float speed
	{
		get
		{
			return movementSpeed * movementSpeedRate;
		}
	}

	void Awake()
	{
		body = GetComponent<Rigidbody2D>();
		if (body == null)
		{
			body = gameObject.AddComponent<Rigidbody2D>();
		}
		characterBehavior = GetComponent<CharacterBehavior>();
		defaultGravityScale = body.gravityScale;
	}

	/// <summary>
	/// A character coming back (a new battle, a pooled spawn) starts with no movement, forces or
	/// skill-set limits left over.
	/// </summary>
	void OnEnable()
	{
		moveVelocity = Vector2.zero;
		moved = false;
		forceVelocity = Vector2.zero;
		dropVelocity = Vector2.zero;
		isDrop = false;
		isCharge = false;
		isPulling = false;
		isControlled = true;
		fixedDirection = false;
		isGrounded = false;
		touchingWall = false;
		extraJumpCounter = 0;
		_gravity = true;
		body.velocity = Vector2.zero;
		ApplyGravity();
		ApplyDirection();
		lastPosition = transform.position;
	}

	void FixedUpdate()
	{
		CheckBounds();
		UpdatePull();

		Vector2 velocity = body.velocity;
		velocity.x = moveVelocity.x + forceVelocity.x;

		if (fly)
		{
			velocity.y = moveVelocity.y + forceVelocity.y;
		}

		if (dropVelocity != Vector2.zero)
		{
			velocity.y = dropVelocity.y;
		}

		// Gravity off holds the height, even against a drop still set.
		if (!gravity && !fly)
		{
			velocity.y = 0f;
		}

		if (glide && glidePower > 0f && velocity.y < 0f)
		{
			velocity.y = Mathf.Max(velocity.y, -glideFallSpeed / glidePower);
		}

		if (isPulling)
		{
			velocity = Vector2.zero;
		}

		// No walking or pushing on into a wall already touched.
		if (velocity.x * wallSide > 0f)
		{
			velocity.x = 0f;
		}

		body.velocity = velocity;

		float steps = Time.deltaTime * 60f;
		forceVelocity.x *= Mathf.Pow(forceFriction.x, steps);
		forceVelocity.y *= Mathf.Pow(forceFriction.y, steps);
		if (Mathf.Abs(forceVelocity.x) < 0.01f)
		{
			forceVelocity.x = 0f;
		}
		if (Mathf.Abs(forceVelocity.y) < 0.01f)
		{
			forceVelocity.y = 0f;
		}
	}

	/// <summary>
	/// Puts back on the floor or at the wall a character that the physics step moved a little past
	/// it.
	/// </summary>
	void LateUpdate()
	{
		if (!moved)
		{
			moveVelocity = Vector2.zero;
		}
		moved = false;

		Vector3 position = transform.position;
		if (isGrounded)
		{
			position.y = Mathf.Max(position.y, BattleManager.fieldMin.y);
		}
		if (wallSide < 0f)
		{
			position.x = Mathf.Max(position.x, BattleManager.fieldMin.x);
		}
		else if (wallSide > 0f)
		{
			position.x = Mathf.Min(position.x, BattleManager.fieldMax.x);
		}
		if (position != transform.position)
		{
			transform.position = position;
		}
	}

	/// <summary>
	/// x walks left or right (turning that way unless the direction is fixed); y only counts while
	/// flying. The axis scales the speed, so (0.5, 0) walks at half speed.
	/// </summary>
	public void Move(Vector2 axis)
	{
		if (!isControlled)
		{
			return;
		}

		if (axis.x < 0f)
		{
			TurnLeft();
		}
		else if (axis.x > 0f)
		{
			TurnRight();
		}

		SetMoveVelocity(axis);
	}

	public void MoveForward()
	{
		if (!isControlled)
		{
			return;
		}

		SetMoveVelocity(new Vector2(forward, 0f));
	}

	/// <summary>
	/// Walks away from the facing without turning round.
	/// </summary>
	public void MoveBackward()
	{
		if (!isControlled)
		{
			return;
		}

		SetMoveVelocity(new Vector2(-forward, 0f));
	}

	private float forward
	{
		get
		{
			return direction == Direction.Left ? -1f : 1f;
		}
	}

	private void SetMoveVelocity(Vector2 axis)
	{
		Vector2 velocity = new Vector2(axis.x * speed, 0f);
		if (fly)
		{
			velocity.y = axis.y * speed;
		}
		moveVelocity = velocity;
		moved = true;
	}

	/// <summary>
	/// On the ground a jump; in the air one of the extra jumps while any are left.
	/// </summary>
	public void Jump()
	{
		if (isGrounded)
		{
			SetVerticalVelocity(jumpForce);
			if (OnJump != null)
			{
				OnJump();
			}
			return;
		}

		if (extraJumpCounter < extraJump)
		{
			++extraJumpCounter;
			SetVerticalVelocity(jumpForce);
			if (OnExtraJump != null)
			{
				OnExtraJump();
			}
		}
	}

	/// <summary>
	/// Bounce off a stomped character: the first stomp bounces at full jump force and each further
	/// one at 80% of the one before.
	/// </summary>
	public void BounceJump(int count)
	{
		SetVerticalVelocity(jumpForce * Mathf.Pow(0.8f, count - 1));
	}

	private void SetVerticalVelocity(float value)
	{
		Vector2 velocity = body.velocity;
		velocity.y = value;
		body.velocity = velocity;
		isGrounded = false;
	}

	public void TurnLeft(bool ignoreFixedDirection = false)
	{
		if (fixedDirection && !ignoreFixedDirection)
		{
			return;
		}
		direction = Direction.Left;
	}

	public void TurnRight(bool ignoreFixedDirection = false)
	{
		if (fixedDirection && !ignoreFixedDirection)
		{
			return;
		}
		direction = Direction.Right;
	}

	public void TurnBack()
	{
		if (direction == Direction.Left)
		{
			TurnRight();
		}
		else
		{
			TurnLeft();
		}
	}

	public void TurnRandom()
	{
		if (UnityEngine.Random.value < 0.5f)
		{
			TurnLeft();
		}
		else
		{
			TurnRight();
		}
	}

	/// <summary>
	/// Pushes the character: x joins the decaying forces, y throws it up (or, flying, joins the
	/// forces too). Each part is held to the battle's maximum knockback where that is set.
	/// </summary>
	public void Knockback(Vector2 power, bool set)
	{
		Vector3 max = BattleManager.maxKnockbackPower;
		if (max.x > 0f)
		{
			power.x = Mathf.Clamp(power.x, -max.x, max.x);
		}
		if (max.y > 0f)
		{
			power.y = Mathf.Clamp(power.y, -max.y, max.y);
		}

		AddForce(power, set);

		if (max.x > 0f)
		{
			forceVelocity.x = Mathf.Clamp(forceVelocity.x, -max.x, max.x);
		}
	}

	public void ForceMove(Vector2 velocity, bool set)
	{
		AddForce(velocity, set);
	}

	private void AddForce(Vector2 force, bool set)
	{
		forceVelocity.x = set ? force.x : forceVelocity.x + force.x;

		if (fly)
		{
			forceVelocity.y = set ? force.y : forceVelocity.y + force.y;
			return;
		}

		if (force.y != 0f || set)
		{
			Vector2 velocity = body.velocity;
			velocity.y = set ? force.y : velocity.y + force.y;
			body.velocity = velocity;
			if (velocity.y > 0f)
			{
				isGrounded = false;
			}
		}
	}

	/// <summary>
	/// Draws the character toward the attack point by up to pullPower units, less the resisted
	/// share, eased over the battle's pull time; a resist of 1 or more holds it in place.
	/// </summary>
	public void PullForce(Vector3 attackPoint, float pullPower, float resist)
	{
		float power = pullPower * (1f - resist);
		if (power <= 0f)
		{
			return;
		}

		pullFrom = transform.position;
		Vector3 toward = attackPoint - pullFrom;
		toward.z = 0f;
		float distance = Mathf.Min(toward.magnitude, power);
		toward.Normalize();
		pullTo = pullFrom + toward * distance;

		if (BattleManager.pullTime <= 0f)
		{
			transform.position = pullTo;
			return;
		}

		pullTimer.time = BattleManager.pullTime;
		pullTimer.StartTimer();
		isPulling = true;
	}

	private void UpdatePull()
	{
		if (!isPulling)
		{
			return;
		}

		pullTimer.UpdateTimer();
		EaserEase ease = BattleManager.pullEaseType;
		Vector3 position = transform.position;
		position.x = Easer.Ease(ease, pullFrom.x, pullTo.x, pullTimer.t);
		position.y = Easer.Ease(ease, pullFrom.y, pullTo.y, pullTimer.t);
		transform.position = position;

		if (pullTimer.isFinished)
		{
			isPulling = false;
		}
	}

	/// <summary>
	/// Starts a drop (or, upward, a launch) at this vertical speed; the drop ends on landing, which
	/// raises OnDropFinish.
	/// </summary>
	public void Drop(float velocity, bool set)
	{
		isDrop = true;
		SetDropVelocity(velocity, set);
	}

	public void SetDropVelocity(float velocity, bool set)
	{
		if (set)
		{
			dropVelocity = new Vector2(0f, velocity);
		}
		else
		{
			dropVelocity += new Vector2(0f, velocity);
		}
	}

	public void DropCancel()
	{
		isDrop = false;
		dropVelocity = Vector2.zero;
	}

	/// <summary>
	/// Leaves the ground at once, so a launch from the ground is not taken for a landing.
	/// </summary>
	public void Rising()
	{
		isGrounded = false;
	}

	private void ApplyDirection()
	{
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Abs(scale.x);
		if (_direction == Direction.Left)
		{
			scale.x = -scale.x;
		}
		transform.localScale = scale;
	}

	private void ApplyGravity()
	{
		if (_gravity && !_fly)
		{
			body.gravityScale = defaultGravityScale;
			return;
		}

		body.gravityScale = 0f;
		Vector2 velocity = body.velocity;
		velocity.y = 0f;
		body.velocity = velocity;
	}

	/// <summary>
	/// The floor catches a character coming down onto it from above (one spawned below it rises
	/// through), the ceiling stops one rising from below, and the walls hold one already inside the
	/// field, unless its state lets it pass walls or ceiling.
	/// </summary>
	private void CheckBounds()
	{
		Vector3 position = transform.position;
		Vector2 velocity = body.velocity;
		Vector3 min = BattleManager.fieldMin;
		Vector3 max = BattleManager.fieldMax;
		bool wasGrounded = isGrounded;
		bool teleported = (position - lastPosition).sqrMagnitude > teleportDistance * teleportDistance;

		bool outside = characterBehavior != null && characterBehavior.state.outside;
		bool ignoreCeiling = outside || (characterBehavior != null && characterBehavior.state.ingnoreCeiling);

		// Below the floor it is put back on it even when thrown up on that frame (a knock-back as it
		// lands), keeping the throw.
		if (!teleported && (velocity.y <= 0f || position.y < min.y) && position.y <= min.y && lastPosition.y >= min.y - floorTolerance)
		{
			position.y = min.y;
			velocity.y = Mathf.Max(velocity.y, 0f);
			isGrounded = !fly && velocity.y == 0f;
		}
		else
		{
			isGrounded = false;
		}

		if (!teleported && !ignoreCeiling && velocity.y > 0f && position.y > max.y && lastPosition.y <= max.y)
		{
			position.y = max.y;
			velocity.y = 0f;
		}

		bool atWall = false;
		wallSide = 0f;
		if (!teleported && !outside)
		{
			if (position.x <= min.x && lastPosition.x >= min.x)
			{
				position.x = min.x;
				wallSide = -1f;
			}
			else if (position.x >= max.x && lastPosition.x <= max.x)
			{
				position.x = max.x;
				wallSide = 1f;
			}
			atWall = wallSide != 0f && velocity.x * wallSide > 0f;
		}
		if (atWall)
		{
			velocity.x = 0f;
			forceVelocity.x = 0f;
		}

		transform.position = position;
		body.velocity = velocity;
		lastPosition = position;

		if (isGrounded && !wasGrounded)
		{
			Land();
		}

		if (isGrounded && isDrop && dropVelocity.y <= 0f)
		{
			DropCancel();
			if (OnDropFinish != null)
			{
				OnDropFinish();
			}
		}

		if (atWall && !touchingWall)
		{
			HitWall();
		}
		touchingWall = atWall;
	}

	private void Land()
	{
		extraJumpCounter = 0;
		if (OnGround != null)
		{
			OnGround();
		}
	}

	/// <summary>
	/// A charge ends against a wall.
	/// </summary>
	private void HitWall()
	{
		if (isCharge)
		{
			isCharge = false;
			if (OnFinishCharge != null)
			{
				OnFinishCharge();
			}
		}

		if (characterBehavior != null)
		{
			characterBehavior.HitWall();
		}
	}
}

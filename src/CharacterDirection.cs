/*
 * Keeps a character's child transforms, shooter and shooter sprite facing the motor's direction.
 * The direction is applied on enable, on every OnChangeDirection event from the motor, and again
 * every FixedUpdate, so a missed event is corrected within one physics step. Each DirectsionState
 * always sets rotation, sets scale only when its flag is on, and touches the shooter or sprite
 * only if they are assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CharacterDirection : MonoBehaviour
{
	public CharacterBehavior characterBehavior;
	public List<DirectsionState> directionState;

	private void Start()
	{
		this.characterBehavior.motor.OnChangeDirection += HandleOnChangeDirection;
	}
	private void FixedUpdate()
	{
		this.SetDirection(this.characterBehavior.motor.direction);
	}
	private void OnEnable()
	{
		this.SetDirection(this.characterBehavior.motor.direction); 
	}

	private void HandleOnChangeDirection(Direction direction)
	{
		this.SetDirection(direction);
	}
	/// <summary>
	/// Applies one direction to every configured state in list order; any value other than Left is
	/// handled as right.
	/// </summary>
	public void SetDirection(Direction direction)
	{
		directionState.ForEach(d =>
		{
			d.SetDirection(direction);
		});
	}

	[Serializable]
	public class DirectsionState
	{
		public string name;
		public Transform transform;
		public List<Transform> others;
		public bool scaleDirectsion;

		/// <summary>
		/// Defaults: left rotates 180 degrees around Z with scale -1 on X and Y, so it ends
		/// unmirrored and upright; right keeps zero rotation and mirrors X with scale -1.
		/// </summary>
		public Vector3 leftAngle = new Vector3(0.0f, 0.0f, 180.0f);
		public Vector3 rightAngle = Vector3.zero;

		/// <summary>
		/// These scales apply only when scaleDirectsion is set; otherwise only the rotation
		/// changes.
		/// </summary>
		public Vector3 leftScale = new Vector3(-1, -1, 1);
		public Vector3 rightScale = new Vector3(-1, 1, 1);

		public ProjectileShooter shooter;
		/// <summary>
		/// Separate flags per side let each shooter pick its own inversion for left and right.
		/// </summary>
		public bool leftShooterInverse;
		public bool rightShooterInverse;

		public ProjectileShooterSetSprite shooterSprite;
		public Vector3 leftSpriteScale = new Vector3(1, 1, 1);
		/// <summary>
		/// With the defaults the sprite keeps scale (1,1,1) facing left and mirrors X with (-1,1,1)
		/// facing right.
		/// </summary>
		public Vector3 rightSpriteScale = new Vector3(-1, 1, 1);

		public void SetDirection(Direction direction)
		{
			if (direction == Direction.Left)
			{
				transform.localEulerAngles = this.leftAngle;
				// The others list receives exactly the same angle and scale as the main transform.
				others.ForEach(o => o.localEulerAngles = this.leftAngle);
			}
			 else
			{
				transform.localEulerAngles = this.rightAngle;
				others.ForEach(o => o.localEulerAngles = this.rightAngle);
			}

			if (this.scaleDirectsion)
			{
				if (direction == Direction.Left)
				{
					transform.localScale = this.leftScale;
					others.ForEach(o => o.localScale = this.leftScale);
				}
				else
				{
					transform.localScale = this.rightScale;
					others.ForEach(o => o.localScale = this.rightScale);
				}
			}
			if (this.shooter != null)
			{
				if (direction == Direction.Left)
				{
					this.shooter.inverse = this.leftShooterInverse;
				}
				else
				{
					this.shooter.inverse = this.rightShooterInverse;
				}
			}

			if (this.shooterSprite != null)
			{
				if (direction == Direction.Left)
				{
					this.shooterSprite.scale = this.leftSpriteScale;
				}
				else
				{
					this.shooterSprite.scale = this.rightSpriteScale;
				}
			}
		}
	}
}

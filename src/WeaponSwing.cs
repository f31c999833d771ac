using UnityEngine;

/// <summary>
/// Swings a weapon about its z axis from fromAngle to toAngle over the timer. A held swing stays at
/// the end until Release brings the weapon back; rolling spins it on and on. offset turns the whole
/// swing (the shining sword's tilt).
/// </summary>
public class WeaponSwing : MonoBehaviour
{
	public Transform weapon;
	public Timer timer;
	public EaserEase easeType;
	public float fromAngle;
	public float toAngle = -90f;

	/// <summary>
	/// Degrees a second while rolling.
	/// </summary>
	public float rollingSpeed = 720f;

	public bool isEnabled = true;
	public bool isRolling;
	public float offset;

	public bool isHold { get; private set; }

	private bool isSwinging;
	private bool hold;
	private bool isReturning;
	private bool wasRolling;
	private float angle;
	private float appliedAngle;

	void Awake()
	{
		if (weapon == null)
		{
			weapon = transform;
		}
	}

	void OnEnable()
	{
		isSwinging = false;
		isReturning = false;
		isHold = false;
		angle = fromAngle;
		SetAngle();
	}

	/// <summary>
	/// Starts a swing; with hold the weapon stays swung out until Release.
	/// </summary>
	public void Swing(bool hold)
	{
		if (!isEnabled)
		{
			return;
		}

		this.hold = hold;
		isHold = false;
		isReturning = false;
		isSwinging = true;
		timer.StartTimer();
	}

	/// <summary>
	/// Brings a held (or still swinging) weapon back to its rest angle.
	/// </summary>
	public void Release()
	{
		if (!isHold && !isSwinging)
		{
			return;
		}

		isHold = false;
		isSwinging = false;
		isReturning = true;
		timer.StartTimer();
	}

	void Update()
	{
		if (isRolling)
		{
			wasRolling = true;
			angle += rollingSpeed * Time.deltaTime;
			angle %= 360f;
			SetAngle();
			return;
		}

		// Rolling stopped puts the weapon back at rest.
		if (wasRolling)
		{
			wasRolling = false;
			angle = fromAngle;
		}

		if (isSwinging)
		{
			timer.UpdateTimer();
			angle = Easer.Ease(easeType, fromAngle, toAngle, timer.t);
			if (timer.isFinished)
			{
				isSwinging = false;
				// An unheld swing goes straight back; a held one waits for Release.
				if (hold)
				{
					isHold = true;
				}
				else
				{
					isReturning = true;
					timer.StartTimer();
				}
			}
		}
		else if (isReturning)
		{
			timer.UpdateTimer();
			angle = Easer.Ease(easeType, toAngle, fromAngle, timer.t);
			if (timer.isFinished)
			{
				isReturning = false;
			}
		}

		// At rest the weapon is only turned when the angle or the offset changed, so others may
		// set its rotation meanwhile.
		if (angle + offset != appliedAngle)
		{
			SetAngle();
		}
	}

	private void SetAngle()
	{
		appliedAngle = angle + offset;
		Vector3 euler = weapon.localEulerAngles;
		euler.z = angle + offset;
		weapon.localEulerAngles = euler;
	}
}

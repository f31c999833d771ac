/*
 * Turns movement input into four-direction arrow events and relays face, bumper, start and back
 * buttons as events. Each frame Update reads either a Rewired player axis or an on-screen
 * joystick, picks the dominant axis and calls a direction method. That method records the held
 * direction in arrowPress, so OnUp-style events fire only when a direction becomes held, while the
 * *Press events fire every frame it stays dominant. Taking a direction releases its opposite, and
 * zero input releases everything held.
 */
using UnityEngine;
using System;
using Rewired;
public class ControllerManager : Singleton<ControllerManager> {

	/// <summary>
	/// Held flags for the four directions, one bool per Direction value used as an index (Up 0,
	/// Down 1, Left 2, Right 3). It is serialized, so Awake clears any stored values.
	/// </summary>
	[Serializable]
	public class ArrowPress
	{
		[SerializeField] private bool[] value;
		public ArrowPress()
		{
			value = new bool[4];
		}

		public bool up
		{
			get
			{
				return value[(int)Direction.Up];
			}
			set
			{
				this.value[(int)Direction.Up] = value;
			}
		}

		public bool down
		{
			get
			{
				return value[(int)Direction.Down];
			}
			set
			{
				this.value[(int)Direction.Down] = value;
			}
		}

		public bool left
		{
			get
			{
				return value[(int)Direction.Left];
			}
			set
			{
				this.value[(int)Direction.Left] = value;
			}
		}

		public bool right
		{
			get
			{
				return value[(int)Direction.Right];
			}
			set
			{
				this.value[(int)Direction.Right] = value;
			}
		}

		/// <summary>
		/// True if at least one of the four flags is set.
		/// </summary>
		public bool anyArrowPree
		{
			get
			{
				for (int i = 0; i < this.value.Length;i ++)
				{
					if(this.value[i])
					{
						return true;
					}
				}

				return false;
			}
		}

		public void ReleasePress()
		{
			for (int i = 0; i < this.value.Length;i ++)
			{
				this.value[i] = false;
			}
		}
	}

	public enum Direction
	{
		Up,
		Down,
		Left,
		Right
	}

	public ArrowPress arrowPress;

	public bool useTouchJoystick = false;

	public EasyJoystick easyJoystick;

	public EasyButton[] easyButtons;

	/// <summary>
	/// Controller index for the Xbox reads in GetAxis; Update's Rewired read always uses player 0.
	/// </summary>
	public int joyNum = 0;


	public event System.Action OnUp;
	public event System.Action OnDown;
	public event System.Action OnLeft;
	public event System.Action OnRight;

	public event System.Action OnUpPress;
	public event System.Action OnDownPress;
	public event System.Action OnLeftPress;
	public event System.Action OnRightPress;

	public event System.Action OnUpRelease;
	public event System.Action OnDownRelease;
	public event System.Action OnLeftRelease;
	public event System.Action OnRightRelease;


	public event System.Action OnButtonA;
	public event System.Action OnButtonB;
	public event System.Action OnButtonX;
	public event System.Action OnButtonY;

	public event System.Action OnButtonAPress;
	public event System.Action OnButtonBPress;
	public event System.Action OnButtonXPress;
	public event System.Action OnButtonYPress;

	public event System.Action OnButtonARelease;
	public event System.Action OnButtonBRelease;
	public event System.Action OnButtonXRelease;
	public event System.Action OnButtonYRelease;

	public event System.Action OnButtonLeftBumper;
	public event System.Action OnButtonRightBumper;

	public event System.Action OnButtonLeftBumperPress;
	public event System.Action OnButtonRightBumperPress;

	public event System.Action OnButtonLeftBumperRelease;
	public event System.Action OnButtonRightBumperRelease;

	public event System.Action OnButtonStart;
	public event System.Action OnButtonBack;

	public event System.Action OnButtonStartPress;
	public event System.Action OnButtonBackPress;

	public event System.Action OnButtonStartRelease;
	public event System.Action OnButtonBackRelease;


	public bool isEnableVirtualPad = true;

	public bool isEnable = true;

	/// <summary>
	/// Shows or hides the on-screen joystick and every button together; easyJoystick and
	/// easyButtons must be assigned.
	/// </summary>
	public void SetVirtualPad(bool value)
	{
		isEnableVirtualPad = value;
		easyJoystick.gameObject.SetActive(isEnableVirtualPad);

		foreach(EasyButton eb in easyButtons)
		{
			eb.gameObject.SetActive(isEnableVirtualPad);
		}
	}

	/// <summary>
	/// Builds a world vector from the summed left stick and D-pad: x scales this object's right
	/// direction and y scales world up. Each sum goes through CustomUtility.Limit with bounds -1
	/// and 1 because both inputs together can reach 2.
	/// </summary>
	public Vector3 GetAxis()
	{
		Vector3 normalDir = Vector3.up;
		normalDir.z = 0;

		normalDir = normalDir.normalized;

		Vector3 cameraRightShadow = transform.TransformDirection(Vector3.right);
		
		
		
		Vector2 arrowPress = InputManager.XboxJoystick.GetLeftStickAxisRaw(joyNum)+	InputManager.XboxJoystick.GetDirectionalPadAxisRaw(joyNum);
		arrowPress.x = CustomUtility.Limit (arrowPress.x,-1,1);
		arrowPress.y = CustomUtility.Limit (arrowPress.y,-1,1);
		float x = arrowPress.x;
		float y = arrowPress.y;
		
		Vector3 direction = x*cameraRightShadow+y*normalDir;
		direction*=1;
		
		return direction;
	}

	// Use this for initialization
	void Awake ()
	{
		arrowPress.ReleasePress();
	}

	void Start ()
	{
	}

	/// <summary>
	/// Raises each event whose flag is true, skipping null ones, in down, press, release order.
	/// </summary>
	private void ControllerEvent(bool down,bool press,bool release,System.Action downEvent,System.Action pressEvent,System.Action releaseEvent)
	{
		if(down && downEvent != null)downEvent();
		if(press && pressEvent != null)pressEvent();
		if(release && releaseEvent != null)releaseEvent();
	}

	void Update ()
	{
		// While disabled nothing is released, so flags held at that moment stay set.
		if(!isEnable) return;

		Vector3 axis = GetAxis();


		Vector3 joystickAxis = easyJoystick.JoystickAxis;
		Vector3 inputAxis = Vector3.zero;
		float magnitude = 0;
		Rewired.Player playerRewired = ReInput.players.GetPlayer(0);
		// magnitude measures the source not being read. For example, with useTouchJoystick false,
		// any on-screen joystick value flips the flag, so the switch applies from the next frame
		// while this frame still uses Rewired.
		if(!useTouchJoystick)
		{
			inputAxis = new Vector3(playerRewired.GetAxis("Move Horizontal"),playerRewired.GetAxis("Move Vertical"),0);
			
			magnitude = easyJoystick.JoystickValue.sqrMagnitude;
		}
		else
		{
			inputAxis = joystickAxis;
			magnitude = axis.sqrMagnitude;
		}
		if(magnitude > 0)
		{
			useTouchJoystick = !useTouchJoystick;
		}
		// No input releases every held direction, raising their release events, and ends the
		// frame.
		if(inputAxis.magnitude==0)
		{
			ArrowReleasePress();
			return;
		}
		float absX = Mathf.Abs(inputAxis.x);
		float absY = Mathf.Abs(inputAxis.y);

		// Only a zero component releases its pair. A held up therefore survives input such as
		// (0.9, 0.2), where right also becomes held.
		if(inputAxis.x == 0)
		{
			if(arrowPress.left)
				LeftRelease();
			if(arrowPress.right)
				RightRelease();
		}
		if(inputAxis.y == 0)
		{
			if(arrowPress.up)
				UpRelease();
			if(arrowPress.down)
				DownRelease();
		}

		// Ties go to the vertical branch. For example, (0.3, -0.8) gives absY greater, so Down and
		// DownPress run.
		if(absX > absY) //Horizontal
		{
			if(inputAxis.x < 0)//Left
			{
				Left();
				LeftPress();
				return;
			}
			else if(inputAxis.x > 0)//Right
			{
				Right();
				RightPress();
			}
		}
		else //Vertical
		{
			if(inputAxis.y < 0) //Down
			{
				Down();
				DownPress();
				return;
			}
			else if(inputAxis.y > 0) //Up
			{
				Up();
				UpPress();
			}
		}



	}

	void ArrowReleasePress()
	{
		if(arrowPress.left)
			LeftRelease();
		if(arrowPress.right)
			RightRelease();
		if(arrowPress.up)
			UpRelease();
		if(arrowPress.down)
			DownRelease();
	}

	/// <summary>
	/// Raised every frame the direction wins, unlike OnUp, which fires once per hold.
	/// </summary>
	void UpPress()
	{
		if(OnUpPress != null)
			OnUpPress();
	}
	void DownPress()
	{
		if(OnDownPress != null)
			OnDownPress();
	}
	void LeftPress()
	{
		if(OnLeftPress != null)
			OnLeftPress();
	}
	void RightPress()
	{
		if(OnRightPress != null)
			OnRightPress();
	}

	/// <summary>
	/// Clears the flag before raising the event so handlers read the updated state; the other
	/// release methods use the same order.
	/// </summary>
	void UpRelease()
	{
		arrowPress.up = false;
		if(OnUpRelease != null)
			OnUpRelease();
	}
	void DownRelease()
	{
		arrowPress.down = false;
		if(OnDownRelease != null)
			OnDownRelease();
	}
	void LeftRelease()
	{
		arrowPress.left = false;
		if(OnLeftRelease != null)
			OnLeftRelease();
	}
	void RightRelease()
	{
		arrowPress.right = false;
		if(OnRightRelease != null)
			OnRightRelease();
	}


	bool AnyArrowPree()
	{
		return arrowPress.anyArrowPree;
	}

	/// <summary>
	/// A repeat call while up is held returns early, so OnUp fires once per hold. Taking up
	/// releases down, so these methods never leave both held.
	/// </summary>
	void Up()
	{
		if(!arrowPress.up)
		{
			arrowPress.up = true;
			if(arrowPress.down)
				DownRelease();
		}
		else
		{
			return;
		}
		
		if(OnUp != null)
			OnUp();
	}

	void Down ()
	{
		if(!arrowPress.down)
		{
			arrowPress.down = true;
			if(arrowPress.up)
				UpRelease();
		}
		else
		{
			return;
		}
		
		if(OnDown != null)
			OnDown();
	}
	
	void Left ()
	{
		if(!arrowPress.left)
		{
			arrowPress.left = true;
			if(arrowPress.right)
				RightRelease();
		}
		else
		{
			return;
		}
		
		if(OnLeft != null)
			OnLeft();
	}
	
	void Right ()
	{
		if(!arrowPress.right)
		{
			arrowPress.right = true;
			if(arrowPress.left)
				LeftRelease();
		}
		else
		{
			return;
		}
		
		if(OnRight != null)
			OnRight();
	}

	/// <summary>
	/// These button relays invoke their event without a null check, so it must have a subscriber
	/// before the call.
	/// </summary>
	public void ButtonA()
	{
		OnButtonA ();
	}
	public void ButtonAPress()
	{
		OnButtonAPress();
	}
	public void ButtonARelease()
	{
		OnButtonARelease();
	}

	public void ButtonB()
	{
		OnButtonB ();
	}
	public void ButtonBPress()
	{
		OnButtonBPress();
	}
	public void ButtonBRelease()
	{
		OnButtonBRelease();
	}

	public void ButtonX()
	{
		OnButtonX ();
	}
	public void ButtonXPress()
	{
		OnButtonXPress();
	}
	public void ButtonXRelease()
	{
		OnButtonXRelease();
	}
	
	public void ButtonY()
	{
		OnButtonY ();
	}
	public void ButtonYPress()
	{
		OnButtonYPress();
	}
	public void ButtonYRelease()
	{
		OnButtonYRelease();
	}

	public void ButtonLeftBumper()
	{
		OnButtonLeftBumper ();
	}
	public void ButtonLeftBumperPress()
	{
		OnButtonLeftBumperPress();
	}
	public void ButtonLeftBumperRelease()
	{
		OnButtonLeftBumperRelease();
	}
	
	public void ButtonRightBumper()
	{
		OnButtonRightBumper ();
	}
	public void ButtonRightBumperPress()
	{
		OnButtonRightBumperPress();
	}
	public void ButtonRightBumperRelease()
	{
		OnButtonRightBumperRelease();
	}

	public void ButtonStart()
	{
		OnButtonStart ();
	}
	public void ButtonStartPress()
	{
		OnButtonStartPress();
	}
	public void ButtonStartRelease()
	{
		OnButtonStartRelease();
	}

	public void ButtonBack()
	{
		OnButtonBack ();
	}
	public void ButtonBackPress()
	{
		OnButtonBackPress();
	}
	public void ButtonBackRelease()
	{
		OnButtonBackRelease();
	}
	
}

/*
 * Limits how many headbutts a character gets between landings: Hit counts one only while enabled
 * and under headbuttCount, and the count resets when the motor reports ground or the character
 * initializes.
 */
using UnityEngine;

public class Headbutt : MonoBehaviour {

	public CharacterBehavior characterBehavior;

	public CharacterMotor motor;

	public CharacterState state;

	public int headbuttCounter;

	public int headbuttCount;

	public bool isEnabled = true;

	// Use this for initialization
	void Start () {

		characterBehavior.OnInitialize += HandleOnInitialize;
		characterBehavior.motor.OnGround += HandleOnGround;

	}

	void HandleOnGround ()
	{
		headbuttCounter = 0;
	}

	void HandleOnInitialize ()
	{
		headbuttCounter = 0;
	}

	// Update is called once per frame
	void Update () {
	
	}



	public bool isHeadbutt
	{
		get
		{
			// With headbuttCount 2, counter values 0 and 1 still allow a headbutt, while 2 does
			// not.
			if(headbuttCounter < headbuttCount)
			{
				return true;
			}

			return false;
		}
	}

	public void Hit()
	{
		if(!isEnabled) return;
		if(!isHeadbutt) return;

		headbuttCounter ++;
	}


}

/*
 * Caps how many bounce jumps can chain before landing: each enabled Hit under the cap increments a
 * counter and bounces the motor, while landing or initialization resets the counter to zero.
 */
using UnityEngine;

public class Trample : MonoBehaviour {

	public CharacterBehavior characterBehavior;
	public CharacterMotor motor;
	public CharacterState state;

	public int trampleCounter;
	public int trampleCount;
	public bool isEnabled = true;

	public bool isTrample
	{
		get
		{
			// With trampleCount 2, hits at counter 0 and 1 bounce; a third hit before landing is
			// ignored.
			if (trampleCounter < trampleCount) return true;
			return false;
		}
	}
	// Use this for initialization
	void Start ()
	{
		characterBehavior.OnInitialize += HandleOnInitialize;
          characterBehavior.motor.OnGround += HandleOnGround;
	}

     void HandleOnGround ( )
     {
		trampleCounter = 0;
	}

     void HandleOnInitialize ( )
     {
		trampleCounter = 0;
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Hit ()
	{
		if ( ! isEnabled) return;
		if ( ! isTrample) return;
		trampleCounter ++;
		// Receives the updated count, so it is 1 on the first hit and 2 on the second.
		motor.BounceJump(trampleCounter);

	}
}

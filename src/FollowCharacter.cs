/*
 * Moves this object to the character's drop point plus offset on each enabled axis, keeping its
 * own coordinate on the others. This happens once on enable and again every LateUpdate.
 */
using UnityEngine;

public class FollowCharacter : MonoBehaviour {
	public CharacterBehavior character;
	public Vector3 offset;

	public bool x = true;
	public bool y = true;
	public bool z = true;
	public bool isEnabled = true;

	void Start () {
	
	}
	
	void Update () {

	}

	void OnEnable(){
		DoSetPosition ();
	}

	/// <summary>
	/// LateUpdate runs after every Update, so the drop point read here reflects this frame's
	/// movement.
	/// </summary>
	void LateUpdate(){
		DoSetPosition ();
	}

	void SetPosition( Vector3 position ){
		Vector3 target = transform.position;
		
		if(x){
			target.x = position.x + offset.x;
		}
		
		if(y){
			target.y = position.y + offset.y;
		}
		
		if (z) {
			target.z = position.z + offset.z;
		}
		
		transform.position = target;
	}

	void DoSetPosition(){
		if (!isEnabled) {
			return;
		}

		SetPosition (character.dropPoint);
	}
}

/*
 * Each LateUpdate, moves this object to the target transform's position plus offset on each
 * enabled axis. Disabled axes keep their current value, and nothing happens when there is no
 * target.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour {
	public Transform target;
	public Vector3 offset;

	public bool x = true;
	public bool y = true;
	public bool z = true;
	public bool isEnabled = true;

	void Start () {
	
	}

	void Update () {
	
	}
	
	void LateUpdate(){
		DoSetPosition ();
	}
	
	void DoSetPosition(){
		if (!isEnabled) {
			return;
		}

		if(target == null) {
			return;
		}
		
		Vector3 v = transform.position;
		
		if(x){
			v.x = target.position.x + offset.x;
		}
		
		if(y){
			v.y = target.position.y + offset.y;
		}
		
		if (z) {
			v.z = target.position.z + offset.z;
		}
		
		transform.position = v;
	}
}

/*
 * Spawns a lift from the spawn manager and sets its speed, duration and direction before starting
 * it. The position is decided in order: the caller's position plus offset, then the masked
 * absolute position, then the masked player position plus offset, so the last enabled option wins.
 */
using UnityEngine;

public class LiftCreator : MonoBehaviour {
	public float time;
	public float speed;

	public Vector3 vector;
	public Vector3 offset;

	public bool setAbsolutePosition;
	public Vector3 absolutePosition;
	public bool setAbsolutePositionX;
	public bool setAbsolutePositionY;
	public bool setAbsolutePositionZ;

	public bool setPlayerPosition;
	public bool setPlayerPositionX;
	public bool setPlayerPositionY;
	public bool setPlayerPositionZ;

	public void Create(Vector3 position)
	{
		SpawnObject spawnObj = Singleton<SpawnManager>.instance.Spawn("Lift", null, null);
		spawnObj.transform.position = position + offset;

		if(setAbsolutePosition)
		{
			Vector3 v3 = absolutePosition;
			// Unselected axes of absolutePosition become zero before it is applied.
			if(!setAbsolutePositionX) v3.x = 0;
			if(!setAbsolutePositionY) v3.y = 0;
			if(!setAbsolutePositionZ) v3.z = 0;
			spawnObj.transform.position = v3;
		}

		if(setPlayerPosition)
		{
			Vector3 v3 = Singleton<PlayerManager>.instance.battlePlayer.transform.position;
			if(!setPlayerPositionX) v3.x = 0;
			if(!setPlayerPositionY) v3.y = 0;
			if(!setPlayerPositionZ) v3.z = 0;
			// E.g. a player at (4,2,0) with only Y selected and an offset of (0,1,0) gives
			// (0,3,0); the absolute branch above adds no offset.
			spawnObj.transform.position = v3 + offset;
		}

		Lift lift = spawnObj.GetComponent<Lift>();
		lift.speed = speed;
		lift.time.time = time;
		lift.vector = vector;
		lift.StartLift();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

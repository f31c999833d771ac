/*
 * Timed zone marker that scales its sprite to size every frame. When its timer runs out it removes
 * itself, by despawning to the pool or, without a SpawnObject, by deactivating.
 */
using UnityEngine;

public class DangerZone : MonoBehaviour {
	public enum ZoneType {
		Normal,
		H,
		V,
	}

	[Header ("Components")]
	[SerializeField]
	private tk2dSprite sprite;
	[SerializeField]
	private SpawnObject spawnObject;

	[Header ("Variables")]
	public ZoneType zoneType;
	public Vector2 size;

	public Timer timer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame, so a size changed after spawning still shows.
		sprite.scale = size;
		timer.UpdateTimer ();
		if (timer.isFinished) {
			Finish ();
		}
	}
	
	void OnEnable () {
		// Each enable restarts the timer, so pooled reuse gets the full duration.
		SetZone ();
	}

	void SetZone () {
		timer.StartTimer ();
	}

	void Finish () {
		
		if (spawnObject != null) {
			spawnObject.Despawn ();
		} else {
			gameObject.SetActive (false);
		}
	}
}

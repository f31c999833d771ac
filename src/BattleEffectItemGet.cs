/*
 * Pooled popup that shows an item's icon above a point, rises and fades out, then returns itself
 * to the pool. StartEffect sets the sprite and the start and end heights. Update eases alpha and y
 * from the timer's progress until the timer finishes.
 */
using UnityEngine;

public class BattleEffectItemGet : MonoBehaviour {
	private Vector3 startPosition;
	private Vector3 endPosition;
	private Vector3 currentPosition;
	private Color currentColor;
	[SerializeField]
	private tk2dSprite sprite;
	[SerializeField]
	private Timer timer;
	private bool isPlaying;
	[SerializeField]
	private SpawnObject spawnObject;
	[SerializeField]
	private float height = 1f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		UpdateEffect ();
	}

	void OnEnable () {
	}

	/// <summary>
	/// Disabling mid-play also clears the sprite and despawns, so a reused instance never starts
	/// half-faded.
	/// </summary>
	void OnDisable () {
		Finish ();
	}

	void Finish () {
		sprite.color = Color.clear;
		isPlaying = false;
		spawnObject.Despawn ();
	}

	void UpdateEffect () {
		if (!isPlaying) {
			return;
		}

		timer.UpdateTimer ();
		if (timer.isFinished) {
			Finish ();
			return;
		}
		// Alpha eases from 1 to 0 with InSine, so the fade speeds up near the end.
		currentColor.a = Easer.Ease (EaserEase.InSine, 1f, 0f, timer.t);
		sprite.color = currentColor;

		// OutBack overshoots past endPosition before settling. Only y animates; x and z stay at
		// the start position.
		currentPosition.y = Easer.Ease (EaserEase.OutBack, startPosition.y, endPosition.y, timer.t);
		transform.position = currentPosition;
	}

	public void StartEffect (Vector3 position, string spriteName) {
		sprite.SetSprite (spriteName);

		isPlaying = true;
		timer.StartTimer ();
		startPosition = position;
		endPosition = startPosition;
		endPosition.y += height;
		currentPosition = startPosition;
		currentColor = Color.white;

		transform.position = startPosition;
	}
}

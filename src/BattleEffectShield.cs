/*
 * Pooled block marker that rises from the hit point while fading out, then despawns itself.
 * StartEffect sets the start height and a target height raised by height. Update eases alpha from
 * 1 to 0 and y with OutBack from the timer's progress.
 */
using UnityEngine;

public class BattleEffectShield : MonoBehaviour {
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

	void OnDisable () {
		// Disabling mid-play clears the sprite and despawns, so pooled reuse starts clean.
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
		currentColor.a = Easer.Ease (EaserEase.InSine, 1f, 0f, timer.t);
		sprite.color = currentColor;

		// OutBack overshoots above the target height before settling, which gives the block a
		// small bounce.
		currentPosition.y = Easer.Ease (EaserEase.OutBack, startPosition.y, endPosition.y, timer.t);
		transform.position = currentPosition;
	}

	public void StartEffect (Vector3 position) {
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

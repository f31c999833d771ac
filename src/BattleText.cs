/*
 * Floating battle text. Each enable restarts the timers and records the position. The text holds
 * fromColor until fadeStartTimer finishes, then eases toward toColor over fadeTimer, rising at
 * speed units per second. When the main timer finishes, it despawns.
 */
using UnityEngine;

public class BattleText : MonoBehaviour {
	[Header ("Components")]
	public SpawnObject spawnObject;
	public tk2dTextMesh textMesh;

	[Header ("Variables")]
	public float speed;

	public Color fromColor = Color.white;
	public Color toColor = Color.white;
	public Color currentColor = Color.white;
	public EaserEase colorEaseType;

	public Timer timer;
	public Timer fadeStartTimer;
	public Timer fadeTimer;
	private bool fadeStart;
	private Vector3 previousPosition;

	void StartTimer () {
		timer.StartTimer ();
		fadeStartTimer.StartTimer ();
		fadeStart = false;
		DoSetColor ();

		// Records where the text appeared, so ResetTimer() with no argument can move it back
		// there.
		previousPosition = transform.position;
	}

	public void ResetTimer (Vector3 position) {
		timer.StartTimer ();
		fadeStartTimer.StartTimer ();
		fadeStart = false;
		this.DoSetColor ();

		transform.position = position;
	}

	public void ResetTimer () {
		ResetTimer (previousPosition);
	}

	// Use this for initialization
	void Start () {
	}

	void OnEnable () {
		StartTimer ();
	}

	void Update () {
		timer.UpdateTimer ();
		fadeStartTimer.UpdateTimer ();
		fadeTimer.UpdateTimer ();

		// The fadeStart flag starts the fade timer only once, the first frame after the delay
		// ends.
		if (fadeStartTimer.isFinished && !fadeStart) {
			fadeStart = true;
			fadeTimer.StartTimer ();
		}
		DoSetColor ();

		// Rises by speed units per second, so the motion does not depend on frame rate.
		transform.position += new Vector3 (0f, speed * Time.deltaTime, 0f);

		if (timer.isFinished) {
			spawnObject.Despawn ();
		}
	}

	void DoSetColor () {
		if (!fadeStart) {
			textMesh.color = fromColor;
			return;
		}
		currentColor = Easer.EaseColor (colorEaseType, fromColor, toColor, fadeTimer.t);
		textMesh.color = currentColor;
	}
}

using UnityEngine;

/// <summary>
/// Pushes the projectile's body with force and torque on every physics step until timer runs out;
/// a zero time still gives one push.
/// </summary>
public class ProjectilePhysics : MonoBehaviour {

	public Timer timer;
	public Vector2 force;
	public float torque;

	void FixedUpdate () {
		if (timer.isFinished) {
			return;
		}
		Rigidbody2D body = GetComponent<Rigidbody2D> ();
		body.AddForce (force);
		body.AddTorque (torque);
		timer.UpdateTimer ();
	}

	/// <summary>
	/// A pooled projectile must not keep the last flight's motion when it is reused.
	/// </summary>
	void OnDisable () {
		timer.Finish ();
		Rigidbody2D body = GetComponent<Rigidbody2D> ();
		body.velocity = Vector2.zero;
		body.angularVelocity = 0f;
	}
}

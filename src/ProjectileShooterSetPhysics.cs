/*
 * Turns each shot projectile's angle into a force and torque for its ProjectilePhysics, then
 * starts that component's timer with time.
 */
using UnityEngine;

public class ProjectileShooterSetPhysics : MonoBehaviour {

	public ProjectileShooter projectileShooter;
	public float speed;
	public float torque;
	public float time;
	// Use this for initialization
	void Start () {
		projectileShooter.OnShootProjectile += HandleOnShootProjectile;
	}

	void HandleOnShootProjectile (Projectile obj, ProjectileShooter.Data data) {
		if (obj == null || obj.GetComponent<Rigidbody2D> () == null) {
			return;
		}

		// data.angle is in degrees. Example: angle 90 with speed 10 gives a force of about (0,
		// 10), and angle 0 gives (10, 0).
		float radianAngle = data.angle * Mathf.Deg2Rad;
		float cos = Mathf.Cos (radianAngle) * speed;
		float sin = Mathf.Sin (radianAngle) * speed;

		Vector2 force = new Vector2 (cos, sin);
		float tor = torque;
		//inverse
		if (projectileShooter.inverse) {
			// Inverse mirrors horizontally: x and torque change sign, and y stays.
			force.x = -force.x;
			tor = -tor;
		}

		ProjectilePhysics physics = obj.GetComponent<ProjectilePhysics> ();
		if (physics != null) {
			physics.timer.time = time;
			physics.force = force;
			physics.torque = tor;
			physics.timer.StartTimer ();
		}
	}

	void Update () {

	}
}

// Stand-in for Unity's Rigidbody2D (UnityEngine): a body that Physics2D moves each frame by its
// velocity and turns by its angularVelocity, which gravity (Physics2D.gravity * gravityScale) and
// added forces and torques change.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		internal Vector2 pendingForce;
		internal float pendingTorque;

		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		// When set, the body does not rotate.
		public bool fixedAngle { get; set; }
		// Degrees per second around z.
		public float angularVelocity { get; set; }

		// The body's angle in degrees around z.
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set
			{
				Vector3 e = transform.eulerAngles;
				transform.eulerAngles = new Vector3(e.x, e.y, value);
			}
		}

		// A force applied over the next physics step (Unity's ForceMode2D.Force).
		public void AddForce(Vector2 force)
		{
			pendingForce += force;
		}

		// A torque applied over the next physics step.
		public void AddTorque(float torque)
		{
			pendingTorque += torque;
		}

		// Rotational inertia of a unit mass (every body here has mass 1) shaped as the body's own
		// collider (box or circle, world size), or as a unit box if it has none.
		internal float Inertia()
		{
			Collider2D c = GetComponent<Collider2D>();
			if (c != null)
			{
				Physics2D.Shape s = c.WorldShape();
				if (s.isCircle && s.radius > 0f) return s.radius * s.radius / 2f;
				if (!s.isCircle && s.halfX + s.halfY > 0f) return (s.halfX * s.halfX + s.halfY * s.halfY) / 3f;
			}
			return 1f / 6f;
		}
	}
}

// Stand-in for Unity's Physics2D (UnityEngine): moves bodies and reports contacts once a frame,
// and answers overlap queries.
// Each step: every Rigidbody2D on an active object gets gravity and the forces and torques added
// since the last step (each acts for Unity's fixed step of 0.02 s; every body has mass 1), then
// moves by its velocity and turns by its angular velocity (unless fixedAngle). Then the enabled
// colliders of active objects (boxes rotate with their transform) are tested pairwise: a pair
// that overlaps (touching counts) sends OnTriggerEnter2D / OnTriggerStay2D (when either is a
// trigger) or OnCollisionEnter2D / OnCollisionStay2D (with a Collision2D) to the scripts of both
// objects (and of a body's object when the collider is on a child), and the matching Exit2D
// message when it stops; the other collider is the argument. Colliders on the same object or
// the same body do not meet. A body whose solid (non-trigger) collider would come to overlap a
// solid collider that no body moves (a floor) stays where it was and loses its velocity, so that
// it comes to rest on it; bodies are not otherwise pushed apart. Layers: the layer named "IgnoreAll"
// meets nothing (what its name says; the project's collision matrix is not among the scripts);
// all others meet each other.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		internal struct Shape
		{
			public Vector2 center;
			public bool isCircle;
			public float radius;
			public Vector2 axisX;
			public Vector2 axisY;
			public float halfX;
			public float halfY;
		}

		struct Pair
		{
			public Collider2D a;
			public Collider2D b;
			public bool trigger;
		}

		const float ForceStep = 0.02f;

		static Dictionary<long, Pair> contacts = new Dictionary<long, Pair>();

		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		// Colliders (enabled, on active objects, in layerMask) that overlap the circle.
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			Shape circle = new Shape();
			circle.center = point;
			circle.isCircle = true;
			circle.radius = radius;
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in Engine.colliders)
			{
				if (!IsLive(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (Overlaps(circle, c.WorldShape())) found.Add(c);
			}
			return found.ToArray();
		}

		static bool IsLive(Collider2D c)
		{
			return !c.engineDestroyed && c.isActiveAndEnabled;
		}

		static bool LayersMeet(int a, int b)
		{
			int ignoreAll = LayerMask.NameToLayer("IgnoreAll");
			return a != ignoreAll && b != ignoreAll;
		}

		internal static void Simulate(float deltaTime)
		{
			List<Collider2D> solids = Engine.colliders.FindAll(c => IsLive(c) && !c.isTrigger && c.attachedRigidbody == null);
			foreach (Rigidbody2D body in Engine.bodies.ToArray())
			{
				if (body.engineDestroyed || !body.gameObject.activeInHierarchy) continue;
				body.velocity += gravity * body.gravityScale * deltaTime + body.pendingForce * ForceStep;
				if (!body.fixedAngle && body.pendingTorque != 0f)
					body.angularVelocity += body.pendingTorque / body.Inertia() * ForceStep * Mathf.Rad2Deg;
				body.pendingForce = Vector2.zero;
				body.pendingTorque = 0f;
				Vector3 from = body.transform.position;
				bool inside = solids.Count > 0 && Stopped(body, solids);
				body.transform.position += (Vector3)(body.velocity * deltaTime);
				if (solids.Count > 0 && !inside && Stopped(body, solids))
				{
					body.transform.position = from;
					body.velocity = Vector2.zero;
				}
				if (!body.fixedAngle && body.angularVelocity != 0f)
					body.rotation += body.angularVelocity * deltaTime;
			}

			List<Collider2D> live = Engine.colliders.FindAll(IsLive);
			Shape[] shapes = new Shape[live.Count];
			Rigidbody2D[] owners = new Rigidbody2D[live.Count];
			for (int i = 0; i < live.Count; i++)
			{
				shapes[i] = live[i].WorldShape();
				owners[i] = live[i].attachedRigidbody;
			}

			Dictionary<long, Pair> current = new Dictionary<long, Pair>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider2D a = live[i];
					Collider2D b = live[j];
					if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
					if (owners[i] != null && ReferenceEquals(owners[i], owners[j])) continue;
					if (!LayersMeet(a.gameObject.layer, b.gameObject.layer)) continue;
					if (!Overlaps(shapes[i], shapes[j])) continue;
					current[Key(a, b)] = new Pair { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
				}
			}

			Dictionary<long, Pair> previous = contacts;
			contacts = current;
			foreach (KeyValuePair<long, Pair> p in current)
				Send(p.Value, previous.ContainsKey(p.Key) ? "Stay2D" : "Enter2D");
			foreach (KeyValuePair<long, Pair> p in previous)
				if (!current.ContainsKey(p.Key)) Send(p.Value, "Exit2D");
		}

		// Whether a solid collider of the body overlaps one of the solids.
		static bool Stopped(Rigidbody2D body, List<Collider2D> solids)
		{
			foreach (Collider2D c in body.GetComponentsInChildren<Collider2D>())
			{
				if (!IsLive(c) || c.isTrigger || !ReferenceEquals(c.attachedRigidbody, body)) continue;
				foreach (Collider2D solid in solids)
				{
					if (LayersMeet(c.gameObject.layer, solid.gameObject.layer) && Overlaps(c.WorldShape(), solid.WorldShape())) return true;
				}
			}
			return false;
		}

		internal static void Reset()
		{
			contacts.Clear();
			gravity = new Vector2(0f, -9.81f);
		}

		static long Key(Collider2D a, Collider2D b)
		{
			int x = a.GetInstanceID();
			int y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		static void Send(Pair p, string phase)
		{
			string message = (p.trigger ? "OnTrigger" : "OnCollision") + phase;
			SendTo(p.a, p.b, message, p.trigger);
			SendTo(p.b, p.a, message, p.trigger);
		}

		// To the scripts of the collider's object, and of its body's object if that is another one.
		static void SendTo(Collider2D self, Collider2D other, string message, bool trigger)
		{
			if (self.engineDestroyed) return;
			object argument = trigger ? (object)other : new Collision2D(other);
			Engine.SendPhysicsMessage(self.gameObject, message, argument);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && !ReferenceEquals(body.gameObject, self.gameObject))
				Engine.SendPhysicsMessage(body.gameObject, message, argument);
		}

		static bool Overlaps(Shape a, Shape b)
		{
			if (a.isCircle && b.isCircle)
			{
				float r = a.radius + b.radius;
				return (a.center - b.center).sqrMagnitude <= r * r;
			}
			if (a.isCircle) return CircleBox(a, b);
			if (b.isCircle) return CircleBox(b, a);
			return !(Separated(a, b, a.axisX) || Separated(a, b, a.axisY) || Separated(a, b, b.axisX) || Separated(a, b, b.axisY));
		}

		static bool CircleBox(Shape circle, Shape box)
		{
			Vector2 d = circle.center - box.center;
			float x = Mathf.Clamp(Vector2.Dot(d, box.axisX), -box.halfX, box.halfX);
			float y = Mathf.Clamp(Vector2.Dot(d, box.axisY), -box.halfY, box.halfY);
			Vector2 nearest = box.center + box.axisX * x + box.axisY * y;
			return (circle.center - nearest).sqrMagnitude <= circle.radius * circle.radius;
		}

		static bool Separated(Shape a, Shape b, Vector2 axis)
		{
			float ra = a.halfX * Mathf.Abs(Vector2.Dot(a.axisX, axis)) + a.halfY * Mathf.Abs(Vector2.Dot(a.axisY, axis));
			float rb = b.halfX * Mathf.Abs(Vector2.Dot(b.axisX, axis)) + b.halfY * Mathf.Abs(Vector2.Dot(b.axisY, axis));
			return Mathf.Abs(Vector2.Dot(b.center - a.center, axis)) > ra + rb;
		}
	}
}

// Stand-in for Unity's Collider2D (UnityEngine): a 2D shape on an object. Each frame Physics2D
// tests the shapes of enabled colliders on active objects for overlap (see Physics2D).
namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }

		// The body that moves this collider: on its object or the nearest parent's.
		internal Rigidbody2D attachedRigidbody
		{
			get { return gameObject.GetComponentInParent<Rigidbody2D>(); }
		}

		// The shape in world space: centre, axes and half extents (a circle has a radius).
		internal abstract Physics2D.Shape WorldShape();
	}
}

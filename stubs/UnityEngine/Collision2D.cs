// Stand-in for Unity's Collision2D (UnityEngine): what a non-trigger contact reports to
// OnCollisionEnter2D/Stay2D/Exit2D: the other collider's object.
namespace UnityEngine
{
	public class Collision2D
	{
		internal Collision2D(Collider2D other)
		{
			collider = other;
		}

		internal Collider2D collider { get; private set; }

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}
}

// Stand-in for Unity's CircleCollider2D (UnityEngine): a circle of the given radius around
// offset, scaled by the larger of its transform's x and y scale.
namespace UnityEngine
{
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override Physics2D.Shape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			Physics2D.Shape shape = new Physics2D.Shape();
			shape.center = transform.TransformPoint(offset);
			shape.isCircle = true;
			shape.radius = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			return shape;
		}
	}
}

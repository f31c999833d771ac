// Stand-in for Unity's BoxCollider2D (UnityEngine): a box of the given size around offset,
// scaled and rotated with its transform.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override Physics2D.Shape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			Physics2D.Shape shape = new Physics2D.Shape();
			shape.center = transform.TransformPoint(offset);
			shape.axisX = ((Vector2)transform.right).normalized;
			shape.axisY = ((Vector2)transform.up).normalized;
			shape.halfX = Mathf.Abs(size.x * s.x) * 0.5f;
			shape.halfY = Mathf.Abs(size.y * s.y) * 0.5f;
			return shape;
		}
	}
}

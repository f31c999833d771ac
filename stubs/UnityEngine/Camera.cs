// Stand-in for Unity's Camera (UnityEngine): an orthographic camera over the fixed screen
// (nothing is drawn); converts viewport points to world points from its position and size.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Half the view's height in world units.
		public float orthographicSize { get; set; } = 5f;

		// Viewport (0..1 across the screen) to world: centred on the camera, z is the distance in
		// front of it.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}

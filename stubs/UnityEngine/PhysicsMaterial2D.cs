// Stand-in for Unity's PhysicsMaterial2D (UnityEngine): a collider's material; the game tells
// colliders apart by its name.
namespace UnityEngine
{
	public class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D(string name)
		{
			this.name = name;
		}
	}
}

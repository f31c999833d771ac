// Stand-in for Unity's Texture (UnityEngine): an image, known by its name (nothing is drawn).
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}

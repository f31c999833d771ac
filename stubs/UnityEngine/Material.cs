// Stand-in for Unity's Material (UnityEngine): holds its texture (nothing is drawn).
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}
}

// Stand-in for Unity's SystemLanguage (UnityEngine): the languages the game tells apart.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English,
		Japanese,
		Unknown
	}
}

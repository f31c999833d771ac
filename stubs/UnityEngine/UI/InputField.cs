// Stand-in for Unity's UI InputField (UnityEngine.UI): holds the typed text and whether it has
// the keyboard focus (the host sets both while a name is typed).
namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		public string text { get; set; } = "";
		public bool isFocused { get; set; }
	}
}

// Stand-in for 2D Toolkit's tk2dCamera: the 2D camera component. GameCamera only finds it on its
// GameObject, so it holds nothing.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
}

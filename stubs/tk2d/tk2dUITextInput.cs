// Stand-in for 2D Toolkit's tk2dUITextInput: a text field; UINewGame only holds a reference to
// it, so it holds nothing.
using UnityEngine;

public class tk2dUITextInput : MonoBehaviour
{
}

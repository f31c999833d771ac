// Stand-in for EasyTouch's EasyButton: an on-screen touch button. The game only shows and hides
// its GameObject, so it holds nothing.
using UnityEngine;

public class EasyButton : MonoBehaviour
{
}

// Stand-in for 2D Toolkit's tk2dSpriteAttachPoint: the named attach points (child transforms) of
// a sprite.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAttachPoint : MonoBehaviour
{
	public List<Transform> attachPoints = new List<Transform>();
}

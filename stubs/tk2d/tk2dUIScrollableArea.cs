// Stand-in for 2D Toolkit's tk2dUIScrollableArea: a scrolled area whose content is ContentLength
// long (world units, never negative).
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	[SerializeField] float contentLength;

	public float ContentLength
	{
		get { return contentLength; }
		set { contentLength = Mathf.Max(0f, value); }
	}
}

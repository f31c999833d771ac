// Stand-in for 2D Toolkit's tk2dUIScrollbar: a scrollbar at Value, 0 (start) to 1 (end).
using UnityEngine;

public class tk2dUIScrollbar : MonoBehaviour
{
	[SerializeField] float value;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}

// Stand-in for 2D Toolkit's tk2dUIProgressBar: a bar filled to Value, 0 (empty) to 1 (full).
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	[SerializeField] float percent;

	public float Value
	{
		get { return percent; }
		set { percent = Mathf.Clamp01(value); }
	}
}

using UnityEngine;

public class UIClearCount : MonoBehaviour {
	[SerializeField]
	private tk2dSprite[] icons;
	private int clearCount;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		clearCount = ItemManager.instance.itemInventory.Count(500);
		for (int i = 0; i < icons.Length; i++)
		{
			// Icon i is on when the count is at least i+1: a count of 2 lights the first two
			// icons; counts beyond the array are not shown.
			if (clearCount >= i + 1)
			{
				icons[i].gameObject.SetActive(true);
			}
			else
			{
				icons[i].gameObject.SetActive(false);
			}
		}
	}
}

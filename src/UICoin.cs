using UnityEngine;

public class UICoin : MonoBehaviour
{

	public UITextMesh textMesh;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		var gold = ItemManager.instance.itemInventory.gold;
		// Redrawn every frame from the inventory, so no change notice is needed.
		textMesh.text = "" + gold;

	}
}

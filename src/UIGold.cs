/*
 * Shows the inventory's gold as "G: " plus the amount, rewritten on every physics step.
 */
using UnityEngine;

public class UIGold : MonoBehaviour
{
    public UITextMesh textMesh;

    public void FixedUpdate()
    {
        DoSetText();
    }

    private void DoSetText()
	{
        int gold = Singleton<ItemManager>.instance.itemInventory.gold;
        textMesh.text = "G: " + gold;
	}
}

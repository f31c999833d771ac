/*
 * Each frame, copies the player's experience into a progress bar and an "xp/nextXP" label; at max
 * level the bar is full and the label is empty.
 */
using UnityEngine;

public class UIXPBar : MonoBehaviour {
	[SerializeField]
	tk2dUIProgressBar bar;
	[SerializeField]
	UITextMesh textMesh;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		var xp = PlayerManager.xp;
		var nextXP = PlayerManager.nextXP;

		if (PlayerManager.isMaxLevel)
		{
			bar.Value = 1;
			textMesh.text = string.Empty;
		}
		else
		{
			bar.Value = PlayerManager.nextXPValue;
			textMesh.text = xp + "/" + nextXP;
		}
		

	}
}

/*
 * Draws one button prompt as an icon sprite with its label to the right. The label's offset is its
 * own x scale times the entry's size.
 */
using UnityEngine;

public class UIButtonGuideSprite : MonoBehaviour
{
	public float separator
	{
		get
		{
			return text.scale.x;
		}
	}

	public tk2dSprite sprite;
	public UITextMesh text;
	public float y = 0.125f;

	/// <summary>
	/// A null entry, when no binding or icon was found, shows the "none" sprite with a single-width
	/// offset.
	/// </summary>
	public void SetGuide(UIButtonGuide.ButtonSprite buttonSprite, string text)
	{
		if (buttonSprite != null)
		{
			this.sprite.SetSprite(buttonSprite.sprite);
			this.text.uGUIText.rectTransform.transform.localPosition = new Vector3(separator * buttonSprite.size, y, 0);
			this.text.text = text;
		}
		else
		{
			this.sprite.SetSprite("none");
			this.text.uGUIText.rectTransform.transform.localPosition = new Vector3(separator, y, 0);
			this.text.text = text;
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}

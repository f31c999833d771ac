using UnityEngine;

/// <summary>
/// Localized text: a key looked up in the game's text table in the current language.
/// </summary>
public static class TextBuilder
{
	/// <summary>
	/// A key the table lacks gives UniLocalization.keyError, which callers such as the status view
	/// check for to fall back to their own name.
	/// </summary>
	public static string GetText(string key)
	{
		TextData textData = Singleton<GameManager>.instance.textData;
		if (!textData.ContainsKey(key))
		{
			return UniLocalization.keyError;
		}
		return textData.GetText(key);
	}
}

/*
 * Adds an extension that estimates the pixel width of a UI Text by summing each character's
 * advance at the text's font, size and style, logging each character's glyph metrics as it goes.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIUtility
{
    /// <summary>
    /// テキストの横幅
    /// </summary>
    public static int GetWidth(this Text text)
    {
        int width = 0;

        // 現在のフォント、スタイル、サイズ情報を取得
        Font currentFont = text.font;

        // 1文字ずつテキスト情報を取得する
        CharacterInfo charInfo;
        string str = text.text;
        // Glyphs must be requested first so that GetCharacterInfo finds them in the font texture
        // at this size and style.
        currentFont.RequestCharactersInTexture(str, text.fontSize, text.fontStyle);

        for (int i = 0; i < str.Length; i++)
        {
            char ch = str[i];

            // フォントからテキスト情報を取得
            bool b = currentFont.GetCharacterInfo(ch, out charInfo, text.fontSize, text.fontStyle);

            // 取得した情報から横幅を求める
            width += charInfo.advance;
            Debug.Log(b + " " + currentFont.name + " " + ch+ " "+ charInfo.size + " " + charInfo.width + " " + charInfo.advance + " " + text.fontSize + " " + text.fontStyle);

        }
        return width;
    }
}

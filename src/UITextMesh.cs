/*
 * Holds one string and shows it on a uGUI Text, a tk2d text mesh, or both, whichever are assigned.
 * Setting text writes it to each non-null target. When useShapeScale is on, it also squeezes the
 * text horizontally so that long strings fit. The color property reads and writes only the tk2d
 * mesh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UITextMesh
{
    public tk2dTextMesh textMesh;
    public Text uGUIText;

    public Color color
    {
        get { return textMesh.color; }
        set { textMesh.color = value; }
    }

    public Vector2 scale;
    public bool useShapeScale = true;
    public Vector2 shapeScale;
    public bool absoluteShape;

    [SerializeField]
    private string _text;



    public string text
    {
        get { return _text; }
        set
        {
            _text = value;
            if (uGUIText != null)
            {
                uGUIText.text = _text;
                // Resets to the base scale on every set, so shrinking from an earlier, longer
                // string does not carry over.
                uGUIText.rectTransform.localScale = scale;



                if (useShapeScale)
                {
                    TextGenerator generator = new TextGenerator();
                    RectTransform rectTransform = uGUIText.GetComponent<RectTransform>();
                    TextGenerationSettings settings = uGUIText.GetGenerationSettings(rectTransform.sizeDelta);
                    generator.Populate(uGUIText.text, settings);
                    float textWidth = generator.GetPreferredWidth(uGUIText.text, settings);

                    // For example, sizeDelta.x 2 gives 200; a preferred width of 350 exceeds it by
                    // 150, so a base scale.x of 1 drops to 0.85, never below shapeScale.x.
                    float prefWidth = rectTransform.sizeDelta.x * 100f;
                    if (textWidth > prefWidth)
                    {
                        // This local shadows the scale field, which is why the field is read as
                        // this.scale; z is fixed at 1.
                        Vector3 scale = new Vector3(this.scale.x, this.scale.y, 1);
                        float d = textWidth - prefWidth;
                        float decscale = scale.x - (d * 0.001f);
                        if (decscale < shapeScale.x)
                            decscale = shapeScale.x;
                        scale.x = decscale;
                        uGUIText.rectTransform.localScale = scale;
                    }
                }
            }
            if (textMesh != null)
            {
                tk2dUtility.SetText(textMesh, _text);
                if (useShapeScale)
                {
                    // Passes the same shapeScale, base scale and absoluteShape flag to tk2dUtility
                    // for the tk2d mesh.
                    tk2dUtility.SetShape(textMesh, shapeScale, scale, absoluteShape);
                }
            }
        }
    }

    public float textWidth;
}

// Stand-in for 2D Toolkit's tk2dTextMesh: text with colour and scale. Nothing is drawn, so there
// is no mesh for Commit to build. The font is blank: every glyph is characterWidth wide and each
// line lineHeight high (world units at scale 1), anchored at the lower left.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	[SerializeField] int _maxChars = 16;
	public float characterWidth = 0.08f;
	public float lineHeight = 0.16f;

	public string text
	{
		get { return _text; }
		set { _text = value ?? ""; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public int maxChars
	{
		get { return _maxChars; }
		set { _maxChars = value; }
	}

	// Nothing is drawn: there is no mesh to rebuild.
	public void Commit()
	{
	}

	// The bounds the mesh would have for that text at the current scale.
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		string[] lines = str.Split('\n');
		int widest = 0;
		foreach (string line in lines)
		{
			widest = Mathf.Max(widest, line.Length);
		}
		Vector3 size = new Vector3(widest * characterWidth * _scale.x, lines.Length * lineHeight * _scale.y, 0f);
		return new Bounds(size * 0.5f, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0f));
	}
}

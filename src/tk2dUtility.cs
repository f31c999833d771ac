/*
 * Extension helpers for tk2d: looking up an attach point by name, setting text with a matching
 * character capacity, and shrinking a text mesh to fit a box.
 */
using UnityEngine;

public static class tk2dUtility {

	public static Transform GetAttachPoint(this tk2dSpriteAttachPoint attachPoint, string name) {
		return attachPoint.attachPoints.Find(a => a.name == name);
	}

	public static tk2dTextMesh SetText(this tk2dTextMesh textMesh, string text) {
		// maxChars is sized to the text before the text is assigned, so the mesh holds every
		// character; Commit then rebuilds it.
		textMesh.maxChars = text.Length;
		textMesh.text = text;
		textMesh.Commit();

		return textMesh;
	}

	public static void SetShape(this tk2dTextMesh textMesh, Vector2 shapeScale, bool absolute = false) {
		SetShape(textMesh, shapeScale, new Vector2(1.0f, 1.0f), absolute);
	}

	public static void SetShape(this tk2dTextMesh textMesh, Vector2 shapeScale, Vector2 defaultScale, bool absolute = false) {
		// Scale is reset to 1 so the bounds are measured unscaled. The formula reduces to shape
		// divided by size, so size 200 against shape 150 gives 0.75, capped at defaultScale unless
		// absolute is set.
		textMesh.scale = new Vector2(1.0f, 1.0f);

		Bounds bounds = textMesh.GetEstimatedMeshBoundsForString(textMesh.text);

		var x = Mathf.Abs(bounds.center.x) + Mathf.Abs(bounds.extents.x);
		var y = Mathf.Abs(bounds.center.y) + Mathf.Abs(bounds.extents.y);

		float scaleX = defaultScale.x;
		float scaleY = defaultScale.y;

		if (!absolute) {
			if (x > shapeScale.x) {
				scaleX = 1.0f - ((x - shapeScale.x) / x);

				if (scaleX > defaultScale.x) {
					scaleX = defaultScale.x;
				}
			}

			if (y > shapeScale.y) {
				scaleY = 1.0f - ((y - shapeScale.y) / y);

				if (scaleY > defaultScale.y) {
					scaleY = defaultScale.y;
				}
			}
		} else {
			scaleX = 1.0f - ((x - shapeScale.x) / x);
			scaleY = 1.0f - ((y - shapeScale.y) / y);
		}

		textMesh.scale = new Vector2(scaleX, scaleY);
	}
}

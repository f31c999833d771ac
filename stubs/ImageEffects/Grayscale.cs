// Stand-in for Unity's Standard Assets image effect Grayscale (UnityStandardAssets.ImageEffects):
// a camera effect turned on and off with enabled, recolouring through textureRamp shifted by
// rampOffset. Nothing is drawn; the values are held.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Grayscale : MonoBehaviour
	{
		public Texture textureRamp;
		public float rampOffset;
	}
}

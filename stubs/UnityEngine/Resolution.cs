// Stand-in for Unity's Resolution (UnityEngine): a screen mode's size and refresh rate.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;

		public Resolution(int width, int height, int refreshRate)
		{
			this.width = width;
			this.height = height;
			this.refreshRate = refreshRate;
		}
	}
}

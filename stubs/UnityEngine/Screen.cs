// Stands in for UnityEngine.Screen and Resolution: the screen size the host sets (default 1024x768) and the orientation it implies.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static bool showCursor { get; set; } = true;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static Resolution currentResolution { get { return new Resolution(width, height); } }

		public static ScreenOrientation orientation
		{
			get { return width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait; }
		}
	}

	public struct Resolution
	{
		internal Resolution(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }
		public int height { get; private set; }
	}
}

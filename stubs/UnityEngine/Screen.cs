// Stands in for UnityEngine.Screen and ScreenOrientation: a fixed landscape 1280x720 host screen.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}
}

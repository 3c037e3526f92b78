// Stands in for the Unity engine's Time: a fixed frame of 1/30 s, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time, s_real;
		internal static float s_delta;
		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_delta; } }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)s_real; } }
	}
}

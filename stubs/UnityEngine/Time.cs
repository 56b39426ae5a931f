// Stands in for UnityEngine.Time: frame time advanced by Engine.Frame (scaled by timeScale; realtimeSinceStartup unscaled).
namespace UnityEngine
{
	public static class Time
	{
		internal const float fixedDeltaTime = 0.02f;
		internal static int frameCount;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}
}

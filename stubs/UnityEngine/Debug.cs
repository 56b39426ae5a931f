// Stands in for UnityEngine.Debug: messages go to Engine.Log; isDebugBuild from env BRABETIA_DEBUG_BUILD.
namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Settable and read from an environment variable; Unity's is read-only.
		/// </summary>
		public static bool isDebugBuild { get; set; } = Engine.Env("BRABETIA_DEBUG_BUILD") == "1" || Engine.Env("BRABETIA_DEBUG_BUILD") == "true";

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message, Object context = null)
		{
			Engine.Log.Add(Text(message));
		}

		public static void LogWarning(object message, Object context = null)
		{
			Engine.Log.Add("Warning: " + Text(message));
		}

		public static void LogError(object message, Object context = null)
		{
			Engine.Log.Add("Error: " + Text(message));
		}
	}
}

// Stands in for UnityEngine.QualitySettings: keeps the anti-aliasing level.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}
}

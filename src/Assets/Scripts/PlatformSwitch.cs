/// <summary>
/// Holds the Platform flags enum, where Android is the bit value 1.
/// </summary>
public class PlatformSwitch
{
	[System.Flags]
	public enum Platform
	{
		Android = 1
	}
}

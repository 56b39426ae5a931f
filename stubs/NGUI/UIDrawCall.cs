// Replacement for NGUI's UIDrawCall (UI package): only its Clipping modes are used.
public class UIDrawCall
{
	public enum Clipping
	{
		None,
		SoftClip,
	}
}

// Replacement for NGUI's UIPlayTween (UI package): nothing is animated; it records how often and in which direction it was played.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public int playCount = 0;
	public bool lastPlayedForward = true;

	public void Play(bool forward)
	{
		++playCount;
		lastPlayedForward = forward;
	}
}

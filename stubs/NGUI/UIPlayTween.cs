// Replacement for NGUI's UIPlayTween (UI package): nothing is animated.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public void Play(bool forward)
	{
	}
}

// Replacement for NGUI's UISpriteAnimation (UI package): keeps its frame rate; frames are not drawn.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] int mFPS = 30;

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
}

// Replacement for NGUI's UIRect (UI package): base of widgets and panels, gives their cached transform and game object.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
}

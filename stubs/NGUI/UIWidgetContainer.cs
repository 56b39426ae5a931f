// Replacement for NGUI's UIWidgetContainer (UI package): base of the interactive controls.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

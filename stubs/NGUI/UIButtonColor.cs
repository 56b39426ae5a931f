// Replacement for NGUI's UIButtonColor (UI package): keeps the colour a button's widget has in its normal state.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	/// <summary>
	/// This stub never tints on hover or press, unlike NGUI's UIButtonColor.
	/// </summary>
	public Color defaultColor = Color.white;
}

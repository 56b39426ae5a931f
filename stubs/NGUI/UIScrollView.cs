// Replacement for NGUI's UIScrollView (UI package): tells on which axes its panel may be moved.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// This stub has no Custom value, unlike NGUI, where Custom follows customMovement's axes.
	/// </summary>
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public Movement movement = Movement.Horizontal;

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }
}

/*
 * Forwards clicks to target, which MapButtonLock points at itself or at the level button.
 */
using UnityEngine;

public class MapButtonBelow : MonoBehaviour {
	
	public GameObject target;
	
	public void OnMouseDown()
	{
		target.SendMessage("OnClick");
	}
	
	public void OnClick()
	{
		target.SendMessage("OnClick");
	}
}

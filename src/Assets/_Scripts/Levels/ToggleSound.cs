/*
 * Exposes a toggle callback whose body is empty, so calling it does nothing.
 */
using UnityEngine;

public class ToggleSound : MonoBehaviour {
 
	public void toggle()
	{
	}
}

// Replacement for NGUI's UIButtonKeys (UI package) as the game modified it: arrow keys move the selection to selectOn* and call OnSelectedObjectChanged.
using UnityEngine;

public class UIButtonKeys : MonoBehaviour
{
	public enum Direction
	{
		None,
		Up,
		Down,
		Left,
		Right,
	}

	public UIButtonKeys selectOnUp;
	public UIButtonKeys selectOnDown;
	public UIButtonKeys selectOnLeft;
	public UIButtonKeys selectOnRight;

	// message sent by UICamera to the selected object
	protected virtual void OnKey(KeyCode key)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		switch (key)
		{
			case KeyCode.UpArrow: select(Direction.Up, selectOnUp); break;
			case KeyCode.DownArrow: select(Direction.Down, selectOnDown); break;
			case KeyCode.LeftArrow: select(Direction.Left, selectOnLeft); break;
			case KeyCode.RightArrow: select(Direction.Right, selectOnRight); break;
		}
	}

	void select(Direction direction, UIButtonKeys keysTarget)
	{
		if (keysTarget == null) return;
		GameObject goTarget = keysTarget.gameObject;
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		UICamera.selectedObject = goTarget;
		OnSelectedObjectChanged(direction, goTarget);
	}

	// the game's hook: called after a key moved the selection
	protected virtual void OnSelectedObjectChanged(Direction direction, GameObject goNewSelected)
	{
	}
}

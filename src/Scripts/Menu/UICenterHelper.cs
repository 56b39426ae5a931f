using UnityEngine;


public static class UICenterHelper
{
	public static void center(GameObject _go)
	{
		// try to get on uicenter on child and switch to new selected gameobject
		UICenterOnChild uiCenterScrollView = NGUITools.FindInParents<UICenterOnChild>(_go);
		
		// try to get scroll view
		UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(_go);
		
		// try centeredObject switch before using uipanel
		if(uiCenterScrollView != null)
		{
			// A disabled UICenterOnChild stops the call here; the panel fallback is not tried.
			if(uiCenterScrollView.enabled)
			{
				// centeredObject switch
				uiCenterScrollView.CenterOn(_go.transform);
			}
		}
		// if uicenter cannot be found try to switch uipanel by animation
		else if(uiPanel != null && uiPanel.clipping != UIDrawCall.Clipping.None)
		{
			// The clipped panel must also carry a UIScrollView.
			UIScrollView uiScrollView = uiPanel.GetComponent<UIScrollView>();
			
			// Negating the object's panel-local position moves it to the panel origin. Example: at
			// (200, -50) in a horizontal-only view, x becomes -200 and y keeps its current value.
			Vector3 v = -uiPanel.cachedTransform.InverseTransformPoint(_go.transform.position);
			
			// if moveable in any axis switch to new value
			if(!uiScrollView.canMoveHorizontally) v.x = uiPanel.cachedTransform.localPosition.x;
			if(!uiScrollView.canMoveVertically) v.y = uiPanel.cachedTransform.localPosition.y;
			
			// move anim
			SpringPanel.Begin(uiPanel.cachedGameObject, v, 6f);
		}
	}
}

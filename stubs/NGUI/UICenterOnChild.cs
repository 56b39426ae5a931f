// Replacement for NGUI's UICenterOnChild (UI package): springs the panel above it so that a child sits in the panel's centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	const float c_fSpringStrength = 8f;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	// as in NGUI: the panel's centre is its parent's origin, the panel moves by -(child's position in the panel)
	public void CenterOn(Transform target)
	{
		mCenteredObject = target != null ? target.gameObject : null;
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || target == null) return;

		Transform transPanel = panel.cachedTransform;
		Vector3 pos = -transPanel.InverseTransformPoint(target.position);
		UIScrollView scrollView = panel.GetComponent<UIScrollView>();
		if (scrollView != null)
		{
			if (!scrollView.canMoveHorizontally) pos.x = transPanel.localPosition.x;
			if (!scrollView.canMoveVertically) pos.y = transPanel.localPosition.y;
		}
		pos.z = transPanel.localPosition.z;
		SpringPanel.Begin(panel.cachedGameObject, pos, c_fSpringStrength);
	}
}

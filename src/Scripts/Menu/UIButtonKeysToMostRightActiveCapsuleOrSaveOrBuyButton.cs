/*
 * After the base save or buy handling, pressing Left selects the rightmost enabled capsule button,
 * checking A, B and G in turn with R as the fallback, and tells the shop manager which one is
 * selected.
 */
using UnityEngine;

public class UIButtonKeysToMostRightActiveCapsuleOrSaveOrBuyButton : UIButtonKeysToSaveOrBuyButton
{
	public UIButtonColorless				m_uiButtonR;
	public UIButtonColorless				m_uiButtonG;
	public UIButtonColorless				m_uiButtonB;
	public UIButtonColorless				m_uiButtonA;

	protected override void OnSelectedObjectChanged(Direction _eDirection, GameObject _goNewSelectedGameObject)
	{
		base.OnSelectedObjectChanged(_eDirection, _goNewSelectedGameObject);

		// This runs after the base call, so if the base switch key is also Left, this selection
		// replaces the save or buy button. R is chosen without checking whether it is enabled.
		if(_eDirection == Direction.Left)
		{
			if(m_uiButtonA.isEnabled)
			{
				UICamera.selectedObject = m_uiButtonA.gameObject;

				ShopManager.instance.m_shopCapsuleManager.setSelectedCapsuleA();
			}
			else if(m_uiButtonB.isEnabled)
			{
				UICamera.selectedObject = m_uiButtonB.gameObject;
				
				ShopManager.instance.m_shopCapsuleManager.setSelectedCapsuleB();
			}
			else if(m_uiButtonG.isEnabled)
			{
				UICamera.selectedObject = m_uiButtonG.gameObject;
				
				ShopManager.instance.m_shopCapsuleManager.setSelectedCapsuleG();
			}
			else
			{
				UICamera.selectedObject = m_uiButtonR.gameObject;
				
				ShopManager.instance.m_shopCapsuleManager.setSelectedCapsuleR();
			}
		}
	}
}

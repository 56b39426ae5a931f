/*
 * On directional navigation in any direction, a new selection carrying UICenterOnClick is centered
 * in its scroll view. Otherwise, if the flag is set, capsule R becomes the shop's selected
 * capsule.
 */
using UnityEngine;

public class UIButtonKeysBalloonSkins : UIButtonKeys
{
	public bool								m_bShowCapsuleRAsSelectedWhenPressingRight = true;

	
	protected override void OnSelectedObjectChanged(Direction _eDirection, GameObject _goNewSelectedGameObject)
	{
		if(_goNewSelectedGameObject.GetComponent<UICenterOnClick>() != null)
		{
			// center on new selected object

			UICenterHelper.center(_goNewSelectedGameObject);
		}
		else if(m_bShowCapsuleRAsSelectedWhenPressingRight)
		{
			ShopManager.instance.m_shopCapsuleManager.setSelectedCapsuleR();
		}
	}
}

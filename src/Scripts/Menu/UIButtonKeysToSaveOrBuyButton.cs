/*
 * When navigation moves in the configured direction, the save button is selected if it is active
 * in the hierarchy, otherwise the buy button.
 */
using UnityEngine;

public class UIButtonKeysToSaveOrBuyButton : UIButtonKeys
{
	public GameObject						m_goSaveButton;
	public GameObject						m_goBuyButton;
	public Direction						m_eSwitchToSaveOrBuyButtonKey;

	protected override void OnSelectedObjectChanged(Direction _eDirection, GameObject _goNewSelectedGameObject)
	{
		if(_eDirection == m_eSwitchToSaveOrBuyButtonKey)
		{
			switchToSaveOrBuyButton();
		}
	}

	/// protected virtual

	protected virtual void switchToSaveOrBuyButton()
	{
		// Save takes priority. If neither button is active, the current selection stays unchanged.
		if(m_goSaveButton.activeInHierarchy)
		{
			UICamera.selectedObject = m_goSaveButton;
		}
		else if(m_goBuyButton.activeInHierarchy)
		{
			UICamera.selectedObject = m_goBuyButton;
		}
	}
}

/*
 * Handles directional navigation from a shop capsule button. Left and Right run the onClick
 * delegates of the neighbouring buttons cached in Awake. Down, and Right past the last active
 * capsule, move the selection to the photo or exit button and clear the shop's selected capsule.
 * Up is ignored.
 */
using UnityEngine;

public class UIButtonKeysCapsules : UIButtonKeys
{
	private UIButtonColorless				m_uiButtonLeft;
	private UIButtonColorless				m_uiButtonRight;

	public bool								m_bIsLastCapsule;
	public GameObject						m_goPhotoButton;
	public GameObject						m_goExitButton;


	/// <summary>
	/// Neighbour buttons are cached once, so changing selectOnLeft or selectOnRight after Awake has
	/// no effect here.
	/// </summary>
	private void Awake()
	{
		if(selectOnLeft != null)
		{
			m_uiButtonLeft = selectOnLeft.GetComponent<UIButtonColorless>();
		}
		if(selectOnRight != null)
		{
			m_uiButtonRight = selectOnRight.GetComponent<UIButtonColorless>();
		}
	}

	protected override void OnSelectedObjectChanged(Direction _eDirection, GameObject _goNewSelectedGameObject)
	{
		switch(_eDirection)
		{
			case Direction.Down:
			{
				// Leaves the row for the photo button on the last capsule, or when the right
				// neighbour is disabled and the index is not 0.
				if(m_bIsLastCapsule || (!m_uiButtonRight.isEnabled && ShopManager.instance.m_shopCapsuleManager.iSelectedCapsuleIndex != 0))
				{
					selectPhotoButton();
				}
				else
				{
					ShopManager.instance.m_shopCapsuleManager.setSelectedCapsuleNull();

					// center capsules
					UICenterOnChild uiCenterScrollView = NGUITools.FindInParents<UICenterOnChild>(_goNewSelectedGameObject);
					if(uiCenterScrollView.centeredObject != null)
					{
						uiCenterScrollView.CenterOn(uiCenterScrollView.centeredObject.transform);
					}
				}
			}
				break;
			case Direction.Left:
			{
				clickButton(m_uiButtonLeft, selectOnLeft.gameObject);
				
				if(m_uiButtonLeft == null)
				{
					ShopManager.instance.m_shopCapsuleManager.setSelectedCapsuleNull();
				}
			}
				break;
			case Direction.Right:
			{
				Debug.Log("index: " + ShopManager.instance.m_shopCapsuleManager.iSelectedCapsuleIndex + " - capsule count: " + ShopManager.instance.m_shopCapsuleManager.iActiveCapsulesCount);

				// Example: with 3 active capsules, index 1 passes 1 < 2 and clicks right, while
				// index 2 goes to the exit button.
				if(ShopManager.instance.m_shopCapsuleManager.iSelectedCapsuleIndex < ShopManager.instance.m_shopCapsuleManager.iActiveCapsulesCount-1)
				{
					clickButton(m_uiButtonRight, selectOnRight.gameObject);
				}
				else
				{
					selectExitButton();
				}

				
			}
				break;
		}
	}

	/// <summary>
	/// Simulates a click by running each onClick delegate in order; a null button does nothing.
	/// </summary>
	private void clickButton(UIButtonColorless _uiButton, GameObject _go)
	{
		if(_uiButton != null)
		{
			// foreach on onClick list
			for(int i=0; i<_uiButton.onClick.Count; ++i)
			{
				_uiButton.onClick[i].Execute();
			}
		}
	}

	private void selectPhotoButton()
	{
		UICamera.selectedObject = m_goPhotoButton;

		ShopManager.instance.m_shopCapsuleManager.setSelectedCapsuleNull();
	}

	private void selectExitButton()
	{
		UICamera.selectedObject = m_goExitButton;

		ShopManager.instance.m_shopCapsuleManager.setSelectedCapsuleNull();
	}
}

/*
 * Sends OnClick to every component on its own GameObject through SendMessage when clickButton
 * runs.
 */
using UnityEngine;

public class WiiUPressBToExecuteButton : MonoBehaviour 
{
	private GameObject m_goCachedObject;

	private void Awake()
	{
		m_goCachedObject = gameObject;
	}

	private void Update()
	{
		
	}
	
	private void clickButton()
	{
		m_goCachedObject.SendMessage("OnClick");
	}
}

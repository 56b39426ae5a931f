/*
 * A button that is active only in debug builds and loads the LevelStatsMenu scene when clicked.
 */
using UnityEngine;

public class ButtonSkipLevel : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if(Debug.isDebugBuild == false)
		{
			gameObject.SetActive(false);
		}
	}

	void OnClick()
	{
		PlayerProfile.m_loadingHandler.load("LevelStatsMenu", false);
	}
	
}

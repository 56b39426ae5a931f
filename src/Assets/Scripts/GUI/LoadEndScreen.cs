/*
 * When the player came from the stats menu, replaces this UITexture's image with the end-screen
 * texture loaded from Resources. It then clears the flag so the swap happens only once.
 */
using UnityEngine;

public class LoadEndScreen : MonoBehaviour {

	public string m_strEndScreenPath = "endscreen_01";

	void Awake () {
		if(PlayerProfile.m_bWasInStatsMenu)
		{
			Texture2D uiTexture =  Resources.Load(m_strEndScreenPath) as Texture2D;
			
			UITexture uiImage = GetComponent<UITexture>();
			uiImage.mainTexture = uiTexture;
			
			PlayerProfile.m_bWasInStatsMenu = false;
		}
	}
}

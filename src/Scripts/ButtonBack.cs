/*
 * Loads a configured scene on click, but only once the shared loading handler has finished.
 * Leaving the achievements screen goes back to the level stats screen if that screen was the entry
 * point.
 */
using UnityEngine;

public class ButtonBack : MonoBehaviour
{


	#region Variables
    public string m_strSceneToLoad;
	#endregion Variables

	
	#region Functions
	//- public -----------------------------------------------------------------
    public void loadScene()
    {
        // Clicks while a load is still running are ignored, with no sound.
        if ( PlayerProfile.m_loadingHandler.m_handlerStatus == LoadingHandler.HandlerStatus.Finished )
        {
            PlayerProfile.m_buttonClickSound.click();

            // back from achievements to the stats menu
            if ( Application.loadedLevelName == "AchievementsMenu" && PlayerProfile.m_bWasInStatsMenu )
            {
                m_strSceneToLoad = "LevelStatsMenu";
                // Clearing the flag makes the redirect happen once, but the new scene name stays
                // in this field for later clicks on this component.
                PlayerProfile.m_bWasInStatsMenu = false;
            }

            PlayerProfile.m_loadingHandler.load( m_strSceneToLoad, false );
        }
    }

	//- private ----------------------------------------------------------------
	void OnClick()
	{
        loadScene();
	}


	#endregion Functions
}

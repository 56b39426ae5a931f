/*
 * Copies its stats-menu flag to the player profile on Awake and again on click, then loads the
 * named level through the loading handler; a click with no level name does nothing.
 */
using UnityEngine;

public class LoadLevelSoonOnClick : MonoBehaviour
{

    #region Variables
    public string levelName = "";
    public string levelNameDemo = "";
    public bool m_bWasInStatsMenu;
    #endregion Variables


    #region Functions
    //- public -----------------------------------------------------------------
    //- private ----------------------------------------------------------------
    void Awake()
    {
        PlayerProfile.m_bWasInStatsMenu = m_bWasInStatsMenu;
    }

    void OnClick()
    {
        if ( !string.IsNullOrEmpty( levelName ) )
        {
            // Set again here because ButtonBack can clear the shared flag after this Awake has
            // run.
            PlayerProfile.m_bWasInStatsMenu = m_bWasInStatsMenu;
            PlayerProfile.m_loadingHandler.load( levelName, false );
        }
    }
    #endregion Functions
}

/*
 * Adds keyboard navigation between world-map level buttons. At Awake it asks DrawMapButtonLines
 * for the previous and next buttons of its level and sets them as the left and right targets. When
 * a key moves the selection, the move goes through only if the target level is reachable, and the
 * balloon moves with it. Otherwise it plays the error sound and skips the base selection change.
 */
using UnityEngine;


public class MapButtonKeys : UIButtonKeys {

    #region Variables
    public MapButtonNGUI m_mapButton    = null;
    private MapButtonNGUI m_mapButtonNext = null;
    private MapButtonNGUI m_mapButtonPrev = null;
    #endregion Variables


    #region Functions
    //- public -----------------------------------------------------------------
    //- private ----------------------------------------------------------------

    void Awake()
    {
        // m_mapButton has to be assigned in the inspector; its level name is the key for the
        // neighbour lookup.
        string strLevelName = m_mapButton.strLevelName;
        m_mapButtonPrev     = DrawMapButtonLines.instance.previousButton( strLevelName );
        m_mapButtonNext     = DrawMapButtonLines.instance.nextButton( strLevelName );

        // With no neighbour at an end of the path, that side keeps its inherited target.
        if ( m_mapButtonNext != null )
            selectOnRight = m_mapButtonNext.GetComponent< UIButtonKeys >();
        if ( m_mapButtonPrev != null )
            selectOnLeft = m_mapButtonPrev.GetComponent< UIButtonKeys >();
    }

    // called when key hit
    protected override void OnSelectedObjectChanged( Direction _eDirection, GameObject _goNewSelectedGameObject )
    {
        MapButtonNGUI mapButton = null;

        // Only left and right map to neighbours; any other direction leaves mapButton null, so
        // neither the base call nor a sound happens.
        switch ( _eDirection )
        {
            case Direction.Left:
                mapButton = m_mapButtonPrev;
                break;

            case Direction.Right:
                mapButton = m_mapButtonNext;
                break;

            case Direction.None:
                break;

            default:
                break;
        }

        if ( mapButton != null )
        {
            if ( mapButton.canReachLevel )
            {
                // Hides this button's balloon and shows the target's before the base class moves
                // the selection.
                m_mapButton.onSelect( false );
                mapButton.onSelect( true );
                base.OnSelectedObjectChanged( _eDirection, _goNewSelectedGameObject );
            }
            else
            {
                PlayerProfile.m_buttonClickSound.error();
            }
        }
    }
    #endregion Functions
}

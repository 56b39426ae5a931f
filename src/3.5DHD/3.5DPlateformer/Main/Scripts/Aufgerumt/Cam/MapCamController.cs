/*
 * Places the map camera at start: it finds the last played level's button, makes a StartPOI
 * transform halfway between it and the next level's button, and passes that to setToPOI with
 * m_fDefaultDistance. Panning input comes from the Horizontal2 and Vertical2 axes.
 */
using UnityEngine;

public class MapCamController : MiCamController {
	public static MapCamController s_instance;

	public float m_fDefaultDistance;

    private Transform trans;

	protected override void Awake ()
	{
		base.Awake ();
		// Holds the latest instance; a later map camera's Awake replaces it.
		s_instance = this;
	}
	
    void Start () 
    {
        string l_strLast;
        if (Application.loadedLevelName == "WorldMap" || Application.loadedLevelName == "WorldMapDemo")
            l_strLast = PlayerProfile.m_strLastLevelWorldMap;
        else
            l_strLast = PlayerProfile.m_strLastLevelBonusMap;

        // Level numbers above 49 switch to c_strLastNormalLevel, so level 50 centres on that level
        // instead.
        if(LevelID.levelIDFromString(l_strLast).iLevelNumber > 49)
        {
            l_strLast = PlayerProfile.c_strLastNormalLevel;
        }
                
		GameObject l_GOLastLevel     = GameObject.Find (l_strLast);

        MapButtonNGUI l_lastButton = l_GOLastLevel.GetComponentInChildren<MapButtonNGUI>();

		GameObject l_GONextLevel = GameObject.Find (LevelID.strNextLevelName(l_strLast));       
        
        trans = new GameObject ("StartPOI").transform;

        trans.position = l_lastButton.transform.position;

        // With no next level or no button under it, the point stays on the last button.
        if (l_GONextLevel)
        {
            MapButtonNGUI l_nextButton = l_GONextLevel.GetComponentInChildren<MapButtonNGUI>();
            if (l_nextButton)
                trans.position += (l_nextButton.transform.position - trans.position) * 0.5f;
        }

		setToPOI (trans, m_fDefaultDistance);

		StopAllCoroutines ();
	}

    protected override Vector2 v2AxisInput()
    { // overwritten
        Vector2 l_v2Axis = Vector2.zero;
        // get input axis
        l_v2Axis.x = Input.GetAxis("Horizontal2");
        l_v2Axis.y = Input.GetAxis("Vertical2");
        return l_v2Axis;
    }
}

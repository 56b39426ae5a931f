using UnityEngine;

// the world and number of a level, from a level name "level_WW_NN" or, unless only level names are allowed, from the scene name through LevelOrder
public class LevelID
{
	private const string c_strLevelPrefix = "level_";

	private int m_iWorldNumber;
	/// <summary>
	/// -1 means "no level". It stays so when neither the name nor LevelOrder gives a number, and
	/// the warning in the constructor tests for it.
	/// </summary>
	private int m_iLevelNumber = -1;

	public int iWorldNumber
	{
		get
		{
			return m_iWorldNumber;
		}
	}

	public int iLevelNumber
	{
		get
		{
			return m_iLevelNumber;
		}
	}

	public LevelID(string _strName) : this(_strName, true)
	{
	}

	// _bOnlyLevelName: take "level_WW_NN" names only, don't look up scene names in LevelOrder
	public LevelID(string _strName, bool _bOnlyLevelName)
	{
		// By short-circuit order, LevelOrder is asked only when parsing failed, scene names are
		// allowed and LevelOrder exists.
		if(!bParseLevelName(_strName) && !_bOnlyLevelName && LevelOrder.instance != null)
		{
			// Every level found by scene name counts as the main map, so strMapName gives
			// "WorldMap" for it.
			m_iWorldNumber = (int)eLevelWorld.enumMainMap;
			m_iLevelNumber = LevelOrder.iLevelNumberFromScene(_strName);
		}
		if(m_iLevelNumber < 0)
		{
			Debug.LogWarning("LevelID: no level " + _strName);
		}
	}

	private bool bParseLevelName(string _strName)
	{
		if(_strName == null || !_strName.StartsWith(c_strLevelPrefix))
		{
			return false;
		}
		// "level_02_07" gives ["02", "07"], so world 2 and level 7; "level_2" or "level_1_2_3"
		// fail the part count.
		string[] arStrParts = _strName.Substring(c_strLevelPrefix.Length).Split('_');
		int iWorld, iLevel;
		if(arStrParts.Length != 2 || !int.TryParse(arStrParts[0], out iWorld) || !int.TryParse(arStrParts[1], out iLevel))
		{
			return false;
		}
		m_iWorldNumber = iWorld;
		m_iLevelNumber = iLevel;
		return true;
	}

	public static LevelID levelIDFromString(string _strLevelName)
	{
		return new LevelID(_strLevelName);
	}

	// the map scene a level belongs to
	public static string strMapName(string _strLevelName)
	{
		if(new LevelID(_strLevelName, false).iWorldNumber == (int)eLevelWorld.enumBonusMap)
		{
			return "BonusMap";
		}
		return "WorldMap";
	}

	// "level_WW_NN" of the level after the given one
	public static string strNextLevelName(string _strLevelName)
	{
		LevelID levelID = new LevelID(_strLevelName);
		// "level_02_07" gives "level_02_08". A name that does not parse has world 0 and level -1,
		// so it gives "level_00_00".
		return c_strLevelPrefix + levelID.iWorldNumber.ToString("00") + "_" + (levelID.iLevelNumber + 1).ToString("00");
	}
}

/*
 * Shows a map button's label, computed by strLevelNumber from the button's level name. Optional
 * levels are left out of their area's numbering. Each optional level is labeled with its area and
 * a letter that counts the optional levels before it in that area.
 */
using UnityEngine;

public class LevelNumber : MonoBehaviour {
	
	public MapButtonNGUI m_mapButton;
	
	public void Start()
	{
		GetComponent<UILabel>().text = strLevelNumber(m_mapButton.strLevelName);
	}
	
	public static string strLevelNumber(string _strLevelName)
	{
		int iLevelNumber = new LevelID(_strLevelName, false).iLevelNumber;
		int iAreaOfLevel = LevelOrder.iAreaOfLevel(iLevelNumber);
		
		int iAccumulatedValue = 0;
		for(int i = 0; i < iAreaOfLevel; ++i)
		{
			iAccumulatedValue += LevelOrder.instance.m_arIntAreaLength[i];
		}
		int iAreaLength = LevelOrder.instance.m_arIntAreaLength[iAreaOfLevel];
		
		// Counts optional levels from the area's first level up to this one. In an area starting
		// at 0 with level 3 optional, level 5 uses index 4 and becomes 1-5, while level 3 becomes
		// 1-A.
		int iSubtractionRest = 0;
		for(int i = iAccumulatedValue; i < (iLevelNumber); ++i)
		{
			if(PlayerProfile.bLevelOptional(i))
			{
				++iSubtractionRest;
			}
		}
		
		string strRes;
		if(PlayerProfile.bLevelOptional(iLevelNumber))
		{
			strRes = (iAreaOfLevel+1).ToString() + "-" + intToLetter(iSubtractionRest);
		}
		else
		{
			strRes = LevelOrder.strAreaLevelName(iLevelNumber - iSubtractionRest);
		}
		
		return strRes;
	}
	
	private static string intToLetter(int _i)
	{
		switch(_i)
		{
		case 0:
			return "A";
		case 1:
			return "B";
		case 2:
			return "C";
		case 3:
			return "D";
		default:
			return "ERROR";
		}
	}
	
	/// <summary>
	/// Subtracts the number of optional levels listed below the given number. The scan stops at the
	/// first entry that is not below it, so it relies on listOptionalLevels being ascending;
	/// entries 3 and 8 map level 5 to 4.
	/// </summary>
	public static int iUpdateLevelNumber(int _iLevelNumber)
	{
		int iIndex = 0;
		while(iIndex < PlayerProfile.listOptionalLevels.Count && PlayerProfile.listOptionalLevels[iIndex] < _iLevelNumber)
		{
			++iIndex;
		}
		
		return _iLevelNumber - iIndex;
	}
}

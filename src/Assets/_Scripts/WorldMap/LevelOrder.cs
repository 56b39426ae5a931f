/*
 * Persistent singleton holding the scene order and the number of levels in each area. Its static
 * helpers turn a scene name or level index into an order name, a zero-based area number, or an
 * area-level label such as 2-3.
 */
using UnityEngine;

public class LevelOrder : MiSingletonKeeper<LevelOrder> {
	public World m_world;
	public string[] m_arStrLevels;
	
	public int[] m_arIntAreaLength;

	public static string strLevelOrderName(string _strScene)
	{
		int iOrderIndex = instance.m_arStrLevels.IndexOf(_strScene);
		return ("level_00_" + strLevelNumber(iOrderIndex));
	}
	public static int iLevelNumberFromScene(string _strScene)
	{
		return instance.m_arStrLevels.IndexOf(_strScene);
	}
	/// <summary>
	/// Pads single digits with a zero, so index 7 gives level_00_07.
	/// </summary>
	private static string strLevelNumber(int _iLevelNumber)
	{
		string res = _iLevelNumber.ToString();
		if(res.Length < 2)
		{
			res = "0" + res;
		}
		return res;
	}
	public static string strAreaLevelName(int _indexOfLevel, LevelOrder _instance = null)
	{
		if(_instance == null)
		{
			_instance = instance;
		}
		
		int iArea = 0;
		// Subtracts area lengths until the index falls inside one area. With lengths 10 and 12,
		// index 13 gives 2-4. An index past every area keeps counting in one area number beyond
		// the last.
		while(iArea < _instance.m_arIntAreaLength.Length && _indexOfLevel >= _instance.m_arIntAreaLength[iArea])
		{
			_indexOfLevel -= _instance.m_arIntAreaLength[iArea];
			++iArea;
		}
		return (iArea+1).ToString() + "-" + (_indexOfLevel+1).ToString();
	}
	
	/// <summary>
	/// Uses the same walk as strAreaLevelName but returns the zero-based area. Indexes past every
	/// area return the area count.
	/// </summary>
	public static int iAreaOfLevel(int _indexOfLevel)
	{
		int iArea = 0;
		while(iArea < instance.m_arIntAreaLength.Length
		      && _indexOfLevel >= instance.m_arIntAreaLength[iArea])
		{
			_indexOfLevel -= instance.m_arIntAreaLength[iArea];
			++iArea;
		}
		return iArea;
	}
}

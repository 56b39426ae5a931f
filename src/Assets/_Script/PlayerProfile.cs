/*
 * Keeps the player's progress as static state that every scene reads and writes: level records,
 * per-world progress, stars, shop prices, lifetime totals and achievement flags. Data moves in and
 * out as one SaveDataPlayer snapshot. pasteData loads a snapshot into the fields, and copyData
 * builds one from them, which saveToLocal and saveToDisc hand to SaveLoad or GPGSSaveLoad. At
 * startup LoadPlayerProfile fills the fields, either from a saved snapshot or through reset plus
 * its inspector defaults, and then sets m_bLoaded. Level queries turn a level name into a LevelID
 * and index m_arraySaveDataLevel by its level number, so that array must be loaded before any of
 * them runs.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PlayerProfile
{
	// const
	public const int c_iNormalLevels = 50;
	public const string c_strLastNormalLevel = "level_00_49";
	public const int c_iLastBonusLevel = 51;
	public const string c_strLastBonusLevel = "level_01_50";
	/// <summary>
	/// LoadPlayerProfile compares a loaded profile's version with this value. On a match it resets
	/// all highscores and stamps the current version, so changing this value changes which saves
	/// get reset.
	/// </summary>
	public const string m_strOldVersion = "old"; // don't change

	// static var 
	public static LoadingHandler m_loadingHandler;
	public static UpdateAchievements m_updateAchievements;
	public static ButtonClickSound m_buttonClickSound;

	// var
	public static bool m_bLoaded = false;
	public static bool m_bSoundOn = true;
	public static int m_iLevelProgress = 0;
	public static int[] m_arrayIntLevelProgress = null;
	public static int m_iSkinsUnlocked = 0;
	public static int m_iStars = 0;
	public static int m_iTotalStars = 0;
	/// <summary>
	/// Starts empty rather than null. LoadPlayerProfile.Awake copies its inspector price list into
	/// it before any profile is loaded.
	/// </summary>
	public static int[] m_arrayIntPriceShop = new int[0];
	public static int[] m_arrayIntPrice = null;
	public static int[] m_arrayIntSkinProgress = null;
	public static float m_fTotalDistance = 0.000f;
	public static int m_iTotalWind = 0;
	public static int m_iTotalTornados = 0;
	public static float m_fTotalPlayTime = 0.0f;
	public static int m_iTotalDeaths = 0;
    public static SaveDataLvl[] m_arraySaveDataLevel = null;
	public static SaveDataAchievement[] m_arraySaveDataAchievements = null;
	public static AchievementBrabeTia[] m_arrayAchievements = null;
	public static float[] m_arrayLevelTimes = null;
	public static bool m_bWasInStatsMenu = false;
	public static Pair<bool, string> m_pairGotoWorldMapForce = new Pair<bool, string>(false, string.Empty);
	public static Pair<bool, int> m_pairUnlockedSkin = new Pair<bool, int>(false, 0);
	public static List<int> m_lUnlockedSkins = new List<int>();

	// infinity
	public static int m_iLastLevel; // e.g. 0 or 10
	public static string m_strLastLevelWorldMap;
	public static string m_strLastLevelBonusMap;

	/// <summary>
	/// addOptionalLevel keeps this list sorted and free of duplicates.
	/// </summary>
	private static List<int> m_listOptionalLevels = new List<int>();

	/// <summary>
	/// Returns the live list, not a copy, so a caller that changes it changes the profile's state.
	/// </summary>
	public static List<int> listOptionalLevels
	{
		get { return m_listOptionalLevels; }
	}

	// constants
	public static int m_iMaxWinds = 8;
	public static int m_iMaxFingers = 3;
	public static int m_iShadowPositionSetterUpdateStart = 0;
	public static bool m_bGodMode = false;
	/// <summary>
	/// Starts as the running build's version, and pasteData replaces it with the saved version.
	/// </summary>
	public static string m_strVersion = MenuStrings.strVersion;
	public static string m_strLanguage = "None";

	/// <summary>
	/// Puts the profile back to a fresh-start state and takes the language from the device's system
	/// language. Level records, prices and achievement arrays become null, so a caller must assign
	/// them before any level query or save. m_arrayIntLevelProgress, m_arrayLevelTimes and
	/// m_bLoaded are left as they are.
	/// </summary>
	public static void reset()
	{
		m_iLevelProgress = 0;
		m_iLastLevel = 0;
		m_strLastLevelWorldMap = "level_00_00";
		m_strLastLevelBonusMap = "level_01_46";
		m_iSkinsUnlocked = 0;
		m_iStars = 0;
		m_iTotalStars = 0;
		m_arrayIntPrice = null;
		m_arrayIntSkinProgress = null;
		m_fTotalDistance = 0.000f;
		m_iTotalWind = 0;
		m_iTotalTornados = 0;
		m_fTotalPlayTime = 0.0f;
		m_iTotalDeaths = 0;
		m_arraySaveDataLevel = null;
        m_arraySaveDataAchievements = null;
		m_arrayAchievements = null;
		m_bWasInStatsMenu = false;
		m_strLanguage = Application.systemLanguage.ToString();
	}

	/// <summary>
	/// The level number from LevelID is used directly as the array index, so a level number past
	/// the end of the array throws.
	/// </summary>
	public static int iLevelStars(string _strLevelName)
	{
		LevelID levelID = new LevelID(_strLevelName);
		return m_arraySaveDataLevel[levelID.iLevelNumber].m_iHighscore;
	}

	public static void unlockLevel(string _strLevelName)
	{
		LevelID levelID = new LevelID(_strLevelName);
		// bLevelUnlocked treats an unlock value of zero as unlocked.
		m_arraySaveDataLevel[levelID.iLevelNumber].m_iUnlockValue = 0;
	}

	public static void unlockAllLevels()
	{
		for(int i = 0 ; i < m_arraySaveDataLevel.Length ; ++i)
		{
			m_arraySaveDataLevel[i].m_iUnlockValue = 0;
		}
	}

	public static int iLevelUnlockValue(string _strLevelName)
	{
		LevelID levelID = new LevelID(_strLevelName);
		return m_arraySaveDataLevel[levelID.iLevelNumber].m_iUnlockValue;
	}

	public static bool bLevelUnlocked(string _strLevelName)
	{
		LevelID levelID = new LevelID(_strLevelName);
		return m_arraySaveDataLevel[levelID.iLevelNumber].m_iUnlockValue == 0;
	}

	public static bool bLevelOptional(string _strLevelName){
		LevelID levelID = new LevelID(_strLevelName);
		return m_listOptionalLevels.Contains(levelID.iLevelNumber);
	}

	public static bool bLevelOptional(int _iLevelNumber){
		return m_listOptionalLevels.Contains(_iLevelNumber);
	}

	public static void addOptionalLevel(string _strLevelName)
	{
		LevelID levelID = new LevelID(_strLevelName);

		if (!m_listOptionalLevels.Contains(levelID.iLevelNumber)){
			m_listOptionalLevels.Add(levelID.iLevelNumber);
			m_listOptionalLevels.Sort();
		}
	}

	/// <summary>
	/// True when the player's current stars reach the level's unlock value. For example, 12 stars
	/// against an unlock value of 10 gives true, and against 15 gives false. The world number is
	/// only checked against the bounds of the progress array; the record itself is looked up by
	/// level number.
	/// </summary>
	public static bool bCanUnlockLevel(string _strLevelName)
	{
		LevelID levelID = new LevelID(_strLevelName);

		if (levelID.iWorldNumber < m_arrayIntLevelProgress.Length)
		{
			return m_iStars >= m_arraySaveDataLevel[levelID.iLevelNumber].m_iUnlockValue;
		}
		return false;
	}

	/// <summary>
	/// Each world's progress entry holds the highest level number reached in that world. With
	/// progress 5 in world 0, levels up to 5 are accessible and level 6 is not. A world number
	/// beyond the progress array gives false.
	/// </summary>
	public static bool bCanAccessLevel(string _strLevelName)
	{
		LevelID levelID = new LevelID(_strLevelName);

		if (levelID.iWorldNumber < m_arrayIntLevelProgress.Length)
		{
			return m_arrayIntLevelProgress[levelID.iWorldNumber] >= levelID.iLevelNumber;
		}
		return false;
	}

	/// <summary>
	/// Unlike bCanAccessLevel, this does not check the world number against the array bounds.
	/// </summary>
	public static bool bIsCurrentLevel(string _strLevelName)
	{
		LevelID levelID = new LevelID(_strLevelName);
		return m_arrayIntLevelProgress[levelID.iWorldNumber] == levelID.iLevelNumber;
	}

	/// <summary>
	/// Returns false when the records are missing, the index is out of range, the record is null or
	/// the star type matches no case.
	/// </summary>
	public static bool bGotLevelStar(string _strLevelName, LevelStar.LevelStarType _levelStarType)
	{
		LevelID levelID = new LevelID(_strLevelName);
		int iLevelID = levelID.iLevelNumber;

		if (m_arraySaveDataLevel != null &&
			m_arraySaveDataLevel.Length > iLevelID &&
			m_arraySaveDataLevel[iLevelID] != null )
        {
	        switch (_levelStarType)
	        {
				case LevelStar.LevelStarType.Collectables:
					return m_arraySaveDataLevel[iLevelID].m_bStarBonus;
				case LevelStar.LevelStarType.Damage:
					return m_arraySaveDataLevel[iLevelID].m_bStarDamage;
				case LevelStar.LevelStarType.Time:
					return m_arraySaveDataLevel[iLevelID].m_bStarTime;
	        }
		}

		return false;
	}

	// SaveData

	public static void pasteData(SaveDataPlayer _saveDataPlayer)
	{
		// A null snapshot leaves every field unchanged. Array fields are taken by reference, so
		// the profile and the snapshot share the same arrays afterwards. Achievement objects,
		// level times, skin progress and the loaded flag are not touched.
		if (_saveDataPlayer == null)
		{
			return;
		}
		m_iLevelProgress = _saveDataPlayer.m_iLevelProgress;
		m_iLastLevel = _saveDataPlayer.m_iLastLevel;
		m_arrayIntLevelProgress = _saveDataPlayer.m_arrayIntLevelProgress;
		m_strLastLevelWorldMap = _saveDataPlayer.m_strLastLevelWorldMap;
		m_strLastLevelBonusMap = _saveDataPlayer.m_strLastLevelBonusMap;
		m_iSkinsUnlocked = _saveDataPlayer.m_iSkinsUnlocked;
		m_iStars = _saveDataPlayer.m_iStars;
		m_iTotalStars = _saveDataPlayer.m_iTotalStars;
		m_arrayIntPrice = _saveDataPlayer.m_arrayIntPrice;
		m_fTotalDistance = _saveDataPlayer.m_fTotalDistance; 
		m_iTotalWind = _saveDataPlayer.m_iTotalWind; 
		m_iTotalTornados = _saveDataPlayer.m_iTotalTornados;
		m_fTotalPlayTime = _saveDataPlayer.m_fTotalPlayTime; 
		m_iTotalDeaths = _saveDataPlayer.m_iTotalDeaths;
		m_arraySaveDataLevel = _saveDataPlayer.m_arraySaveDataLevel;
		m_arraySaveDataAchievements = _saveDataPlayer.m_arraySaveDataAchievements;
		m_strVersion = _saveDataPlayer.m_strVersion;
		m_strLanguage = _saveDataPlayer.m_strLanguage;
	}

	/// <summary>
	/// Builds a snapshot with the same fields pasteData reads. Arrays are shared, not copied, so
	/// later element changes in the profile also show in a snapshot that is still held.
	/// m_arrayIntSkinProgress is not included.
	/// </summary>
	public static SaveDataPlayer copyData()
	{
		return new SaveDataPlayer
		{
			m_iLevelProgress	= m_iLevelProgress,
			m_iLastLevel = m_iLastLevel,									// int		m_iLastLevel;
			m_arrayIntLevelProgress	= m_arrayIntLevelProgress,
			m_strLastLevelWorldMap = m_strLastLevelWorldMap,				// string	m_strLastLevelWorldMap;
			m_strLastLevelBonusMap = m_strLastLevelBonusMap,				// string	m_strLastLevelBonusMap;
			m_iSkinsUnlocked	= m_iSkinsUnlocked,
			m_iStars			= m_iStars,									// int		m_iStars;
			m_iTotalStars = m_iTotalStars,									// int		m_iTotalStars;
			m_arrayIntPrice		= m_arrayIntPrice,
			m_fTotalDistance	= m_fTotalDistance,							// float	m_fTotalDistance;
			m_iTotalWind		= m_iTotalWind,								// int		m_iTotalWind;
			m_iTotalTornados	= m_iTotalTornados,							// int		m_iTotalTornados;
			m_fTotalPlayTime	= m_fTotalPlayTime,							// float	m_fTotalPlayTime
			m_iTotalDeaths		= m_iTotalDeaths,
			m_arraySaveDataLevel = m_arraySaveDataLevel,					// SaveDataLvl	m_arraySaveDataLevel
			m_arraySaveDataAchievements = m_arraySaveDataAchievements,
			m_strVersion		= m_strVersion,
			m_strLanguage		= m_strLanguage
		};
	}

	public static void saveToDisc()
	{
		// Hands the snapshot to GPGSSaveLoad.MergeAndSave with the update flag set; saveToLocal
		// passes it to SaveLoad.Save instead.
		GPGSSaveLoad.MergeAndSave<SaveDataPlayer>(PlayerProfile.copyData(), "PlayerProfile",_bUpdate:true);
	}

	public static void saveToLocal()
	{
		SaveLoad.Save<SaveDataPlayer>(PlayerProfile.copyData(), "PlayerProfile", false);
	}

	/// <summary>
	/// Checks achievement i only if both parallel entries exist and it is not yet achieved. Each
	/// subtype is compared with its own lifetime total, and the first subtype whose total reaches
	/// m_iCondition marks the achievement achieved and sets its progress. Returns true only when
	/// the achievement was newly achieved and reported.
	/// </summary>
	public static bool updateAchievement(int i)
	{
		bool bReport = false;

        if (m_arrayAchievements[i] != null &&
            m_arraySaveDataAchievements[i] != null &&
            m_arraySaveDataAchievements[i].m_bAchieved == false)
        {
            if (m_arrayAchievements[i] is AchievementWind &&
                m_iTotalWind >= m_arrayAchievements[i].m_iCondition)
            {
                achieved(i);
                m_arrayAchievements[i].iProgress = m_iTotalWind;
				bReport = true;
            }
            else if (m_arrayAchievements[i] is AchievementDistance &&
                     m_fTotalDistance >= m_arrayAchievements[i].m_iCondition)
            {
                achieved(i);
                // Distance and play time are floats, so they are rounded before they become
                // progress.
                m_arrayAchievements[i].iProgress = Mathf.RoundToInt(m_fTotalDistance);
				bReport = true;
            }
            else if (m_arrayAchievements[i] is AchievementTwister &&
                     m_iTotalTornados >= m_arrayAchievements[i].m_iCondition)
            {
                achieved(i);
                m_arrayAchievements[i].iProgress = m_iTotalTornados;
				bReport = true;
            }
            else if (m_arrayAchievements[i] is AchievementTime &&
                     m_fTotalPlayTime >= m_arrayAchievements[i].m_iCondition)
            {
                achieved(i);
                m_arrayAchievements[i].iProgress = Mathf.RoundToInt(m_fTotalPlayTime);
				bReport = true;
            }
            else if (m_arrayAchievements[i] is AchievementProgress &&
                     m_arrayIntLevelProgress[0] >= m_arrayAchievements[i].m_iCondition)
            {
                achieved(i);
                // Progress achievements look only at world 0's progress entry.
                m_arrayAchievements[i].iProgress = m_arrayIntLevelProgress[0];
				bReport = true;
            }
            else if (m_arrayAchievements[i] is AchievementStars &&
                     m_iTotalStars >= m_arrayAchievements[i].m_iCondition)
            {
                achieved(i);
                m_arrayAchievements[i].iProgress = m_iTotalStars;
				bReport = true;
            }

			// report achievement
			if (bReport){

				// The ID is stored before reporting so the callback can name it in its log.
				string achievementName = m_arrayAchievements[i].strID();
				s_strAchievementID = achievementName;
				Debug.Log("Report Achievment "+achievementName);

				// The reported percent is progress divided by condition, times 100. For example,
				// 1200 wind against a condition of 1000 gives 120, so the value can exceed 100
				// when the total overshoots.
				Social.ReportProgress(achievementName,100.0f*( (float)m_arrayAchievements[i].iProgress / (float)m_arrayAchievements[i].m_iCondition ), achievementCallback);
			}
		}

		return bReport;
	}

	private static string s_strAchievementID;

	/// <summary>
	/// Takes the achievement ID from the response and forwards success, the negation of IsError, to
	/// the bool overload.
	/// </summary>
	private static void achievementCallback(AGSUpdateAchievementResponse _response){
		
		s_strAchievementID = _response.achievementId;

		achievementCallback( !_response.IsError());																							 
    }


    /// <summary>
    /// Passed to Social.ReportProgress. It only logs, using the ID last stored in
    /// s_strAchievementID.
    /// </summary>
    private static void achievementCallback(bool _bSuccess)
    {
		if (_bSuccess){
			Debug.Log("Refreshed " + s_strAchievementID);
		}
		else
		{
			Debug.Log("Failed to report " + s_strAchievementID);
		}
    }

    /// <summary>
    /// Marks every achievement whose title enum value equals _iAchievement as achieved at
    /// _reportTime, in both the runtime array and the save-data array. Entries already achieved
    /// keep their earlier date. Unlike achieved, this shows nothing on screen.
    /// </summary>
    public static void setAchievement(int _iAchievement, System.DateTime _reportTime)
    {
        for (int i = 0; i < m_arrayAchievements.Length; ++i)
        {
            if (_iAchievement == (int)m_arrayAchievements[i].m_enumStringTitle &&
                 m_arrayAchievements[i].bAchieved == false)
            {
                m_arraySaveDataAchievements[i].m_bAchieved = true;
                m_arrayAchievements[i].bAchieved = true;
                m_arraySaveDataAchievements[i].m_dateTime = _reportTime;
                m_arrayAchievements[i].m_dateTime = _reportTime;
            }
        }
    }

    /// <summary>
    /// Sets both parallel entries for index i to achieved with the current local time, then asks
    /// m_updateAchievements to display the achievement. That handler must therefore be set before
    /// any achievement is earned.
    /// </summary>
    private static void achieved(int i){
    	m_arraySaveDataAchievements[i].m_bAchieved = true;
	    m_arrayAchievements[i].bAchieved = true;
	    m_arraySaveDataAchievements[i].m_dateTime = System.DateTime.Now;
	    m_arrayAchievements[i].m_dateTime = System.DateTime.Now;
	    m_updateAchievements.ShowAchievement(m_arrayAchievements[i]);
    }

    /// <summary>
    /// Clears only highscores and skips null records; unlock values and star flags stay as they
    /// are.
    /// </summary>
    public static void resetScores()
    {
        for (int i = 0; i < m_arraySaveDataLevel.Length; ++i)
        {
			if (m_arraySaveDataLevel[i] != null){
            	m_arraySaveDataLevel[i].m_iHighscore = 0;
			}
        }
    }

	/// <summary>
	/// Looks the level up through LevelID.levelIDFromString, unlike the other queries, and returns
	/// the record's collectables star flag.
	/// </summary>
	public static bool bFinishedLevel(string _strLevelName)
	{
		LevelID id = LevelID.levelIDFromString(_strLevelName);
		return m_arraySaveDataLevel[id.iLevelNumber].m_bStarBonus;
	}

	/// <summary>
	/// Pads a single digit to two. For example, 7 gives "level_00_07" and 12 gives "level_00_12";
	/// only world 00 names are produced.
	/// </summary>
	public static void setLastLevel(int _i)
	{
		string str = _i.ToString();
		if (str.Length == 1)
		{
			// add zero in front
			str = "0" + str;
		}
		m_strLastLevelWorldMap = ("level_00_" + str);
	}
}

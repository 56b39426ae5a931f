using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene component that fills the static PlayerProfile from the local save, or from its inspector
/// defaults when none exists, and merges cloud data once sign-in succeeds.
/// </summary>
public class LoadPlayerProfile : MonoBehaviour
{
	public static LoadPlayerProfile defaultLoadProfile;

	public int[] m_arrayIntPriceShop;

	public int m_iSkinsUnlocked;

	public int m_iStars;

	public int[] m_arrayIntLevelProgress;

    public SaveDataLvl[] m_arraySaveDataLevel;

	public AchievementBrabeTia[] m_arrayAchievements;

	public float[] m_arrayLevelTimes;

	void Awake()
	{
		// Copies the elements, so later writes to the static prices leave this component's array
		// unchanged.
		PlayerProfile.m_arrayIntPriceShop = new int[m_arrayIntPriceShop.Length];
		m_arrayIntPriceShop.CopyTo(PlayerProfile.m_arrayIntPriceShop, 0);

		// Load SaveData
		Debug.Log("Load player profile");
		SaveDataPlayer saveDataPlayer = SaveLoad.Load<SaveDataPlayer>("PlayerProfile");

		// Enable debug log for GooglePlayGames in debug builds
		if (Debug.isDebugBuild)
		{
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		}

		// activate GooglePlayGames
		GooglePlayGames.PlayGamesPlatform.Activate();

		// authenticate google service
		Social.localUser.Authenticate(processUserAuth);

		// Local data is applied here in Awake. The sign-in callback may come later and then
		// replaces it with the cloud merge.
		processSaveDataLoaded(saveDataPlayer);
	}

	public static void processUserAuth(bool _bSuccess){
		if (_bSuccess == true)
		{
			GPGSSaveLoad.Load<SaveDataPlayer>("PlayerProfile", processCloudDataLoaded);
		}
	}

	public static void processCloudDataLoaded(SaveDataPlayer _saveDataCloud){
        // Shallow snapshot: its arrays are the same objects PlayerProfile holds.
        SaveDataPlayer saveDataDevice = PlayerProfile.copyData();

        bool bMerged = false;
        SaveDataPlayer mergedSaveData = MergeHelper.getMergedSaveDataPlayer(saveDataDevice, _saveDataCloud, ref bMerged);

		// Saved before pasting, so the cloud and memory end up holding the same merged data.
		GPGSSaveLoad.Save<SaveDataPlayer>(mergedSaveData, "PlayerProfile", _bNoMerge:true);
		PlayerProfile.pasteData(mergedSaveData);
	}

	void processSaveDataLoaded(SaveDataPlayer _saveDataLoaded)
	{
		// check if something was loaded
		if (_saveDataLoaded != null)
		{
			// check for changes in exported project
			_saveDataLoaded = checkForDataChange(_saveDataLoaded);

			// copy saveDataPlayer to static PlayerProfile
			PlayerProfile.pasteData(_saveDataLoaded);

			// convert SaveDataAchievement to AchievementBrabeTia
			for (int i = 0; i < m_arrayAchievements.Length; ++i)
			{
				m_arrayAchievements[i].updateData(PlayerProfile.m_arraySaveDataAchievements[i]);
			}

			// update static data
			PlayerProfile.m_arrayAchievements = m_arrayAchievements;
			// Level times are never saved. They always come from this component.
			PlayerProfile.m_arrayLevelTimes = m_arrayLevelTimes;

			// check for version update
			checkForResetScore();

			// check for changes in the savedata 
			checkForProgressSaveChange();
		}
		// create new PlayerProfile
		else
		{
			resetPlayerProfile();
		}

		// set loaded flag
		PlayerProfile.m_bLoaded = true;

		// get the right strings
		MenuStrings.bReadLocalizedStrings(PlayerProfile.m_strLanguage);
	}

	void resetPlayerProfile()
	{
		Debug.Log("create new Player Profile");

		// reset
		PlayerProfile.reset();

		// set shop prices
		PlayerProfile.m_arrayIntPrice = m_arrayIntPriceShop;

		// all pictures off 
		PlayerProfile.m_iSkinsUnlocked = m_iSkinsUnlocked;

		// set stars of player
		PlayerProfile.m_iStars = m_iStars;

		// set levelprogress of player / first time played
		PlayerProfile.m_arrayIntLevelProgress = m_arrayIntLevelProgress;

        // set level data
        PlayerProfile.m_arraySaveDataLevel = m_arraySaveDataLevel;

		// initalize achievements
		PlayerProfile.m_arrayAchievements = m_arrayAchievements;
		PlayerProfile.m_arrayLevelTimes = m_arrayLevelTimes;

		for (int i = 0; i < m_arrayAchievements.Length; ++i)
		{
			if (m_arrayAchievements[i] != null) m_arrayAchievements[i].reset();
		}

		// initalize max count of achievments
		PlayerProfile.m_arraySaveDataAchievements = new SaveDataAchievement[m_arrayAchievements.Length];
		for (int i = 0; i < PlayerProfile.m_arraySaveDataAchievements.Length; ++i)
		{
			PlayerProfile.m_arraySaveDataAchievements[i] = new SaveDataAchievement();
		}

		// save to loacl
		PlayerProfile.saveToLocal();
	}


	/// <summary>
	/// Saved arrays only grow. Saved entries are kept and missing tail entries come from the
	/// defaults: 40 saved levels and 52 defaults give saved 0..39 plus defaults 40..51. A longer
	/// saved array stays as it is.
	/// </summary>
	SaveDataPlayer checkForDataChange(SaveDataPlayer _SaveDataPlayer)
	{
		// check for new shop items
		if (m_arrayIntPriceShop.Length != _SaveDataPlayer.m_arrayIntPrice.Length)
		{
			// expand other data arrays
			extendArray(ref _SaveDataPlayer.m_arrayIntPrice, m_arrayIntPriceShop);
		}
		// check for new levels
		if (m_arraySaveDataLevel.Length != _SaveDataPlayer.m_arraySaveDataLevel.Length)
		{
			Debug.Log("m_arraySaveDataLevel length changed");
			// expand other data arrays
			extendArray(ref _SaveDataPlayer.m_arraySaveDataLevel, m_arraySaveDataLevel);
		}

		// A null progress array is left for checkForProgressSaveChange to fill.
		if (_SaveDataPlayer.m_arrayIntLevelProgress != null &&
            m_arrayIntLevelProgress.Length != _SaveDataPlayer.m_arrayIntLevelProgress.Length)
        {
            Debug.Log("m_arrayIntLevelProgress length changed");
            // expand other data arrays
            extendArray(ref _SaveDataPlayer.m_arrayIntLevelProgress, m_arrayIntLevelProgress);
        }
		// check for new achievements
		if (m_arrayAchievements.Length != _SaveDataPlayer.m_arraySaveDataAchievements.Length)
		{
			SaveDataAchievement[] arrayNewAchievements = new SaveDataAchievement[m_arrayAchievements.Length];
			for (int i = 0; i < arrayNewAchievements.Length; ++i)
			{
				arrayNewAchievements[i] = new SaveDataAchievement();
			}
			extendArray(ref _SaveDataPlayer.m_arraySaveDataAchievements, arrayNewAchievements);
		}
		return _SaveDataPlayer;
	}

    /// <summary>
    /// _outArray must not be null. The result is as long as the longer of the two arrays.
    /// </summary>
    void extendArray<T>(ref T[] _outArray, T[] _newArray)
    {
        List<T> list = new List<T>(_newArray.Length);
        list.AddRange(_outArray);
        for (int i = _outArray.Length; i < _newArray.Length; ++i)
        {
            list.Add(_newArray[i]);
        }
        _outArray = list.ToArray();
    }

	void checkForResetScore()
	{
		// Only a profile whose version equals the "old" marker gets its highscores cleared. Its
		// version is replaced, so a profile saved afterwards no longer matches.
		if (PlayerProfile.m_strVersion == PlayerProfile.m_strOldVersion)
		{
			PlayerProfile.m_strVersion = MenuStrings.strVersion;
			PlayerProfile.resetScores();
		}
	}

	void checkForProgressSaveChange()
	{
		// if hard reset or player started before update 1.4.7
		if (PlayerProfile.m_arrayIntLevelProgress == null)
		{
			// Takes the defaults array by reference and moves the single-value progress into world
			// 0. The defaults need at least one entry.
			PlayerProfile.m_arrayIntLevelProgress = m_arrayIntLevelProgress;
			PlayerProfile.m_arrayIntLevelProgress[0] = PlayerProfile.m_iLevelProgress;
		}

		// if user updates from version lower than 1.4.7
		if (PlayerProfile.m_strLastLevelWorldMap == null)
		{
			// Pads to two digits: 7 gives "level_00_07", 12 gives "level_00_12".
			PlayerProfile.m_strLastLevelWorldMap = "level_00_";
			PlayerProfile.m_strLastLevelWorldMap += PlayerProfile.m_iLastLevel >= 10 ? PlayerProfile.m_iLastLevel.ToString() : "0" + PlayerProfile.m_iLastLevel;
		}
	}
}

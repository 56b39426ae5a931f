/*
 * Drives the end-of-level stats screen. Awake loads this level's save entry and resets the star
 * display. Start merges the run's results into the player profile, saves it, and then reveals the
 * stars collected this run one at a time. Awake must come before Start because updatePlayerProfile
 * writes through m_saveDataLevel, which bGetSave sets. The button callbacks set PlayerProfile
 * flags and load the next scene; loadWorldMap first checks whether newly affordable skins should
 * be shown in a popup.
 */
using UnityEngine;
using System.Collections;

public class StatsMenuManager : MonoBehaviour {

	public int m_iStars;
	public UILabel m_uiLabelLevelName;
	public LevelStatsStar[] m_arUIButtonStars;
	public UILabel m_uiLabelStarsCollected;
	public UILabel m_uiLabelStarsTotal;

	private SaveDataLvl m_saveDataLevel;
	private string m_strCurrentLevel;
	private int m_iTotalStars;
	private int m_iLevelStars;
	private float m_fStarDelay = 0.3f;
	public AudioClip m_audioClipGetStar;
	private AudioSource m_audioSource;
	private MiAudioSource m_miAudioSource;
	
	public ReactionToggle m_reactionSkinsPopup;
	
	private void Awake()
	{
		bGetSave();
		m_strCurrentLevel = LevelOrder.strLevelOrderName(InGameStats.m_strCurrentLevel);
		// Read before Start adds this run's new stars to the profile, so the label counts up from
		// the old total.
		m_iTotalStars = PlayerProfile.m_iStars;
		// The int is copied before updatePlayerProfileStars raises the highscore in Start, so
		// addTotalStar counts only stars beyond the previous best.
		m_iLevelStars = m_saveDataLevel.m_iHighscore;
		m_uiLabelLevelName.text = MenuStrings.strLevel + " " + LevelNumber.strLevelNumber(LevelOrder.strLevelOrderName(InGameStats.m_strCurrentLevel)) + ": " + MenuStrings.strArrayLevelNames[new LevelID(InGameStats.m_strCurrentLevel, false).iLevelNumber];
		m_audioSource = GetComponent<AudioSource>();
		m_miAudioSource = MiAudioSource.miAudioSource(gameObject, m_audioSource);
		resetStars();
	}
	private void Start()
	{
		updatePlayerProfile();
		StartCoroutine(countUpStars(InGameStats.iStarsCollected, m_fStarDelay));
	}

	// Bestimmt und Holt den Level-Save
	private bool bGetSave()
	{
		// Starts from a fresh SaveDataLvl so the field is usable even when the profile array is
		// missing or the level index is out of range.
		m_saveDataLevel = new SaveDataLvl();
		if(PlayerProfile.m_arraySaveDataLevel == null)
		{
			return false;
		}
		else if(InGameStats.m_levelID.iLevelNumber < PlayerProfile.m_arraySaveDataLevel.Length)
		{
			m_saveDataLevel = PlayerProfile.m_arraySaveDataLevel[InGameStats.m_levelID.iLevelNumber];
			return true;
		}
		Debug.LogError("PlayerProfile.m_arraySaveDataLevel[InGameStats.m_iLevelNumber] not valid, array lenght = " + PlayerProfile.m_arraySaveDataLevel.Length + " index = " + InGameStats.m_levelID);
		
		return false;
	}
	private void setSave()
	{
		if(PlayerProfile.m_arraySaveDataLevel == null)
		{
			return;
		}
		else if(InGameStats.m_levelID.iLevelNumber < PlayerProfile.m_arraySaveDataLevel.Length)
		{
			PlayerProfile.m_arraySaveDataLevel[InGameStats.m_levelID.iLevelNumber] = m_saveDataLevel;
		}
	}

	private void resetStars()
	{
		m_iStars = 0;
		for(int i = 0; i < m_arUIButtonStars.Length; ++i)
		{
			m_arUIButtonStars[i].activate(false);
		}
		m_uiLabelStarsCollected.text = m_iStars.ToString() + "/3";
		
		m_uiLabelStarsTotal.text = m_iTotalStars.ToString();
	}
	private void addLevelStar()
	{
		++m_iStars;
		// Caps at 3 to match the "/3" label. The button lit is index m_iStars-1, so the first star
		// lights button 0.
		m_iStars = Mathf.Min(m_iStars, 3);

		m_uiLabelStarsCollected.text = m_iStars.ToString() + "/3";
		m_arUIButtonStars[m_iStars-1].activate(true);

		m_miAudioSource.PlayOneShot(m_audioClipGetStar);
		addTotalStar();
	}
	private void addTotalStar()
	{
		// Only stars beyond the level's previous best raise the total. For example, with a
		// previous best of 1 and 3 stars this run, the total rises on the second and third star
		// only.
		if(m_iLevelStars < m_iStars)
		{
			++m_iTotalStars;
			m_iLevelStars = m_iStars;
			m_uiLabelStarsTotal.text = m_iTotalStars.ToString();
		}
	}

	/// <summary>
	/// Each pass waits the delay, adds one star and restarts itself until m_iStars reaches
	/// _iAmount. With 3 stars and 0.3 s, the stars appear at about 0.3, 0.6 and 0.9 s.
	/// StopAllCoroutines in loadWorldMap ends the chain.
	/// </summary>
	private IEnumerator countUpStars(int _iAmount, float _fDelay)
	{
		yield return new WaitForSeconds(_fDelay);
		if(m_iStars < _iAmount)
		{
			addLevelStar();
			StartCoroutine(countUpStars(_iAmount, _fDelay));
		}
	}

	private void updatePlayerProfile()
	{
		PlayerProfile.m_fTotalDistance += InGameStats.m_fTotalDistance;
		PlayerProfile.m_fTotalPlayTime += InGameStats.m_fLevelTimeNeeded;
		PlayerProfile.m_iTotalTornados += InGameStats.m_iTotalTornados;
		PlayerProfile.m_iTotalWind += InGameStats.m_iTotalWind;

		// Progress advances only when this non-optional level is at or beyond the world's progress
		// counter. The step then skips the optional levels that follow. For example, finishing
		// level 4 with levels 5 and 6 optional gives i = 3, moving progress from 4 to 7 and adding
		// 3 to the unlocked skins.
		if(PlayerProfile.m_arrayIntLevelProgress[InGameStats.m_levelID.iWorldNumber] <= InGameStats.m_levelID.iLevelNumber
		   && PlayerProfile.bLevelOptional(InGameStats.m_levelID.iLevelNumber) == false)
		{
			int i = 1;
			while(PlayerProfile.bLevelOptional(InGameStats.m_levelID.iLevelNumber + i))
			{
				++i;
			}

			PlayerProfile.m_arrayIntLevelProgress[InGameStats.m_levelID.iWorldNumber] += i;
			PlayerProfile.m_iSkinsUnlocked += i;
		}
		
		m_saveDataLevel.m_bStarBonus = true;
		PlayerProfile.m_iLastLevel = InGameStats.m_levelID.iLevelNumber;
		PlayerProfile.m_strLastLevelWorldMap = m_strCurrentLevel;
		updatePlayerProfileStars();
		updatePlayerProfileAchievements();
		updateGameCenterScore();

		// Runs last, so the write includes every profile change made above.
		PlayerProfile.saveToDisc();
	}
	private void updatePlayerProfileAchievements()
	{
		for(int i = 0; i < PlayerProfile.m_arrayAchievements.Length; ++i)
		{
			PlayerProfile.updateAchievement(i);
		}
	}
	private void updateGameCenterScore()
	{
		int iScore = 0;
		for(int i = 0; i < PlayerProfile.m_arraySaveDataLevel.Length; ++i)
		{
			iScore += PlayerProfile.m_arraySaveDataLevel[i].m_iHighscore;
		}
	}
	private void updatePlayerProfileStars()
	{
		// Raises the level's highscore to this run's star count and adds each new star to both
		// profile counters. A run with no more stars than the best adds nothing.
		while(m_saveDataLevel.m_iHighscore < InGameStats.iStarsCollected)
		{
			++PlayerProfile.m_iStars;
			++PlayerProfile.m_iTotalStars;
			++m_saveDataLevel.m_iHighscore;
		}
	}

	// ButtonCallbacks
	public void gotoShop()
	{
		PlayerProfile.m_bWasInStatsMenu = false;
		PlayerProfile.m_pairGotoWorldMapForce.first = true;
		PlayerProfile.m_pairGotoWorldMapForce.second = m_strCurrentLevel;
		PlayerProfile.m_loadingHandler.load("Shop", false);
	}
	/// <summary>
	/// Every skin whose nonzero price is now within the player's stars is unlocked. Its price is
	/// set to 0 so it is not counted again, its index is added to m_lUnlockedSkins, and the first
	/// one found is stored in m_pairUnlockedSkin. Any unlock triggers the popup and returns true.
	/// </summary>
	private bool checkForSkinsUnlocked()
	{
		int iCount = 0;
		PlayerProfile.m_pairUnlockedSkin.first = false;
		PlayerProfile.m_lUnlockedSkins.Clear();
		if(PlayerProfile.m_arrayIntPrice != null)
		{
			for(int i = 0; i < PlayerProfile.m_arrayIntPrice.Length; ++i)
			{
				if(PlayerProfile.m_arrayIntPrice[i] != 0 && PlayerProfile.m_arrayIntPrice[i] <= PlayerProfile.m_iStars)
				{				
					if(PlayerProfile.m_pairUnlockedSkin.first == false)
					{
						PlayerProfile.m_pairUnlockedSkin.first = true;
						PlayerProfile.m_pairUnlockedSkin.second = i;
					}
					PlayerProfile.m_lUnlockedSkins.Add(i);
					PlayerProfile.m_arrayIntPrice[i] = 0;
					++iCount;
				}
			}
		}
		
		if(iCount > 0)
		{
			m_reactionSkinsPopup.react();
			return true;
		}
		return false;
	}

	public void loadWorldMap()
	{
		// When the skins popup is shown the scene change is held back. A later call finds those
		// prices zeroed and proceeds.
		if(checkForSkinsUnlocked() == false)
		{	
			StopAllCoroutines();
			
			// Levels at order index 49 or beyond go to the credits instead of the map.
			if(LevelOrder.iLevelNumberFromScene(InGameStats.m_strCurrentLevel) >= 49)
			{
				PlayerProfile.m_bWasInStatsMenu = true;
				PlayerProfile.m_loadingHandler.load("Credits", false);
			}
			else
			{
				PlayerProfile.m_bWasInStatsMenu = false;
				PlayerProfile.m_loadingHandler.load(LevelID.strMapName(m_strCurrentLevel), false);
			}
		}
	}
	public void restartLevel()
	{
		PlayerProfile.m_bWasInStatsMenu = false;
		PlayerProfile.m_loadingHandler.load(InGameStats.m_strCurrentLevel, false);
	}
	public void loadAchievements()
	{
		PlayerProfile.m_bWasInStatsMenu = true;
		PlayerProfile.m_loadingHandler.load("AchievementsMenu", false);
	}
}

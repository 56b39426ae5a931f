/*
 * Collects button presses into a list and, on checkForCheats, compares exactly eight of them
 * against four fixed eight-press sequences, each of which changes PlayerProfile. The check acts
 * only while m_matShop's colour is red. Any matching sequence plays the cheat sound, and otherwise
 * the error sound plays; either way the input is cleared afterwards. The unlock methods overwrite
 * level progress, stars, highscores and the unlocked skin count in PlayerProfile directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheatMenu : MonoBehaviour {
	
    enum PressedButton { Big, Small, WindWheel, Trees };
    private List<PressedButton> m_listGodMode;
    private List<PressedButton> m_listLevels;
    private List<PressedButton> m_listStars;
    private List<PressedButton> m_listArea;
    private List<PressedButton> m_listInput;

    public Material m_matShop;
	
	public CheatMenu ()
	{
        m_listGodMode = new List<PressedButton>()
                    { PressedButton.Big, PressedButton.Big, PressedButton.Small, PressedButton.Small, 
                      PressedButton.Trees, PressedButton.WindWheel, PressedButton.Trees, PressedButton.WindWheel };
        m_listLevels = new List<PressedButton>() 
                    { PressedButton.Big, PressedButton.WindWheel, PressedButton.Big, PressedButton.WindWheel,
                      PressedButton.Trees, PressedButton.Trees, PressedButton.Trees, PressedButton.Trees };
        m_listStars = new List<PressedButton>() 
                    { PressedButton.Big, PressedButton.Small, PressedButton.Trees, PressedButton.WindWheel,
                      PressedButton.Big, PressedButton.Small, PressedButton.Trees, PressedButton.WindWheel };
        m_listArea = new List<PressedButton>() 
                    { PressedButton.Trees, PressedButton.Trees, PressedButton.Trees, PressedButton.Trees,
                      PressedButton.Trees, PressedButton.Trees, PressedButton.Trees, PressedButton.Trees };
        // Filled by the press methods, in order, and compared position by position against the
        // sequences above.
        m_listInput = new List<PressedButton>(8);
	}

    public void pressBig()
    {
        m_listInput.Add(PressedButton.Big);
    }
    public void pressSmall()
    {
        m_listInput.Add(PressedButton.Small);
    }
    public void pressWindWheel()
    {
        m_listInput.Add(PressedButton.WindWheel);
    }
    public void pressTrees()
    {
        m_listInput.Add(PressedButton.Trees);
    }
	
	public void checkForCheats()
	{
		// Returns without clearing the input, so presses made while the colour is not red stay in
		// the list.
		if (m_matShop.color != Color.red)
			return;
		
		// Any count other than eight plays the error sound and clears the input. This also
		// guarantees that inputListEquals never indexes past the end of an eight-entry sequence.
		if (m_listInput.Count != 8)
		{
			PlayerProfile.m_buttonClickSound.error();
			m_listInput.Clear();
			return;
		}
		
		// Every sequence is tested. The four lists differ, so at most one can match a given input.
		bool bSuccess = false;
		if (inputListEquals(m_listGodMode))
		{
			PlayerProfile.m_bGodMode = true;
            bSuccess = true;
		}
		if (inputListEquals(m_listLevels))
		{
			unlockLevels();
            bSuccess = true;
		}
		if (inputListEquals(m_listStars))
		{
			unlockStars();
            bSuccess = true;
		}
		if (inputListEquals(m_listArea))
		{
			unlockArea();
            bSuccess = true;
		}
        if (bSuccess)
            PlayerProfile.m_buttonClickSound.cheat();
        else
            PlayerProfile.m_buttonClickSound.error();
        m_listInput.Clear();
	}
	
	public void unlockLevels()
	{
		// Sets every progress entry to the total number of levels.
		for (int a = 0; a < PlayerProfile.m_arrayIntLevelProgress.Length; a++)
		{
			PlayerProfile.m_arrayIntLevelProgress[a] = PlayerProfile.m_arraySaveDataLevel.Length;
		}
        PlayerProfile.unlockAllLevels();
        PlayerProfile.m_iSkinsUnlocked = 50;
	}
	
	public void unlockStars()
	{
		// Grants three stars for each level and sets every level's m_iHighscore to 3.
		PlayerProfile.m_iStars = PlayerProfile.m_arraySaveDataLevel.Length * 3;
		for (int a = 0; a < PlayerProfile.m_arraySaveDataLevel.Length; a++)
		{
			PlayerProfile.m_arraySaveDataLevel[a].m_iHighscore = 3;
		}
	}
	
	public void unlockArea()
	{
		int iOldLastLevel = PlayerProfile.m_arrayIntLevelProgress[0];
        // Rounds up to the next multiple of ten, always advancing: 23 becomes 30, and 30 becomes
        // 40.
        int iNewLastLevel = iOldLastLevel + 10 - (iOldLastLevel % 10);
        PlayerProfile.m_arrayIntLevelProgress[0] = iNewLastLevel;
        PlayerProfile.m_iLastLevel = iNewLastLevel;

        // Steps back over levels that PlayerProfile.bLevelOptional marks. For example, from 30, if
        // 29 is optional and 28 is not, the loop stops at 29 and setLastLevel receives 28.
        for (; PlayerProfile.bLevelOptional(iNewLastLevel - 1); iNewLastLevel--)
        { }

        PlayerProfile.setLastLevel(iNewLastLevel - 1);
	}
	
    /// <summary>
    /// Returns true when every entry of the input equals the entry at the same index in _listCheat.
    /// An empty input also counts as a match.
    /// </summary>
    private bool inputListEquals(List<PressedButton> _listCheat)
    {
        for (int i = 0; i < m_listInput.Count; i++)
        {
            if (m_listInput[i] != _listCheat[i])
                return false;
        }
        return true;
    }
}

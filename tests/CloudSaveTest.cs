// cloud save through Google Play Games: GPGSSaveLoad's load, merge and save on the stand-in's cloud slot.
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class CloudSaveTest : GameTest
{
	/// <summary>
	/// File path of cloud slot 0. The tests write it to act as another device and read it back to
	/// check what was saved.
	/// </summary>
	static string s_strSlot { get { return PlayGamesPlatform.SlotPath(0); } }

	// another device put this profile into the cloud slot
	static void writeCloud(SaveDataPlayer _data)
	{
		// File.WriteAllBytes does not create missing folders, so the slot's folder is made first.
		Directory.CreateDirectory(Path.GetDirectoryName(s_strSlot));
		File.WriteAllBytes(s_strSlot, ProfileHost.bytes(_data));
	}

	[Fact]
	public void cloudSynchMergesMoreCloudProgressWithLowerLocalPrices()
	{
		bootToStartMenu();
		// The cloud copy has more level progress, highscores of 3 on levels 0 to 9 and 5000
		// distance. Locally, prices 1 and 2 are set to 0, so the merge must keep something from
		// each side.
		SaveDataPlayer saveCloud = ProfileHost.copy();
		saveCloud.m_arrayIntLevelProgress = new int[] { 10, 50 };
		for (int i = 0; i < 10; ++i)
			saveCloud.m_arraySaveDataLevel[i].m_iHighscore = 3;
		saveCloud.m_fTotalDistance = 5000f;
		writeCloud(saveCloud);
		PlayerProfile.m_arrayIntPrice[1] = 0;
		PlayerProfile.m_arrayIntPrice[2] = 0;

		Scenes.make<CloudSynch>("CloudSynch");
		Engine.Frames(2);
		Assert.Empty(Engine.Exceptions);
		// After two frames the load, merge and save are done and no cloud activity is left
		// running.
		Assert.False(CloudActivity.bIsActive());
		SaveDataPlayer saveLocalFile = SaveLoad.Load<SaveDataPlayer>("PlayerProfile");
		SaveDataPlayer saveCloudSlot = ProfileHost.data(File.ReadAllBytes(s_strSlot));
		// The merged result must be in memory, in the local file and in the cloud slot alike.
		foreach (SaveDataPlayer save in new SaveDataPlayer[] { PlayerProfile.copyData(), saveLocalFile, saveCloudSlot })
		{
			Assert.Equal(new int[] { 10, 50 }, save.m_arrayIntLevelProgress);
			Assert.Equal(new int[] { 0, 0, 0, 15, 20, 25, 30, 40, 50, 60, 80, 100 }, save.m_arrayIntPrice);
			// 30 is the sum of the ten highscores of 3, the same rule that gives 8 stars in
			// mergeRules.
			Assert.Equal(30, save.m_iStars);
			Assert.Equal(3, save.m_arraySaveDataLevel[9].m_iHighscore);
			Assert.Equal(5000f, save.m_fTotalDistance);
		}
	}

	[Fact]
	public void mergeRules()
	{
		DateTime dateEarly = new DateTime(2014, 1, 1), dateLate = new DateTime(2014, 6, 1);
		SaveDataPlayer saveLocal = new SaveDataPlayer
		{
			m_arrayIntLevelProgress = new int[] { 5, 50 }, m_arrayIntPrice = new int[] { 10, 0, 30 },
			m_fTotalDistance = 100f, m_fTotalPlayTime = 9f, m_iTotalWind = 4, m_iTotalTornados = 1, m_iTotalDeaths = 7, m_iStars = 99,
			m_arraySaveDataAchievements = new SaveDataAchievement[] { achievement(true, dateLate), achievement(false, default(DateTime)), achievement(true, dateLate) },
			m_arraySaveDataLevel = new SaveDataLvl[] { level(2, 0, true), level(1, 0, false), level(0, 20, false) },
			m_strLanguage = "German",
		};
		SaveDataPlayer saveCloud = new SaveDataPlayer
		{
			m_arrayIntLevelProgress = new int[] { 8 }, m_arrayIntPrice = new int[] { 0, 20, 30, 40 },
			m_fTotalDistance = 50f, m_fTotalPlayTime = 12f, m_iTotalWind = 6, m_iTotalTornados = 0, m_iTotalDeaths = 3, m_iStars = 1,
			m_arraySaveDataAchievements = new SaveDataAchievement[] { achievement(true, dateEarly), achievement(true, dateLate), achievement(false, default(DateTime)) },
			m_arraySaveDataLevel = new SaveDataLvl[] { level(1, 0, false), level(3, 0, false), level(2, 0, false), level(1, 0, true) },
			m_strLanguage = "English",
		};
		bool bMerged = false;
		SaveDataPlayer saveMerged = MergeHelper.getMergedSaveDataPlayer(saveLocal, saveCloud, ref bMerged);
		Assert.True(bMerged);
		// Progress is taken element by element at the maximum, and the longer array keeps its
		// tail: {5, 50} and {8} give {8, 50}. Prices take the minimum: {10, 0, 30} and {0, 20, 30,
		// 40} give {0, 0, 30, 40}.
		Assert.Equal(new int[] { 8, 50 }, saveMerged.m_arrayIntLevelProgress);
		Assert.Equal(new int[] { 0, 0, 30, 40 }, saveMerged.m_arrayIntPrice);
		// Each total takes the larger value: distance 100 over 50, play time 12 over 9, wind 6
		// over 4, twisters 1 over 0, deaths 7 over 3.
		Assert.Equal(new object[] { 100f, 12f, 6, 1, 7 }, new object[] { saveMerged.m_fTotalDistance, saveMerged.m_fTotalPlayTime, saveMerged.m_iTotalWind, saveMerged.m_iTotalTornados, saveMerged.m_iTotalDeaths });
		// Reached in both copies keeps the earlier date. Reached in either copy counts as reached.
		Assert.Equal(dateEarly, saveMerged.m_arraySaveDataAchievements[0].m_dateTime);
		Assert.True(saveMerged.m_arraySaveDataAchievements[1].m_bAchieved && saveMerged.m_arraySaveDataAchievements[2].m_bAchieved);
		// unlocked in both: the higher highscore and any bonus star; locked in one: the other copy
		Assert.Equal(new int[] { 2, 3, 2, 1 }, Array.ConvertAll(saveMerged.m_arraySaveDataLevel, l => l.m_iHighscore));
		Assert.True(saveMerged.m_arraySaveDataLevel[0].m_bStarBonus);
		// Stars are recounted from the highscores, 2 + 3 + 2 + 1 = 8. This ignores the 99 and 1
		// stored in the inputs, and the two bonus stars add nothing.
		Assert.Equal(8, saveMerged.m_iStars);
		Assert.Equal(8, saveMerged.m_iTotalStars);
		// The local language wins over the cloud's.
		Assert.Equal("German", saveMerged.m_strLanguage);

		// the same data twice is no merge; no cloud data leaves the local one
		SaveDataPlayer saveAgain = MergeHelper.getMergedSaveDataPlayer(saveMerged, ProfileHost.data(ProfileHost.bytes(saveMerged)), ref bMerged);
		Assert.False(bMerged);
		// With no cloud data, the very same local object comes back.
		Assert.Same(saveLocal, MergeHelper.getMergedSaveDataPlayer(saveLocal, null, ref bMerged));
	}

	[Fact]
	public void emptySlotConflictAndDelete()
	{
		bootToStartMenu();
		// The saved profile has 4 skins while memory holds 9, so a load shows up as the value
		// going back to 4.
		File.Delete(s_strSlot);
		PlayerProfile.m_iSkinsUnlocked = 4;
		PlayerProfile.saveToLocal();
		PlayerProfile.m_iSkinsUnlocked = 9;

		// an empty cloud slot loads the local file: the debug button puts the saved profile back
		Scenes.make<TestCloudLoad>("TestCloudLoad");
		// The mouse is held at GUI position (100, 100), where the debug button takes the press.
		Engine.SetMouse(new Vector3(100, Screen.height - 100, 0), true);
		Engine.Frames(2);
		Assert.Empty(Engine.Exceptions);
		Assert.Equal(4, PlayerProfile.m_iSkinsUnlocked);
		Assert.False(CloudActivity.bIsActive());

		// saving fills the empty slot
		PlayerProfile.saveToDisc();
		Engine.Frames(2);
		Assert.Equal(4, ProfileHost.data(File.ReadAllBytes(s_strSlot)).m_iSkinsUnlocked);

		// another device saved meanwhile: a save meets the conflict and merges, in memory and in the slot
		SaveDataPlayer saveOther = ProfileHost.copy();
		saveOther.m_iTotalWind = 300;
		writeCloud(saveOther);
		// Save is called directly so it meets the slot just written. After one frame, the other
		// device's wind of 300 is in memory, in the slot and in the local file.
		GPGSSaveLoad.Save<SaveDataPlayer>(PlayerProfile.copyData(), "PlayerProfile");
		Engine.Frame();
		Assert.Equal(300, PlayerProfile.m_iTotalWind);
		Assert.Equal(300, ProfileHost.data(File.ReadAllBytes(s_strSlot)).m_iTotalWind);
		Assert.Equal(300, SaveLoad.Load<SaveDataPlayer>("PlayerProfile").m_iTotalWind);

		// delete: the next start makes a new profile
		GPGSSaveLoad.Delete<SaveDataPlayer>(null, "PlayerProfile");
		Engine.Frame();
		Assert.Null(SaveLoad.Load<SaveDataPlayer>("PlayerProfile"));
		// After the delete, the restart logs a new profile and m_iSkinsUnlocked is back at 1.
		ProfileHost.restart();
		Assert.Contains("create new Player Profile", Engine.Log);
		Assert.Equal(1, PlayerProfile.m_iSkinsUnlocked);
	}

	/// <summary>
	/// An achievement not reached is given default(DateTime).
	/// </summary>
	static SaveDataAchievement achievement(bool _bAchieved, DateTime _date)
	{
		SaveDataAchievement data = new SaveDataAchievement();
		data.m_bAchieved = _bAchieved;
		data.m_dateTime = _date;
		return data;
	}

	/// <summary>
	/// mergeRules uses an unlock value of 0 for a level unlocked and 20 for one still locked.
	/// </summary>
	static SaveDataLvl level(int _iHighscore, int _iUnlockValue, bool _bStarBonus)
	{
		SaveDataLvl data = new SaveDataLvl();
		data.m_iHighscore = _iHighscore;
		data.m_iUnlockValue = _iUnlockValue;
		data.m_bStarBonus = _bStarBonus;
		return data;
	}
}

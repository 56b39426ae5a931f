// the player profile saved to PlayerProfile.sav and loaded back by LoadPlayerProfile at the next start.
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

// the host side shared by the profile, cloud and achievement tests
public static class ProfileHost
{
	// the app ends and starts again: the engine and the profile in memory are gone, the data folder stays
	public static void restart()
	{
		// the engine, the music flag and the static profile are cleared, and level progress is
		// nulled so the next boot has to rebuild it from the save file
		Engine.Reset();
		StaticMusic.m_bMusicLoaded = false;
		PlayerProfile.reset();
		PlayerProfile.m_arrayIntLevelProgress = null;
		GameTest.bootToStartMenu();
	}

	/// <summary>
	/// the XML form of a SaveDataPlayer made by XmlSerializer; data turns such bytes back into an
	/// object
	/// </summary>
	public static byte[] bytes(SaveDataPlayer _data)
	{
		MemoryStream stream = new MemoryStream();
		new XmlSerializer(typeof(SaveDataPlayer)).Serialize(stream, _data);
		return stream.ToArray();
	}

	public static SaveDataPlayer data(byte[] _arBytes)
	{
		return (SaveDataPlayer)new XmlSerializer(typeof(SaveDataPlayer)).Deserialize(new MemoryStream(_arBytes));
	}

	// a deep copy of the profile in memory, as another device would hold it
	public static SaveDataPlayer copy()
	{
		// copyData's result sent through XML and back, so the copy shares no arrays with the
		// profile in memory
		return data(bytes(PlayerProfile.copyData()));
	}
}

public class PlayerProfileTest : GameTest
{
	[Fact]
	public void profileSavedBySaveToDiscIsWhatTheNextStartLoads()
	{
		bootToStartMenu();
		// read before the restart to show the restart keeps it
		string strFirstStart = PlayerPrefs.GetString("firstStartTime");
		PlayerProfile.m_arraySaveDataLevel[0].m_iHighscore = 3;
		PlayerProfile.m_arraySaveDataLevel[0].m_bStarBonus = true;
		PlayerProfile.m_arraySaveDataLevel[1].m_iHighscore = 2;
		PlayerProfile.m_iStars = 5;
		// progress 2 in world 0 opens level_00_02 but not level_00_03
		PlayerProfile.m_arrayIntLevelProgress[0] = 2;
		PlayerProfile.unlockLevel("level_00_10");
		PlayerProfile.saveToDisc();
		Engine.Frames(2);	// the cloud answers the load, then the save

		ProfileHost.restart();
		// no new profile was created on restart, so the saved file was found and read
		Assert.DoesNotContain("create new Player Profile", Engine.Log);
		Assert.Equal(3, PlayerProfile.iLevelStars("level_00_00"));
		Assert.Equal(2, PlayerProfile.iLevelStars("level_00_01"));
		Assert.True(PlayerProfile.bGotLevelStar("level_00_00", LevelStar.LevelStarType.Collectables));
		Assert.Equal(5, PlayerProfile.m_iStars);
		Assert.True(PlayerProfile.bCanAccessLevel("level_00_02"));
		Assert.False(PlayerProfile.bCanAccessLevel("level_00_03"));
		Assert.True(PlayerProfile.bLevelUnlocked("level_00_10"));
		Assert.False(PlayerProfile.bLevelUnlocked("level_00_20"));
		Assert.Equal(strFirstStart, PlayerPrefs.GetString("firstStartTime"));
	}

	[Fact]
	public void oldSavesAreMigratedAndShortArraysGrown()
	{
		// an old save: version "old", fewer shop items and levels, progress of one world, no last map level
		SaveDataPlayer saveOld = new SaveDataPlayer();
		// tagged with the old version string so that loading has to run the migration
		saveOld.m_strVersion = PlayerProfile.m_strOldVersion;
		saveOld.m_arrayIntPrice = new int[] { 0, 0, 7 };
		saveOld.m_arraySaveDataLevel = new SaveDataLvl[] { new SaveDataLvl(), new SaveDataLvl() };
		saveOld.m_arraySaveDataLevel[1].m_iHighscore = 3;
		saveOld.m_arrayIntLevelProgress = new int[] { 3 };
		saveOld.m_iLastLevel = 7;
		saveOld.m_strLanguage = "English";
		saveOld.m_arraySaveDataAchievements = new SaveDataAchievement[12];
		for (int i = 0; i < 12; ++i)
			saveOld.m_arraySaveDataAchievements[i] = new SaveDataAchievement();
		// written under the same name the boot reads, without the cloud
		SaveLoad.Save<SaveDataPlayer>(saveOld, "PlayerProfile", false);

		// the profile as LoadPlayerProfile leaves it, before the cloud's answer merges it with the saves
		Engine.SceneLoader = Scenes.create;
		// loading StartScreen with the real scene creator boots the game, which runs
		// LoadPlayerProfile on the old file
		Application.LoadLevel("StartScreen");
		Engine.Frame();
		// the three saved prices are kept and the list is filled out to twelve
		Assert.Equal(new int[] { 0, 0, 7, 15, 20, 25, 30, 40, 50, 60, 80, 100 }, PlayerProfile.m_arrayIntPrice);
		Assert.Equal(PlayerProfile.c_iLastBonusLevel + 1, PlayerProfile.m_arraySaveDataLevel.Length);
		Assert.Equal(20, PlayerProfile.m_arraySaveDataLevel[10].m_iUnlockValue);
		// the progress of one world is grown to two, and the new world starts at 50
		Assert.Equal(new int[] { 3, 50 }, PlayerProfile.m_arrayIntLevelProgress);
		Assert.Equal(0, PlayerProfile.iLevelStars("level_00_01"));
		Assert.Equal(MenuStrings.strVersion, PlayerProfile.m_strVersion);
		// m_iLastLevel 7 is turned into the map level name "level_00_07"
		Assert.Equal("level_00_07", PlayerProfile.m_strLastLevelWorldMap);

		// saved before level progress per world existed: the progress of world 0 comes from m_iLevelProgress;
		// saved before the last two achievements existed: they are added, not reached
		saveOld.m_arrayIntLevelProgress = null;
		saveOld.m_iLevelProgress = 12;
		saveOld.m_iLastLevel = 12;
		System.Array.Resize(ref saveOld.m_arraySaveDataAchievements, 10);
		saveOld.m_arraySaveDataAchievements[1].m_bAchieved = true;
		SaveLoad.Save<SaveDataPlayer>(saveOld, "PlayerProfile", false);
		ProfileHost.restart();
		// m_iLevelProgress 12 becomes world 0's progress, world 1 again gets 50, and the last
		// level 12 becomes "level_00_12"
		Assert.Equal(new int[] { 12, 50 }, PlayerProfile.m_arrayIntLevelProgress);
		Assert.Equal("level_00_12", PlayerProfile.m_strLastLevelWorldMap);
		// ten saved achievements are grown to twelve; number 1 keeps its reached state
		Assert.Equal(12, PlayerProfile.m_arraySaveDataAchievements.Length);
		Assert.True(PlayerProfile.m_arrayAchievements[1].bAchieved);
		Assert.False(PlayerProfile.m_arrayAchievements[11].bAchieved);
	}

	[Fact]
	public void theSerializableFormKeepsEveryMemberItWrites()
	{
		SaveDataPlayer save = new SaveDataPlayer();
		save.m_arrayIntLevelProgress = new int[] { 7, 50 };
		save.m_strLastLevelWorldMap = "level_00_06";
		save.m_strLastLevelBonusMap = "level_01_47";
		save.m_strVersion = "1.5";
#pragma warning disable SYSLIB0050	// the member list that a formatter hands to ISerializable
		SerializationInfo info = new SerializationInfo(typeof(SaveDataPlayer), new FormatterConverter());
#pragma warning restore SYSLIB0050
		// GetObjectData writes the members into info, and the streaming constructor reads them
		// back
		save.GetObjectData(info, new StreamingContext());
		SaveDataPlayer loaded = new SaveDataPlayer(info, new StreamingContext());
		Assert.Equal(new int[] { 7, 50 }, loaded.m_arrayIntLevelProgress);
		Assert.Equal("level_00_06", loaded.m_strLastLevelWorldMap);
		Assert.Equal("level_01_47", loaded.m_strLastLevelBonusMap);
		Assert.Equal("1.5", loaded.m_strVersion);
	}

	[Fact]
	public void aSaveThatFailsKeepsTheLastFileAndSaysSo()
	{
		SaveDataPlayer save = new SaveDataPlayer();
		save.m_iStars = 9;
		SaveLoad.Save<SaveDataPlayer>(save, "PlayerProfile", false);
		// writing a Vector3 under the same name throws; the load after it shows the earlier file
		// with 9 stars is still there
		Assert.ThrowsAny<System.Exception>(() => SaveLoad.Save<object>(new Vector3(1f, 2f, 3f), "PlayerProfile", false));
		Assert.Equal(9, SaveLoad.Load<SaveDataPlayer>("PlayerProfile").m_iStars);
	}

	[Fact]
	public void levelQueriesAnswerFromTheProfile()
	{
		bootToStartMenu();
		// 20 stars are enough for level_00_10, whose unlock value of 20 the migration check reads,
		// but not for level_00_20; world 2 is neither reachable nor unlockable
		PlayerProfile.m_iStars = 20;
		Assert.True(PlayerProfile.bCanUnlockLevel("level_00_10"));
		Assert.False(PlayerProfile.bCanUnlockLevel("level_00_20"));
		Assert.False(PlayerProfile.bCanAccessLevel("level_02_00"));
		Assert.False(PlayerProfile.bCanUnlockLevel("level_02_00"));

		// a duplicate is ignored and the list is kept in level order: adding 7, 3, 7 gives 3, 7
		PlayerProfile.addOptionalLevel("level_00_07");
		PlayerProfile.addOptionalLevel("level_00_03");
		PlayerProfile.addOptionalLevel("level_00_07");
		Assert.Equal(new int[] { 3, 7 }, PlayerProfile.listOptionalLevels.ToArray());
		Assert.True(PlayerProfile.bLevelOptional("level_00_03"));

		// the index is written with two digits after "level_00_"
		PlayerProfile.setLastLevel(7);
		Assert.Equal("level_00_07", PlayerProfile.m_strLastLevelWorldMap);
		PlayerProfile.setLastLevel(12);
		Assert.Equal("level_00_12", PlayerProfile.m_strLastLevelWorldMap);
	}
}

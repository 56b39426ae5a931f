// boot to the start menu through the StartScreen scene, as the example starts the game.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks what the boot chain leaves behind: the scenes in load order, the saved profile file and
/// play-time prefs, the playing music, and the atlas and font kept by AtlasPreserve.
/// </summary>
public class BootTest : GameTest
{
	[Fact]
	public void bootLoadsTheChainAndKeepsTheProfileAndMusic()
	{
		bootToStartMenu();
		Assert.Equal(new[] { "StartScreen", "AtlasSwitch", "Music", "StartMenu" }, Engine.LoadedScenes.ToArray());
		Assert.True(File.Exists(Path.Combine(m_strData, "PlayerProfile.sav")));
		Assert.True(PlayerPrefs.HasKey("playTime") && PlayerPrefs.HasKey("lastTimePoint") && PlayerPrefs.HasKey("firstStartTime"));
		Assert.True(PlayerProfile.m_bLoaded);
		Assert.Equal("Achievements", MenuStrings.strAchievements);
		PreserveMusic music = (PreserveMusic)Object.FindObjectsOfType(typeof(PreserveMusic))[0];
		Assert.True(music.m_audioSource.isPlaying);
		AtlasPreserve atlasPreserve = (AtlasPreserve)Object.FindObjectsOfType(typeof(AtlasPreserve))[0];
		Assert.Equal("GUIAtlas", Assert.Single(atlasPreserve.m_liAtlasResources).gameObject.name);
		Assert.Equal("GUIFont", Assert.Single(atlasPreserve.m_liFontResources).gameObject.name);
		// The log shows the profile was created new rather than loaded.
		Assert.Contains("create new Player Profile", Engine.Log);
	}
}

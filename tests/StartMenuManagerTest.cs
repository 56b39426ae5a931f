// the NGUI start menu of the example (StartMenuManager, ToggleButton): sound, links, rating, internet updates, delete all.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartMenuManagerTest : GameTest
{
	// the boot of the example up to its start menu
	internal static StartMenuManager boot()
	{
		bootToStartMenu();
		Engine.Frame();
		// Takes the first StartMenuManager found, so the booted scene is expected to hold one.
		return ((StartMenuManager[])Object.FindObjectsOfType(typeof(StartMenuManager)))[0];
	}

	internal static void click(string _strButton)
	{
		// First throws if no UIButton has that name. The click goes straight to the button through
		// UICamera.Notify, with no screen position involved.
		GameObject go = ((UIButton[])Object.FindObjectsOfType(typeof(UIButton))).First(b => b.name == _strButton).gameObject;
		UICamera.Notify(go, "OnClick", null);
	}

	static string[] prefKeys(string _strData)
	{
		// Each line of PlayerPrefs.txt is split on tabs and its second field is kept as the key.
		// Sorting makes the comparison independent of file order. A line without a tab would make
		// the index throw.
		return File.ReadAllLines(Path.Combine(_strData, "PlayerPrefs.txt")).Select(l => l.Split('\t')[1]).OrderBy(s => s).ToArray();
	}

	[Fact]
	public void startMenuTogglesSoundOpensLinksAndDeletesTheSaves()
	{
		StartMenuManager manager = boot();
		UISprite sprite = manager.soundButton.GetComponent<UISprite>();
		click("Sound");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("sound_off", sprite.spriteName);
		click("Sound");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("sound_on", sprite.spriteName);

		click("loadWebsite");
		click("loadFacebook");
		Assert.Equal(new[] { MenuStrings.strWebsiteURL, MenuStrings.strLinkFacebook }, Engine.OpenedUrls.ToArray());

		// These are files and a pref that the delete should remove, plus the play time and first
		// start time that it should keep.
		File.WriteAllText(Path.Combine(m_strData, "Ballon.daw"), "png");
		File.WriteAllText(Path.Combine(m_strData, "SaveDataShop.sav"), "shop");
		PlayerPrefs.SetString("mailwin", "true");
		float fPlayTime = PlayerPrefs.GetFloat("playTime");
		string strFirstStart = PlayerPrefs.GetString("firstStartTime");
		click("tryDeleteWindow");
		click("Yes");
		Assert.Empty(Directory.GetFiles(m_strData, "*.daw"));
		Assert.False(File.Exists(Path.Combine(m_strData, "SaveDataShop.sav")));
		Assert.Null(SaveLoad.Load<SaveDataPlayer>("PlayerProfile"));
		// After the delete, only these three keys are left in the prefs file.
		Assert.Equal(new[] { "firstStartTime", "lastTimePoint", "playTime" }, prefKeys(m_strData));
		Assert.Equal(strFirstStart, PlayerPrefs.GetString("firstStartTime"));
		Assert.True(PlayerPrefs.GetFloat("playTime") >= fPlayTime);

		int iLoads = Engine.LoadedScenes.Count;
		// The delete reboots the game: up to 600 frames are run for more than three further loads
		// ending at the start menu, then the four scenes are checked in order.
		Assert.True(Engine.RunUntil(() => Engine.LoadedScenes.Count > iLoads + 3 && Application.loadedLevelName == "StartMenu", 600));
		Assert.Equal(new[] { "StartScreen", "AtlasSwitch", "Music", "StartMenu" }, Engine.LoadedScenes.Skip(iLoads).ToArray());
		Assert.Empty(Engine.Exceptions);
		// This is counted over the whole test: the profile is created at the first boot and again
		// after the delete.
		Assert.Equal(2, Engine.Log.Count(s => s == "create new Player Profile"));
		PreserveMusic[] arMusic = (PreserveMusic[])Object.FindObjectsOfType(typeof(PreserveMusic));
		Assert.Single(arMusic);
		Assert.True(arMusic[0].m_audioSource.isPlaying);
		// After the reboot there is still a single click-sound object, as there is a single music
		// object.
		Assert.Single(Object.FindObjectsOfType(typeof(ButtonClickSound)));
	}

	[Fact]
	public void ratingAndTheInternetUpdatesPreference()
	{
		boot();
		// At boot, the review prompt is set up with 5, 2, 2 as its first arguments.
		Assert.Contains(EtceteraAndroid.calls, c => c.StartsWith("askForReview(5, 2, 2, "));
		click("tryRate");
		Assert.StartsWith("askForReviewNow(", EtceteraAndroid.calls.Last());
		// After "don't ask again", the rate button opens the store page directly, and mailwin is
		// set to "false".
		EtceteraAndroid.pressReviewDontAskAgain();
		Assert.Equal("true", PlayerPrefs.GetString("dontAskForReview"));
		click("tryRate");
		Assert.Equal("openReviewPageInPlayStore(False)", EtceteraAndroid.calls.Last());
		Assert.Equal("false", PlayerPrefs.GetString("mailwin"));

		// asked after 3 s; a "No" is asked again only after 30 minutes of play
		Assert.False(PlayerPrefs.HasKey("getInternetUpdates"));
		Engine.Frames(160);
		Assert.Equal("true", PlayerPrefs.GetString("getInternetUpdates"));
		// 29 and 31 minutes lie on either side of the 30-minute limit. lastAskTime is set that
		// many minutes of play time back, in seconds, before the start menu is reloaded.
		foreach (float fMinutesSinceAsked in new[] { 29f, 31f })
		{
			PlayerPrefs.SetString("getInternetUpdates", "false");
			PlayerPrefs.SetFloat("lastAskTime", PlayerPrefs.GetFloat("playTime") - fMinutesSinceAsked * 60f);
			Application.LoadLevel("StartMenu");
			Engine.Frames(160);
			Assert.Equal(fMinutesSinceAsked > 30f ? "true" : "false", PlayerPrefs.GetString("getInternetUpdates"));
		}
		// Pressing No now leaves the stored "true" as it was.
		EtceteraAndroid.pressAlertButton(MenuStrings.strNo);
		Assert.Equal("true", PlayerPrefs.GetString("getInternetUpdates"));
	}
}

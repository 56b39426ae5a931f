// the anti-crack check freezes the game while PlayerPrefs "opt" is "true" and its alert's button opens the buy page; only this test's own call sets it.
using UnityEngine;
using Xunit;

public class CrackDetectorTest : GameTest
{
	private void startScene()
	{
		PlayerProfile.m_loadingHandler = Scenes.make<LoadingHandler>("LoadingHandler");
		Scenes.make<CrackDetector>("CrackDetector");
		// The frames let the detector start up and raise its alert.
		Engine.Frames(3);
	}

	[Fact]
	public void crackedGameStaysFrozenAcrossLoadsAndTheAlertButtonLoadsStartMenu()
	{
		PlayerPrefs.SetString("opt", "true");
		startScene();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(MenuStrings.strCrackDetected, EtceteraAndroid.lastAlertTitle);

		EtceteraAndroid.pressAlertButton(MenuStrings.strOkay);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "StartMenu", 10));
		Assert.True(Engine.RunUntil(() => Engine.OpenedUrls.Contains(MenuStrings.strBuyAndroid), 100));	// a second of real time later
		// The flag stays set, so two frames later the detector has frozen the game again.
		Time.timeScale = 1f;
		Engine.Frames(2);
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void withoutTheFlagNothingIsFrozen()
	{
		startScene();
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(EtceteraAndroid.lastAlertTitle);
		// This passes when the detector exists but is disabled.
		Assert.False(Object.FindObjectsOfType(typeof(CrackDetector))[0] is CrackDetector detector && detector.enabled);
	}
}

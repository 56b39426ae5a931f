// Tracking builds its GET request from the device id, language, play time and progress; the stand-in sends nothing.
using UnityEngine;
using Xunit;

public class TrackingTest : GameTest
{
	[Fact]
	public void trackBuildsTheRequestUrl()
	{
		// German gives lang=de in the request.
		MenuStrings.bReadLocalizedStrings("German");
		PlayerPrefs.SetFloat("playTime", 42f);
		// These become level=7 and level2=50; the play time 42 becomes time=42.
		PlayerProfile.m_arrayIntLevelProgress = new int[] { 7, 50 };
		Tracking tracking = Scenes.make<Tracking>("Tracking");
		tracking.track();
		Engine.Frames(1);

		string strUrl = "http://connect.example/?id=" + SystemInfo.deviceUniqueIdentifier + "&lang=de&click=none&opt=no&time=42&level=7&level2=50&version=" + MenuStrings.strVersion;
		Assert.Contains("WWW " + strUrl, Engine.Log);
	}
}

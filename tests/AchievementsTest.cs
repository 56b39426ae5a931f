// achievements: UpdateAchievements moves the flight totals into the profile, marks, reports, saves and pops them up; the screens list them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// Each test boots to the start menu and then builds only the scene parts it needs with
/// Scenes.make. It steps frames through Engine and ends by checking that Engine.Exceptions stayed
/// empty.
/// </summary>
public class AchievementsTest : GameTest
{
	// the scene's show / hide reaction of the pop-up (a tween in the game), counting its calls
	CountReaction m_reactionShow, m_reactionHide;
	/// <summary>
	/// Kept so the tests can read the title that UpdateAchievements writes into the pop-up.
	/// </summary>
	UILabel m_uiLabelTitle;

	/// <summary>
	/// The reactions and labels are made before UpdateAchievements so the callback can hand them to
	/// its fields. With m_fUpdateTime at 1 second, the tests see nothing marked after 45 frames and
	/// the update done after 55.
	/// </summary>
	UpdateAchievements makeUpdateAchievements()
	{
		m_reactionShow = Scenes.make<CountReaction>("Show");
		m_reactionHide = Scenes.make<CountReaction>("Hide");
		m_uiLabelTitle = Scenes.make<UILabel>("Title");
		return Scenes.make<UpdateAchievements>("UpdateAchievements", u =>
		{
			u.m_fUpdateTime = 1f;
			u.m_reactionShowAchievement = m_reactionShow;
			u.m_reactionHideAchievement = m_reactionHide;
			u.m_uiLabelAchievementTitle = m_uiLabelTitle;
			u.m_uiLabelAchievementDescription = Scenes.make<UILabel>("Description");
			u.m_uiSpriteAchievementIcon = Scenes.make<UISprite>("Icon");
		});
	}

	/// <summary>
	/// The array is read right after the call, so this returns the reported list only if
	/// LoadAchievements runs its callback before returning, and null otherwise.
	/// </summary>
	static IAchievement[] reported()
	{
		IAchievement[] arAchievements = null;
		Social.LoadAchievements(a => arAchievements = a);
		return arAchievements;
	}

	[Fact]
	public void distanceFlownMarksReportsAndSavesTheAchievement()
	{
		bootToStartMenu();
		makeUpdateAchievements();
		// Enough distance to reach achievement 0 on the first update.
		InGameStats.m_fTotalDistance = 100000f;
		Engine.Frames(45);
		Assert.False(PlayerProfile.m_arrayAchievements[0].bAchieved);

		Engine.Frames(10);
		// The update moves the total: the profile gains the 100000, and the in-game counter goes
		// back to 0.
		Assert.Equal(100000f, PlayerProfile.m_fTotalDistance);
		Assert.Equal(0f, InGameStats.m_fTotalDistance);
		AchievementBrabeTia achievement = PlayerProfile.m_arrayAchievements[0];
		Assert.True(achievement.bAchieved);
		// The reached achievement carries the time it was reached, here within a minute of the
		// run.
		Assert.True((DateTime.Now - achievement.m_dateTime).TotalMinutes < 1);
		IAchievement[] arReported = reported();
		Assert.Single(arReported);
		Assert.Equal("YOUR_ACHIEVEMENT_ID_01", arReported[0].id);
		Assert.True(arReported[0].completed);
		// Three copies must agree: the profile in memory, the local file read back through
		// SaveLoad, and cloud slot 0 decoded with ProfileHost. The date must survive the local
		// save exactly.
		SaveDataPlayer saveLocal = SaveLoad.Load<SaveDataPlayer>("PlayerProfile");
		Assert.True(saveLocal.m_arraySaveDataAchievements[0].m_bAchieved);
		Assert.Equal(PlayerProfile.m_arraySaveDataAchievements[0].m_dateTime, saveLocal.m_arraySaveDataAchievements[0].m_dateTime);
		Assert.True(ProfileHost.data(System.IO.File.ReadAllBytes(GooglePlayGames.PlayGamesPlatform.SlotPath(0))).m_arraySaveDataAchievements[0].m_bAchieved);

		// the pop-up shows the title, then hides
		Assert.Equal(MenuStrings.strAchieveEdgeOfTheWorld, m_uiLabelTitle.text);
		Assert.Equal(1, m_reactionShow.m_iCount);
		Engine.Frames(200);
		Assert.Equal(1, m_reactionHide.m_iCount);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void reachedAndNotYetReached()
	{
		bootToStartMenu();
		makeUpdateAchievements();
		// 1000 winds reach achievement 10. The 99 twisters leave achievement 11 one short, and the
		// 1 added below makes 100 in the profile.
		InGameStats.m_iTotalWind = 1000;
		InGameStats.m_iTotalTornados = 99;
		Engine.Frames(55);
		Assert.True(PlayerProfile.m_arrayAchievements[10].bAchieved);
		Assert.False(PlayerProfile.m_arrayAchievements[11].bAchieved);
		Assert.False(PlayerProfile.m_arraySaveDataAchievements[11].m_bAchieved);
		// Only the achievement just reached is reported.
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_13" }, reported().Select(a => a.id).ToArray());

		// one more twister reaches the next; the one reached before is not reported again
		InGameStats.m_iTotalTornados = 1;
		Engine.Frames(50);
		Assert.True(PlayerProfile.m_arrayAchievements[11].bAchieved);
		// Counting log lines shows that the second update reports only the newly reached
		// achievement and does not report the first one again.
		Assert.Equal(1, Engine.Log.Count(s => s == "Report Achievment YOUR_ACHIEVEMENT_ID_13"));
		Assert.Equal(1, Engine.Log.Count(s => s == "Report Achievment YOUR_ACHIEVEMENT_ID_14"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void screensListTheAchievements()
	{
		bootToStartMenu();
		// Marks one achievement reached directly, so the lists below have a reached entry to tell
		// apart from the rest.
		PlayerProfile.setAchievement((int)MenuStrings.enumAchieve.strAchieveTraveler, new DateTime(2014, 3, 1));

		// NGUI list: one entry per achievement, those not reached grayed
		AchievementUI prefab = Scenes.make<AchievementUI>("AchievementUI", a =>
		{
			a.m_uispriteIcon = Scenes.make<UISprite>("Icon", null, a.transform);
			a.m_uilabelTitle = Scenes.make<UILabel>("Title", null, a.transform);
			a.m_uilabelDescription = Scenes.make<UILabel>("Description", null, a.transform);
			a.m_uilabelPoints = Scenes.make<UILabel>("Points", null, a.transform);
		});
		// Registers the entry object with Engine as a prefab; the menu made next fills the grid
		// with 12 entries from it.
		Engine.Prefab(prefab.gameObject);
		UIGrid uiGrid = Scenes.make<UIGrid>("Grid");
		Scenes.make<AchievementMenuNGUI>("AchievementMenu", m => { m.m_uigrid = uiGrid; m.m_achievementuiPrefab = prefab; });
		Engine.Frame();
		Assert.Equal(12, uiGrid.transform.childCount);
		// Child 1 is the reached Traveler entry, drawn at full alpha; child 0 is not reached and
		// drawn at half alpha.
		AchievementUI uiTraveler = uiGrid.transform.GetChild(1).GetComponent<AchievementUI>();
		Assert.Equal(MenuStrings.strAchieveTraveler, uiTraveler.m_uilabelTitle.text);
		Assert.Equal(1f, uiTraveler.m_uispriteIcon.color.a);
		Assert.Equal(0.5f, uiGrid.transform.GetChild(0).GetComponent<AchievementUI>().m_uispriteIcon.color.a);

		// OnGUI menu: continue to the highscores and back
		Texture2D tex = new Texture2D(100, 50);
		AchievementsMenu menu = Scenes.make<AchievementsMenu>("AchievementsMenu", m =>
		{
			m.m_tex2DBlackboard = m.m_tex2DBlackboardFadeLow = m.m_tex2DBlackboardFadeHigh = tex;
			m.m_tex2DContinue = m.m_tex2DBack = m.m_tex2DGameCenter = m.m_tex2DIconMap = tex;
			// Continue and Back share one position, so the same click at screen y Screen.height -
			// 620 (GUI y 620, counted from the top) goes to the leaderboards and then back.
			m.m_v2Continue = m.m_v2Back = new Vector2(0, 600);
		});
		Engine.Frame();
		Vector3 v3Continue = new Vector3(Screen.width / 2f, Screen.height - 620, 0);
		clickScreen(v3Continue);
		Assert.Equal(AchievementsMenu.DisplayState.Leaderboards, menu.m_displayState);
		clickScreen(v3Continue);
		Assert.Equal(AchievementsMenu.DisplayState.Achievements, menu.m_displayState);

		// the platform's own screen, from the NGUI button and the debug button
		Scenes.make<GPGSButton>("GPGSButton").gameObject.SendMessage("OnClick");
		// The OnGUI menu is destroyed first, so its GUI is gone before the click near the top-left
		// corner.
		UnityEngine.Object.Destroy(menu.gameObject);
		Scenes.make<ShowAchievementScreen>("ShowAchievementScreen");
		clickScreen(new Vector3(5, Screen.height - 5, 0));
		// One log line comes from GPGSButton's OnClick and one from the debug click, making two.
		Assert.Equal(2, Engine.Log.Count(s => s.StartsWith("Social: ShowAchievementsUI")));
		Assert.Empty(Engine.Exceptions);
	}
}

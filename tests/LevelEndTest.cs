// docking ends the level; the result menu adds totals and stars, advances progress, unlocks skins, saves, and leads to the map, shop, level or credits.
using System.IO;
using UnityEngine;
using Xunit;

public class LevelEndTest : GameTest
{
	/// <summary>
	/// Docking station of the level scene most recently built by createScene. dock() sends it
	/// trigger messages, and it keeps the last station made even after its scene is left.
	/// </summary>
	private static DockingStation s_dock;

	// the scenes of InGameMenuTest, each level with the balloon and a docking station; the result menu; the credits
	private static void createScene(string _strScene)
	{
		// Every scene first gets the InGameMenuTest setup. The branches below only add to it, and
		// a name matching none of them gets that setup alone.
		InGameMenuTest.createScene(_strScene);
		// Only names listed in WorldMapTest.s_arStrLevels count as level scenes and get the
		// balloon and the docking station.
		if (System.Array.IndexOf(WorldMapTest.s_arStrLevels, _strScene) >= 0)
		{
			// The balloon starts 12 units to the right of the station at the same height of -100,
			// so dock() has to pull it across that gap.
			Flight.player(new Vector3(12f, -100f, 0f));
			ReactionStopTime stopTime = Scenes.make<ReactionStopTime>("StopTime");
			ReactionLevelEnd levelEnd = Scenes.make<ReactionLevelEnd>("LevelEnd");
			s_dock = Scenes.make<DockingStation>("DockingStation", d =>
			{
				d.transform.position = new Vector3(0f, -100f, 0f);
				d.m_fForce = 1f;
				// The station holds two reactions, stopping the time and ending the level, in that
				// order.
				d.m_arrayReactions = new Reaction[] { stopTime, levelEnd };
			});
		}
		else if (_strScene == "LevelStatsMenu")
			statsMenu();
		else if (_strScene == "Credits")
		{
			// The UITexture lets the last test read which texture the end screen shows. The
			// board's MeshRenderer and finished material are compared through sharedMaterial.
			Scenes.make<LoadEndScreen>("EndScreen", e => e.gameObject.AddComponent<UITexture>());
			Scenes.make<ChooseMatForCredits>("Board", c => { c.gameObject.AddComponent<MeshRenderer>(); c.m_matFinished = new Material((Shader)null); });
		}
	}

	private static void statsMenu()
	{
		// The popup starts inactive. The first test then uses GameObject.Find, which finds only
		// active objects, to tell whether the toggle showed it.
		GameObject goPopup = new GameObject("SkinsPopup");
		goPopup.SetActive(false);
		ReactionEnableGameObject show = Scenes.make<ReactionEnableGameObject>("ShowPopup", r => r.m_gameObject = goPopup);
		ReactionDisableGameObject hide = Scenes.make<ReactionDisableGameObject>("HidePopup", r => r.m_gameObject = goPopup);
		InGameMenuTest.uiCamera();
		StatsMenuManager menu = Scenes.make<StatsMenuManager>("StatsMenu", m =>
		{
			m.gameObject.AddComponent<AudioSource>();
			m.m_uiLabelLevelName = m.gameObject.AddComponent<UILabel>();
			m.m_uiLabelStarsCollected = new GameObject("Collected").AddComponent<UILabel>();
			m.m_uiLabelStarsTotal = new GameObject("Total").AddComponent<UILabel>();
			// Three star buttons, indices 0 to 2. With two stars collected the tests expect index
			// 1 enabled and index 2 not.
			m.m_arUIButtonStars = new LevelStatsStar[3];
			for (int i = 0; i < 3; ++i)
				m.m_arUIButtonStars[i] = new GameObject("Star" + i).AddComponent<LevelStatsStar>();
			m.m_audioClipGetStar = Scenes.clip("getStar", 0.5f);
			m.m_reactionSkinsPopup = Scenes.make<ReactionToggle>("SkinsPopupToggle", r => { r.m_reactionTrue = show; r.m_reactionFalse = hide; });
		});
		// Each button is named after the menu method it calls. The second argument of hudButton
		// runs -3, -1, 1, 3 for the four buttons.
		string[] arStrMethods = { "loadWorldMap", "gotoShop", "restartLevel", "loadAchievements" };
		for (int i = 0; i < arStrMethods.Length; ++i)
			InGameMenuTest.hudButton<UIButton>(arStrMethods[i], i * 2f - 3f, menu, arStrMethods[i]);
	}

	private static StatsMenuManager statsMenuManager()
	{
		// Takes the first StatsMenuManager found, so it is only called once the LevelStatsMenu
		// scene is loaded.
		return (StatsMenuManager)Object.FindObjectsOfType(typeof(StatsMenuManager))[0];
	}

	// the balloon drifts into the docking station, which pulls it in while it stays in its trigger
	private static void dock()
	{
		// Each step sends OnTriggerStay while a station exists and stops once LevelStatsMenu is
		// loaded. The assertion fails if that takes more than the 200 steps allowed, and the two
		// extra frames let the menu start.
		Collider colBalloon = GameMonoBehaviour.s_Player.GetComponent<Collider>();
		Assert.True(Engine.RunUntil(() =>
		{
			// While s_dock is null no message is sent, but the loop still waits for the scene
			// switch.
			if (s_dock != null)
				s_dock.gameObject.SendMessage("OnTriggerStay", colBalloon);
			return Application.loadedLevelName == "LevelStatsMenu";
		}, 200));
		Engine.Frames(2);
	}

	private static void collectStar()
	{
		GameObject goBalloon = GameMonoBehaviour.s_Player.gameObject;
		// Enter, a frame, then exit with a frame counts one star per call. Two calls give the
		// "2/3" checked later.
		InGameMenuTest.s_triggerStar.gameObject.SendMessage("OnTriggerEnter", goBalloon.GetComponent<Collider>());
		Engine.Frame();
		InGameMenuTest.s_triggerStar.gameObject.SendMessage("OnTriggerExit", goBalloon.GetComponent<Collider>());
		Engine.Frame();
	}

	[Fact]
	public void dockingLoadsTheResultWhichRaisesStarsAndProgressSavesUnlocksASkinAndReturnsToTheMap()
	{
		InGameMenuTest.playCanyon(createScene);
		Engine.Frames(60);
		collectStar();
		collectStar();
		// Deleting the save first makes the File.Exists check below prove that this level end
		// wrote it.
		File.Delete(Path.Combine(m_strData, "PlayerProfile.sav"));
		dock();
		Engine.Frames(60);

		StatsMenuManager menu = statsMenuManager();
		// Two of three stars collected: the label reads "2/3", and the profile highscore of entry
		// 2 becomes 2.
		Assert.Equal("2/3", menu.m_uiLabelStarsCollected.text);
		Assert.Equal("7", menu.m_uiLabelStarsTotal.text);
		Assert.True(menu.m_arUIButtonStars[1].UiButton.isEnabled);
		Assert.False(menu.m_arUIButtonStars[2].UiButton.isEnabled);
		Assert.Equal(7, PlayerProfile.m_iStars);
		Assert.Equal(2, PlayerProfile.m_arraySaveDataLevel[2].m_iHighscore);
		Assert.Equal(3, PlayerProfile.m_arrayIntLevelProgress[0]);
		Assert.True(PlayerProfile.m_fTotalPlayTime > 1f);
		Assert.Equal("level_00_02", PlayerProfile.m_strLastLevelWorldMap);
		Assert.True(File.Exists(Path.Combine(m_strData, "PlayerProfile.sav")));

		// the stars reach the price of the second skin: the first press shows it, the second goes to the map
		InGameMenuTest.click("loadWorldMap");
		// GameObject.Find returns only active objects, so a non-null result means the first press
		// showed the skins popup instead of leaving.
		Assert.True(GameObject.Find("SkinsPopup") != null);
		// Exactly skin 1 is unlocked, and its price is set to 0.
		Assert.Equal(new[] { 1 }, PlayerProfile.m_lUnlockedSkins.ToArray());
		Assert.Equal(0, PlayerProfile.m_arrayIntPrice[1]);
		InGameMenuTest.click("loadWorldMap");
		// With the popup shown, the second press loads WorldMap within 10 steps.
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "WorldMap", 10));

		// the map places the balloon at the level just played and opens the path to the next one
		Assert.True(WorldMapTest.button(2).m_gobjBalloon.activeSelf);
		Engine.Frames(150);
		// After 150 frames, the x of button 3's balloon must equal that button's x to two decimal
		// places (the precision argument of xUnit's Assert.Equal).
		Assert.Equal(WorldMapTest.button(3).transform.position.x, WorldMapTest.button(3).m_gobjBalloon.transform.position.x, 2);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void aReplayWithFewerStarsKeepsTheHighscoreAndTheButtonsLoadShopLevelAndAchievements()
	{
		InGameMenuTest.playCanyon(createScene);
		// The profile is set above anything this run gives: progress 5, highscore 3, stars 8. With
		// no star collected the result is "0/3", and all three values stay as they are.
		PlayerProfile.m_arrayIntLevelProgress[0] = 5;
		PlayerProfile.m_arraySaveDataLevel[2].m_iHighscore = 3;
		PlayerProfile.m_iStars = 8;
		dock();
		Engine.Frames(60);
		StatsMenuManager menu = statsMenuManager();
		Assert.Equal("0/3", menu.m_uiLabelStarsCollected.text);
		Assert.Equal(8, PlayerProfile.m_iStars);
		Assert.Equal(3, PlayerProfile.m_arraySaveDataLevel[2].m_iHighscore);
		Assert.Equal(5, PlayerProfile.m_arrayIntLevelProgress[0]);

		InGameMenuTest.click("restartLevel");
		// LoadedScenes records each load, so Canyon appears twice after the restart. dock() then
		// returns to the stats menu.
		Assert.True(Engine.RunUntil(() => Engine.LoadedScenes.FindAll(s => s == "Canyon").Count == 2, 10));
		dock();
		InGameMenuTest.click("gotoShop");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Shop", 10));
		// Going to the shop sets the pair's flag to true and its second value to the level name
		// "level_00_02".
		Assert.True(PlayerProfile.m_pairGotoWorldMapForce.first);
		Assert.Equal("level_00_02", PlayerProfile.m_pairGotoWorldMapForce.second);
		// Loads the stats menu directly so the achievements button can be pressed. Three frames
		// let it start.
		Application.LoadLevel("LevelStatsMenu");
		Engine.Frames(3);
		InGameMenuTest.click("loadAchievements");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "AchievementsMenu", 10));
		// The achievements path sets m_bWasInStatsMenu, while the credits path in the last test
		// expects it false.
		Assert.True(PlayerProfile.m_bWasInStatsMenu);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void afterTheLastLevelTheResultGoesToTheCreditsWithTheEndScreen()
	{
		bootToStartMenu(createScene);
		// Fifty levels, Land0 to Land49, in five areas of ten. With progress set to 49, Land49 is
		// the last one.
		string[] arStrLevels = new string[50];
		for (int i = 0; i < 50; ++i)
			arStrLevels[i] = "Land" + i;
		Scenes.make<LevelOrder>("LevelOrder", o => { o.m_arStrLevels = arStrLevels; o.m_arIntAreaLength = new int[] { 10, 10, 10, 10, 10 }; });
		PlayerProfile.m_arrayIntLevelProgress[0] = 49;
		PlayerProfile.m_arrayIntPrice = new int[] { 0 };
		Texture2D texEnd = new Texture2D(4, 4);
		// Registered under "endscreen_01". Assert.Same later proves the end screen shows this very
		// texture.
		Engine.AddResource("endscreen_01", texEnd);
		// the last level brings the achievement pop-up: it reaches "Discoverer"
		Engine.SceneLoader = s =>
		{
			// The custom loader still runs createScene for every scene. Land49 additionally gets
			// GlobalConstants and UpdateAchievements.
			createScene(s);
			if (s == "Land49")
			{
				Scenes.make<GlobalConstants>("GlobalConstants");
				Scenes.make<UpdateAchievements>("UpdateAchievements", u =>
				{
					// One Reaction serves both show and hide, and one UILabel serves both title
					// and description. Only the achievement flag is asserted.
					u.m_reactionShowAchievement = u.m_reactionHideAchievement = u.gameObject.AddComponent<Reaction>();
					u.m_uiLabelAchievementTitle = u.m_uiLabelAchievementDescription = u.gameObject.AddComponent<UILabel>();
					u.m_uiSpriteAchievementIcon = u.gameObject.AddComponent<UISprite>();
				});
			}
		};
		Application.LoadLevel("Land49");
		Engine.Frame();
		// Stats are reset and the current level named Land49, then the stats menu is loaded
		// directly, without docking.
		InGameStats.reset();
		InGameStats.m_strCurrentLevel = "Land49";
		PlayerProfile.m_loadingHandler.load("LevelStatsMenu", false);
		Engine.Frames(3);
		InGameMenuTest.click("loadWorldMap");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Credits", 10));
		// Progress goes from 49 to 50, and the world map button leads to Credits instead of the
		// map.
		Assert.Equal(50, PlayerProfile.m_arrayIntLevelProgress[0]);
		Assert.True(PlayerProfile.m_arrayAchievements[3].bAchieved);
		Assert.Same(texEnd, GameObject.Find("EndScreen").GetComponent<UITexture>().mainTexture);
		Assert.False(PlayerProfile.m_bWasInStatsMenu);
		ChooseMatForCredits board = (ChooseMatForCredits)Object.FindObjectsOfType(typeof(ChooseMatForCredits))[0];
		Assert.Same(board.m_matFinished, board.GetComponent<MeshRenderer>().sharedMaterial);
		Assert.Empty(Engine.Exceptions);
	}
}

// the OnGUI start menu (StartMenu): its buttons load their scenes, toggle sound, open the website; the delete window deletes the saves.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartMenuTest : GameTest
{
	/// <summary>
	/// One 100 by 50 texture is shared by most buttons; click() aims at half of its 50 px height.
	/// </summary>
	static readonly Texture2D s_tex = new Texture2D(100, 50);

	// the StartMenu scene holding the OnGUI menu: main buttons in the middle, the options and maps to the right
	static void scene(string _strScene)
	{
		Scenes.create(_strScene);
		if (_strScene != "StartMenu")
			return;
		Scenes.make<StartMenu>("StartMenu", m =>
		{
			m.m_tex2DStart = m.m_tex2DShop = m.m_tex2DAchievementscreen = m.m_tex2DOptions = m.m_tex2DWebsite = s_tex;
			m.m_tex2DCredits = m.m_tex2DDelete = m.m_tex2DSound = m.m_tex2DSoundOff = m.m_tex2DBack = s_tex;
			m.m_tex2DMail = m.m_tex2DMailInactive = m.m_tex2DReview = m.m_tex2DReviewInactive = s_tex;
			m.m_tex2DFaceBook = m.m_tex2DFaceBookInactive = m.m_tex2DFaceBookLoggedIn = m.m_tex2DWorldmap = m.m_tex2DBonusmap = s_tex;
			// The delete window's size, used below to place its Yes and No buttons.
			m.m_tex2DWindow = new Texture2D(400, 300);
			m.m_tex2DShadow = m.m_tex2DBtnYes = m.m_tex2DBtnNo = s_tex;
			m.m_v2Start = new Vector2(0, 100);
			m.m_v2Shop = new Vector2(0, 200);
			m.m_v2Achievementscreen = new Vector2(0, 300);
			m.m_v2Options = new Vector2(0, 400);
			m.m_v2Website = new Vector2(0, 500);
			m.m_v2Credits = new Vector2(300, 100);
			m.m_v2Delete = new Vector2(300, 200);
			m.m_v2Sound = new Vector2(300, 300);
			m.m_v2Back = new Vector2(300, 400);
			m.m_v2Review = new Vector2(300, 500);
			m.m_v2Mail = new Vector2(300, 600);
			m.m_v2FaceBook = new Vector2(300, 650);
			m.m_v2Worldmap = new Vector2(300, 100);
			m.m_v2Bonusmap = new Vector2(300, 250);
			m.m_v2BtnYes = new Vector2(20, 200);
			m.m_v2BtnNo = new Vector2(250, 200);
			m.m_fGUIMoveSpeed = 1f;
		});
	}

	// a click at the middle of a button placed at _v2 (x from the screen's middle, y down from the top)
	internal static void click(Vector2 _v2, int _iFrames = 2)
	{
		// GUI y runs down from the top and screen y up from the bottom, so the point is flipped
		// and moved 25 px down to the button's middle. On an 800 by 600 screen, (0, 100) becomes
		// (400, 475). The click receives _iFrames - 1 as its frame argument.
		clickScreen(new Vector3(Screen.width * 0.5f + _v2.x, Screen.height - (_v2.y + 25f), 0f), _iFrames - 1);
	}

	static void clickLoads(string _strScene, params Vector2[] _arV2)
	{
		foreach (Vector2 v2 in _arV2)
			click(v2);
		// Waits up to 10 frames for the scene. It then goes back to the start menu and lets it run
		// two frames before the next click.
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == _strScene, 10), _strScene);
		Application.LoadLevel("StartMenu");
		Engine.Frames(2);
	}

	[Fact]
	public void buttonsLoadTheirScenesAndTheDeleteWindowDeletesTheSaves()
	{
		bootToStartMenu(scene);
		Engine.Frame();
		// The Options and Start buttons open second menus, and Credits and the maps are clicked
		// inside them.
		Vector2 v2Options = new Vector2(0, 400), v2MapsStart = new Vector2(0, 100);
		clickLoads("Shop", new Vector2(0, 200));
		clickLoads("AchievementsMenu", new Vector2(0, 300));
		clickLoads("Credits", v2Options, new Vector2(300, 100));
		clickLoads("WorldMap", v2MapsStart, new Vector2(300, 125));
		clickLoads("BonusMap", v2MapsStart, new Vector2(300, 275));
		// Subtracting half the screen width cancels the centring in click(), so this aims at 110
		// px from the screen's left edge.
		clickLoads("level_00_00", new Vector2(110f - Screen.width * 0.5f, 85f));

		click(new Vector2(0, 500));
		Assert.Equal(MenuStrings.strWebsiteURL, Engine.OpenedUrls.Single());
		click(v2Options);
		click(new Vector2(300, 300));
		Assert.False(PlayerProfile.m_bSoundOn);
		Assert.Equal(0f, AudioListener.volume);
		click(new Vector2(300, 300));
		Assert.Equal(1f, AudioListener.volume);

		File.WriteAllText(Path.Combine(m_strData, "Basket.daw"), "png");
		PlayerPrefs.SetString("mailwin", "true");
		click(new Vector2(300, 200));
		// The window is centred: 200 px left of the middle and (height - 300) / 2 from the top.
		// Yes and No sit at their offsets inside it, and 50 more reaches the middle of a 100 px
		// button.
		Vector2 v2Window = new Vector2(-200f, (Screen.height - 300f) * 0.5f);
		// No closes the window without deleting; the window is then opened again for Yes.
		click(v2Window + new Vector2(250, 200) + new Vector2(50, 0));
		click(new Vector2(300, 200));
		// A large play time is set just before Yes, to check that the delete keeps it.
		PlayerPrefs.SetFloat("playTime", 5000f);
		click(v2Window + new Vector2(20, 200) + new Vector2(50, 0), 1);
		Assert.Empty(Directory.GetFiles(m_strData, "*.daw"));
		Assert.False(File.Exists(Path.Combine(m_strData, "PlayerProfile.sav")));
		Assert.False(PlayerPrefs.HasKey("mailwin") || PlayerPrefs.HasKey("firstStartTime"));
		Assert.True(PlayerPrefs.GetFloat("playTime") >= 5000f);
		int iLoads = Engine.LoadedScenes.Count;
		// After the delete, the game boots again through the same four scenes and ends with one
		// music object playing.
		Assert.True(Engine.RunUntil(() => Engine.LoadedScenes.Count > iLoads + 3, 600));
		Assert.Equal(new[] { "StartScreen", "AtlasSwitch", "Music", "StartMenu" }, Engine.LoadedScenes.Skip(iLoads).ToArray());
		Assert.Empty(Engine.Exceptions);
		PreserveMusic[] arMusic = (PreserveMusic[])Object.FindObjectsOfType(typeof(PreserveMusic));
		Assert.Single(arMusic);
		Assert.True(arMusic[0].m_audioSource.isPlaying);
	}
}

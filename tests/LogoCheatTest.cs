// the cheat codes of the Logo (OnGUI) and of the CheatMenu (NGUI), only while the shop material is red.
using System.Linq;
using UnityEngine;
using Xunit;

public class LogoCheatTest : GameTest
{
	/// <summary>
	/// Four sequences of eight presses, each letter one of B, S, W or T.
	/// </summary>
	const string c_strGod = "BBSSTWTW", c_strLevels = "BWBWTTTT", c_strStars = "BSTWBSTW", c_strArea = "TTTTTTTT";

	// presses the Logo's parts (B big, S small cog wheel, W wind wheel, T trees), then the balloon
	static void pressLogo(string _strSequence)
	{
		// x = index in "SBWT" times 150 minus 300: S gives -300, B -150, W 0, T 150, matching the
		// positions given to the Logo at y 200. A click at (-152, 0) follows.
		foreach (char c in _strSequence)
			StartMenuTest.click(new Vector2("SBWT".IndexOf(c) * 150f - 300f, 200f));
		StartMenuTest.click(new Vector2(-152f, 0f));
	}

	[Fact]
	public void logoSequencesCheatOnlyWhileTheShopMaterialIsRed()
	{
		StartMenuManagerTest.boot();
		Texture2D tex = new Texture2D(100, 50);
		Texture2D[] arTex = new[] { tex, tex };
		Logo logo = Scenes.make<Logo>("Logo", l =>
		{
			l.gameObject.AddComponent<AudioSource>();
			l.m_tex2DLogo = tex;
			l.m_arrayCogWheelSmall = l.m_arrayCogWheelBig = l.m_arrayWindWheel = l.m_arrayTrees = l.m_arrayBalloon = arTex;
			l.m_v2CogWheelSmall = new Vector2(-300, 200);
			l.m_v2CogWheelBig = new Vector2(-150, 200);
			l.m_v2WindWheel = new Vector2(0, 200);
			l.m_v2Trees = new Vector2(150, 200);
			l.m_v2BalloonTargetPos = new Vector2(300, 0);
			l.m_fBalloonSpeed = 0f;
			l.m_audioClipJingle = Scenes.clip("jingle", 3f);
			// While the material is white the sequences change nothing, and the press plays
			// "click".
			l.m_matShop = new Material((Shader)null) { color = Color.white };
		});
		Engine.Frame();
		Assert.Equal("jingle", logo.GetComponent<AudioSource>().lastOneShotClip.name);

		pressLogo(c_strGod);
		Assert.False(PlayerProfile.m_bGodMode);
		Assert.Equal("click", clickSound().lastOneShotClip.name);

		// Once the shop material is red, the god sequence sets god mode and plays "cheat".
		logo.m_matShop.color = Color.red;
		pressLogo(c_strGod);
		Assert.True(PlayerProfile.m_bGodMode);
		Assert.Equal("cheat", clickSound().lastOneShotClip.name);
		// A sequence matching no cheat plays "error".
		pressLogo("SSSSSSSS");
		Assert.Equal("error", clickSound().lastOneShotClip.name);
		pressLogo(c_strLevels);
		// Every progress entry becomes the number of level save entries, and 50 skins are
		// unlocked.
		Assert.All(PlayerProfile.m_arrayIntLevelProgress, i => Assert.Equal(PlayerProfile.m_arraySaveDataLevel.Length, i));
		Assert.Equal(50, PlayerProfile.m_iSkinsUnlocked);
		pressLogo(c_strStars);
		// Stars become three for each level save entry.
		Assert.Equal(PlayerProfile.m_arraySaveDataLevel.Length * 3, PlayerProfile.m_iStars);
		Assert.Equal("cheat", clickSound().lastOneShotClip.name);
		Assert.Empty(Engine.Exceptions);
	}

	// a CheatMenu with its five NGUI buttons (a new one, or _cheatMenu again): presses the sequence, then the check
	static CheatMenu tryCheatMenu(string _strSequence, Color _color, CheatMenu _cheatMenu = null)
	{
		// A given menu is reused. Only a new one gets buttons, made as children in the order B, S,
		// W, T, C that "BSWTC".IndexOf relies on.
		CheatMenu cheatMenu = _cheatMenu ?? Scenes.make<CheatMenu>("CheatMenu", c => c.m_matShop = new Material((Shader)null) { color = _color });
		if (_cheatMenu == null)
			foreach (string strMethod in new[] { "pressBig", "pressSmall", "pressWindWheel", "pressTrees", "checkForCheats" })
				Scenes.make<UIButton>(strMethod, b => b.onClick.Add(new EventDelegate(cheatMenu, strMethod)), cheatMenu.transform);
		// The appended "C" ends every try with checkForCheats.
		foreach (char c in _strSequence + "C")
			UICamera.Notify(cheatMenu.transform.GetChild("BSWTC".IndexOf(c)).gameObject, "OnClick", null);
		return cheatMenu;
	}

	[Fact]
	public void cheatMenuSequencesAndTheirGate()
	{
		StartMenuManagerTest.boot();
		// With a white material the menu plays no sound at all, so the count stays the same.
		int iSounds = clickSound().oneShotCount;
		tryCheatMenu(c_strGod, Color.white);
		Assert.False(PlayerProfile.m_bGodMode);
		Assert.Equal(iSounds, clickSound().oneShotCount);

		// wrong tries on the same menu: each try starts afresh, so the right sequence then works
		CheatMenu cheatMenu = tryCheatMenu(c_strGod.Substring(1), Color.red);
		Assert.Equal("error", clickSound().lastOneShotClip.name);
		// Replacing each B with S gives a wrong sequence and "error" on the same menu.
		tryCheatMenu(c_strGod.Replace('B', 'S'), Color.red, cheatMenu);
		Assert.Equal("error", clickSound().lastOneShotClip.name);
		tryCheatMenu(c_strGod, Color.red, cheatMenu);
		Assert.True(PlayerProfile.m_bGodMode);
		Assert.Equal("cheat", clickSound().lastOneShotClip.name);

		PlayerProfile.m_arraySaveDataLevel[20].m_iUnlockValue = 40;
		tryCheatMenu(c_strLevels, Color.red);
		// The unlock value of level entry 20 drops from 40 to 0.
		Assert.Equal(0, PlayerProfile.m_arraySaveDataLevel[20].m_iUnlockValue);
		Assert.Equal(50, PlayerProfile.m_iSkinsUnlocked);
		tryCheatMenu(c_strStars, Color.red);
		Assert.All(PlayerProfile.m_arraySaveDataLevel, l => Assert.Equal(3, l.m_iHighscore));

		PlayerProfile.m_arrayIntLevelProgress[0] = 13;
		tryCheatMenu(c_strArea, Color.red);
		// From progress 13 the area sequence sets progress to 20, and the last map level to
		// "level_00_19".
		Assert.Equal(20, PlayerProfile.m_arrayIntLevelProgress[0]);
		Assert.Equal("level_00_19", PlayerProfile.m_strLastLevelWorldMap);
		Assert.Empty(Engine.Exceptions);
	}
}

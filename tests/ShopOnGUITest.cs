// the OnGUI shop (GUIShop, GUIShopNew): the same choosing, buying, colouring and saving, clicked on the immediate-mode GUI.
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds the OnGUI Shop scene as one inactive GameObject holding GUIShop and GUIShopNew, fills in
/// their fields, activates the object, and drives the shop with taps at fixed GUI coordinates. Each
/// tap helper's point is a position set in shopScene plus the offset 32 or 42 that it adds. boot
/// runs the full start chain, and openShop then waits for the GUI to slide in. The skin art, the
/// renderers and the check on the Player's textures come from ShopNGUITest.
/// </summary>
public class ShopOnGUITest : GameTest
{
	private GUIShop m_guiShop;

	// the Shop scene's one object, with its inspector values: 64 px buttons laid out on a 1024 x 768 screen
	private void shopScene()
	{
		ShopNGUITest.skinArt();
		Texture2D tex64 = tex(64, (x, y) => Color.white);
		GameObject go = new GameObject("Shop");
		// The object stays inactive while its fields are set, so its components' Awake waits for
		// SetActive(true) at the end.
		go.SetActive(false);
		m_guiShop = go.AddComponent<GUIShop>();
		m_guiShop.m_transBallon = ShopNGUITest.renderer("Balloon", 4, null).transform;
		m_guiShop.m_transBasket = ShopNGUITest.renderer("Basket", 5, tex(128, (x, y) => Color.clear)).transform;
		m_guiShop.m_arrayTexPatternsPrev = new Texture[] { tex64, tex64, tex64 };
		m_guiShop.m_arrayIntPrice = new[] { 0, 5, 10 };
		m_guiShop.m_arrayIntSkinProgress = new[] { 0, 0, 2 };
		m_guiShop.m_arrayStrPatternsModel = new[] { "model0", "model1", "model2" };
		m_guiShop.m_arrayStrPatternsBake = new[] { "bake0", "bake1", "bake2" };
		m_guiShop.m_arraySavedColorsBasket = new[] { Color.white, Color.white, Color.white, Color.white };
		m_guiShop.m_texBallonDamageOverlay = tex(512, (x, y) => Color.clear);
		m_guiShop.m_texBallonLight = tex(16, (x, y) => Color.clear);
		m_guiShop.m_texBasketMask = tex(128, (x, y) => Color.red);
		GUIShopNew shopNew = go.AddComponent<GUIShopNew>();
		// Every public Texture2D field gets the 64 px texture; the two set next are overridden.
		foreach (FieldInfo field in typeof(GUIShopNew).GetFields())
			if (field.FieldType == typeof(Texture2D))
				field.SetValue(shopNew, tex64);
		shopNew.m_tex2DSkinBg = tex(128, (x, y) => Color.white);	// skin cells of 64 px
		shopNew.m_tex2DWindow = new Texture2D(200, 100);
		shopNew.m_transBalloon = m_guiShop.m_transBallon;
		shopNew.m_transBasket = m_guiShop.m_transBasket;
		shopNew.m_particleEmitter = new ParticleEmitter[0];
		shopNew.m_matParticles = new Material((Shader)null);
		shopNew.m_audioClipBuy = Scenes.clip("buy", 1f);
		for (int i = 0; i < 4; i++)
			typeof(GUIShopNew).GetField("m_v2Capsule" + "RGBA"[i]).SetValue(shopNew, new Vector2(100 + 70 * i, 600));
		for (int i = 0; i < 6; i++)
			typeof(GUIShopNew).GetField("m_v2Pref" + i).SetValue(shopNew, new Vector2(100 + 70 * i, 680));
		shopNew.m_v2ToggledPictogram = new Vector2(600, 50);
		shopNew.m_v2BtnBalloonBasket = new Vector2(700, 50);
		shopNew.m_v2SkinPreviews = new Vector2(800, 100);
		shopNew.m_v2Slider = new Vector2(400, 300);
		shopNew.m_v2ColorPalette = new Vector2(500, 300);
		shopNew.m_v2BtnSave = new Vector2(900, 650);
		shopNew.m_v2BtnYes = new Vector2(10, 10);
		shopNew.m_v2BtnNo = new Vector2(110, 10);
		go.SetActive(true);
	}

	// a tap at a point in GUI pixels (y down)
	private static void tap(float _fX, float _fY)
	{
		// GUI y runs downward and screen y upward, so y is flipped.
		clickScreen(new Vector3(_fX, Screen.height - _fY, 0f));
	}

	/// <summary>
	/// Skin i's cell starts at y 100 + 64i; skin 2 is tapped at (810, 260).
	/// </summary>
	private static void tapSkin(int _iSkin) { tap(810, 100 + 64 * _iSkin + 32); }
	private static void tapCapsule(int _iCapsule) { tap(132 + 70 * _iCapsule, 632); }
	private static void tapPreset(int _iPreset) { tap(132 + 70 * _iPreset, 712); }
	private static void tapSave() { tap(932, 682); }
	/// <summary>
	/// On a 1024 x 768 screen the window's corner is (412, 334); Yes sits at (10, 10) inside it,
	/// and 42 adds its 32 px half.
	/// </summary>
	private static void tapYes() { tap(412 + 42, 334 + 42); }	// the window (200 x 100) sits in the middle

	private void openShop()
	{
		Engine.Frames(2);
		PlayerProfile.m_loadingHandler.load("Shop", false);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Shop", 20));
		Engine.Frames(300);	// the GUI slides in
	}

	private void boot(int _iStars)
	{
		// Only "Shop" is built by hand.
		bootToStartMenu(s => { if (s == "Shop") shopScene(); else Scenes.create(s); });
		PlayerProfile.m_arraySaveDataLevel[0].m_iHighscore = _iStars;
		PlayerProfile.m_iStars = _iStars;
		openShop();
	}

	private static Color materialColor(Transform _trans, int _iIndex)
	{
		return _trans.GetComponent<Renderer>().materials[_iIndex].color;
	}

	[Fact]
	public void shopChoosesBuysColoursSavesAndTheBalloonWearsIt()
	{
		boot(8);
		Assert.True(File.Exists(Path.Combine(m_strData, "SaveDataShop.sav")));
		tapSkin(1);
		Assert.True(m_guiShop.m_bBuy && m_guiShop.m_bCanBuy);
		tapSave();	// the buy button: asks
		tapYes();
		// 8 stars minus skin 1's price of 5.
		Assert.Equal(3, m_guiShop.m_iPlayerCash);
		Assert.Equal(0, PlayerProfile.m_arrayIntPrice[1]);
		Assert.Equal("buy", clickSound().lastOneShotClip.name);

		tapCapsule(1);
		tapPreset(4);	// blue
		Assert.Equal(Color.blue, materialColor(m_guiShop.m_transBallon, 1));
		// The balloon/basket button at (700, 50), tapped 32 px in.
		tap(732, 82);	// balloon / basket
		tapCapsule(0);
		tapPreset(3);	// yellow
		Assert.Equal(Color.yellow, materialColor(m_guiShop.m_transBasket, 0));
		tapSave();
		Engine.Frames(2);
		Assert.True(m_guiShop.m_bSaved);
		byte[] arBalloon = File.ReadAllBytes(Path.Combine(m_strData, "Ballon.daw"));
		Assert.True(File.Exists(Path.Combine(m_strData, "Basket.daw")));
		// After a save, leaving goes straight back to StartMenu.
		m_guiShop.GetComponent<GUIShopNew>().tryToLeave();
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "StartMenu", 20));

		openShop();
		// The bought skin is still selected after the reopen.
		Assert.Equal(1, m_guiShop.iSelectedPattern);
		Assert.False(m_guiShop.m_bBuy);
		Assert.Equal(Color.blue, materialColor(m_guiShop.m_transBallon, 1));
		Assert.Equal(Color.yellow, materialColor(m_guiShop.m_transBasket, 0));
		ShopNGUITest.assertPlayerWears(arBalloon, Color.yellow, Color.blue);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void skinLockedByProgressOrTooDearIsRefusedAndLeavingAsksToSave()
	{
		boot(3);
		AudioSource audio = clickSound();
		tapSkin(2);	// needs two skins unlocked
		Assert.Equal("error", audio.lastOneShotClip.name);
		Assert.Equal(0, m_guiShop.iSelectedPattern);
		tapSkin(1);
		// 3 stars do not cover skin 1's price of 5.
		Assert.False(m_guiShop.m_bCanBuy);
		tapSave();
		Assert.Equal("error", audio.lastOneShotClip.name);
		tapYes();	// no window opened: nothing bought
		Assert.Equal(5, PlayerProfile.m_arrayIntPrice[1]);
		Assert.Equal(3, m_guiShop.m_iPlayerCash);

		tapSkin(0);
		// Preset 2 gives red, which the saved data checks below.
		tapPreset(2);
		tap(732, 82);	// the basket shows four capsules; the balloon of two colours keeps its two
		m_guiShop.GetComponent<GUIShopNew>().tryToLeave();	// unsaved: asks, yes saves, then leaves
		Engine.Frames(2);
		Assert.Equal("Shop", Application.loadedLevelName);
		tapYes();
		// Saving, then leaving, takes longer, so the wait is allowed up to 30.
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "StartMenu", 30));
		Assert.True(File.Exists(Path.Combine(m_strData, "Ballon.daw")));
		SaveDataShop saveData = SaveLoad.Load<SaveDataShop>("SaveDataShop");
		Assert.Equal(Color.red, (Color)saveData.m_savedColorsBallon[0]);
		Assert.Equal(Color.magenta, (Color)saveData.m_savedColorsBallon[2]);	// unused
		Assert.Empty(Engine.Exceptions);
	}
}

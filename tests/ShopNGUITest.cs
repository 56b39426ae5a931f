// the NGUI shop: choose a skin, buy it with stars, colour the capsules of balloon and basket, save the baked textures, load them back, leave.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds the NGUI Shop scene object by object, hands it to the engine through a scene loader, and
/// drives it with clicks, preset calls and key presses, asserting on labels, material colours,
/// saved files and the UI selection. shopScene fills m_shop so the tests can reach what a player
/// would click. profile or bootToStartMenu must run before openShop so that PlayerProfile has a
/// loading handler and the engine has a scene loader. keysSceneLoader wraps sceneLoader to add a UI
/// camera, a skin scroll view, key navigation and photo mode, and keeps m_photo and m_panelSkins
/// for the two tests that use it. skinArt, renderer and assertPlayerWears are also used by the
/// OnGUI shop tests.
/// </summary>
public class ShopNGUITest : GameTest
{
	// what the shop scene holds that a player clicks or a test looks at
	private class Shop
	{
		/// <summary>
		/// Indexed by skin 0, 1 and 2, the same numbers as the model/bake resources, the prices 0,
		/// 5 and 10, and the progress entries.
		/// </summary>
		public ShopSelectBalloonSkin[] m_arSkins;
		/// <summary>
		/// Indexed R, G, B, A; the objects are named Capsule plus that letter, which the key tests
		/// read back through selected().
		/// </summary>
		public UIButtonColorless[] m_arCapsules;
		public ShopPredefinedColors m_presets;
		public ShopBalloonBasketToggle m_toggle;
		public UIButton m_btnSave, m_btnBuy, m_btnExit, m_btnSaveAndLeave;
		public Renderer m_rendBalloon, m_rendBasket;
		public UILabel m_lblCash;
	}

	/// <summary>
	/// Replaced on every shopScene call, so after a second openShop it points at the new scene's
	/// objects.
	/// </summary>
	private Shop m_shop;

	// a skin's bake texture: left half capsule R's mask, right half capsule G's; row 254 (wrapped: 14) holds the default colours at x 2, 5, 7, 10
	private static Texture2D bake(params Color[] _arDefaults)
	{
		// Array.IndexOf maps x 2, 5, 7 and 10 to _arDefaults[0] to [3]. Every other pixel is red
		// for x below 8 and green from x 8, so (3, 0) is red and (9, 0) is green.
		return tex(16, (x, y) => y == 14 && new[] { 2, 5, 7, 10 }.Contains(x) ? _arDefaults[Array.IndexOf(new[] { 2, 5, 7, 10 }, x)] : (x < 8 ? Color.red : Color.green));
	}

	internal static Renderer renderer(string _strName, int _iMaterials, Texture _texLast)
	{
		// _iMaterials must be at least 1, because the last slot, _iMaterials - 1, is indexed.
		MeshRenderer rend = new GameObject(_strName).AddComponent<MeshRenderer>();
		// Each slot gets its own shaderless material. Only the last one receives _texLast, so the
		// balloon's slot 3 has no texture and the basket's slot 4 holds the 128 px clear texture.
		Material[] arMat = Enumerable.Range(0, _iMaterials).Select(i => new Material((Shader)null)).ToArray();
		arMat[_iMaterials - 1].mainTexture = _texLast;
		rend.sharedMaterials = arMat;
		return rend;
	}

	private static UIButton button(string _strName, MonoBehaviour _target, string _strMethod)
	{
		UIButton btn = Scenes.make<UIButton>(_strName, b => b.gameObject.AddComponent<UISprite>());
		// The handler is named by a string, so the target must have a method with exactly that
		// name.
		btn.onClick.Add(new EventDelegate(_target, _strMethod));
		return btn;
	}

	private static void click(Component _comp)
	{
		// SendMessage reaches every component on the object, so UIButton's onClick delegates run
		// just as for a real click.
		_comp.gameObject.SendMessage("OnClick");
		// One frame passes before the caller asserts.
		Engine.Frame();
	}

	// the art of three skins in Resources/Skins: white models; skin 0 two colours, skin 1 four, skin 2 one
	internal static void skinArt()
	{
		// Row i goes to bake i. The two magenta entries of row 0 are what the capsule test expects
		// to leave capsules B and A disabled for skin 0.
		Color[][] arDefaults =
		{
			new[] { new Color(1f, 0.5f, 0f), Color.cyan, Color.magenta, Color.magenta },
			new[] { Color.red, Color.green, Color.blue, Color.gray },
			new[] { Color.white, Color.white, Color.magenta, Color.magenta },
		};
		for (int i = 0; i < 3; i++)
		{
			// Named "model" and "bake" plus the skin number, matching m_strTextureModel and
			// m_strTextureBake here and GUIShop's pattern names.
			Engine.AddResource("Skins/model" + i, tex(4, (x, y) => Color.white));
			Engine.AddResource("Skins/bake" + i, bake(arDefaults[i]));
		}
	}

	// the Shop scene as its inspector values would build it: three skins (price 0, 5, 10; the third needs two skins unlocked and has one colour)
	private void shopScene()
	{
		m_shop = new Shop();
		// The resources are added again each time the scene is built.
		skinArt();
		m_shop.m_arSkins = new ShopSelectBalloonSkin[3];
		for (int i = 0; i < 3; i++)
		{
			// The setup lambda captures iSkin, a fresh variable on each pass, rather than the
			// loop's shared i.
			int iSkin = i;
			// The names come out as 00_skin, 01_skin and 02_skin; the key test checks for 01_skin.
			m_shop.m_arSkins[i] = Scenes.make<ShopSelectBalloonSkin>("0" + i + "_skin", s =>
			{
				s.m_psUnlock = s.gameObject.AddComponent<ParticleSystem>();
				s.m_uiLblCondition = Scenes.make<UILabel>("Condition", null, s.transform);
				s.m_uiLockSprite = Scenes.make<UISprite>("Lock", null, s.transform);
				s.m_strTextureModel = "model" + iSkin;
				s.m_strTextureBake = "bake" + iSkin;
				// Only skin 2 is single-coloured.
				s.m_bUseSingleColor = iSkin == 2;
			});
		}
		// The temp object shares the same skin array that m_shop holds.
		ShopCapsuleSaveLoadTemp temp = Scenes.make<ShopCapsuleSaveLoadTemp>("SaveLoadTemp", t => t.m_arBalloonSkins = m_shop.m_arSkins);
		UISlider slider = Scenes.make<UISlider>("Brightness");
		ShopColorPicker picker = Scenes.make<ShopColorPicker>("Palette", p =>
		{
			p.m_transPicker = new GameObject("Picker").transform;
			p.m_uiSliderBrightness = slider;
			p.m_texPalette = new Texture2D(6, 1);	// the presets' colours side by side
			p.m_texPalette.SetPixels(new[] { Color.white, Color.white, Color.red, Color.yellow, Color.blue, Color.green });
		});
		ShopCapsuleManager.ShopCapsule[] arCapsules = new ShopCapsuleManager.ShopCapsule[4];
		m_shop.m_arCapsules = new UIButtonColorless[4];
		for (int i = 0; i < 4; i++)
		{
			// A capsule's data is built first, and its button is linked back once make has
			// returned it.
			ShopCapsuleManager.ShopCapsule capsule = arCapsules[i] = new ShopCapsuleManager.ShopCapsule { m_strCapsuleOn = "capsule_on", m_strCapsuleOff = "capsule_off" };
			// "RGBA"[i] picks the letter, so capsule 1 is named CapsuleG.
			m_shop.m_arCapsules[i] = Scenes.make<UIButtonColorless>("Capsule" + "RGBA"[i], b =>
			{
				capsule.m_uiSprite = b.gameObject.AddComponent<UISprite>();
				capsule.m_shopBlinking = b.gameObject.AddComponent<ShopBlinking>();
				capsule.m_shopBlinking.m_uiSprite = capsule.m_uiSprite;
				// A flat curve at 1 from time 0 to time 1.
				capsule.m_shopBlinking.m_acAnimationCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
			});
			capsule.m_uiButtonColorless = m_shop.m_arCapsules[i];
		}
		ShopCapsuleManager capsules = Scenes.make<ShopCapsuleManager>("Capsules", c =>
		{
			c.m_shopCapsuleR = arCapsules[0];
			c.m_shopCapsuleG = arCapsules[1];
			c.m_shopCapsuleB = arCapsules[2];
			c.m_shopCapsuleA = arCapsules[3];
			c.m_shopColorPicker = picker;
			c.m_transColorPicker = picker.m_transPicker;
			c.m_shopCapsuleSaveLoadTemp = temp;
		});
		for (int i = 0; i < 4; i++)
			m_shop.m_arCapsules[i].onClick.Add(new EventDelegate(capsules, "setSelectedCapsule" + "RGBA"[i]));
		ShopSaveLoad saveLoad = Scenes.make<ShopSaveLoad>("ShopSaveLoad", s =>
		{
			s.m_uiSpriteSaveButton = Scenes.make<UIButton>("SaveButtonLook");
			s.m_uiSpriteSaveSymbol = Scenes.make<UISprite>("SaveSymbol");
			s.m_strSaveSymbol = "save";
			s.m_strAlreadySavedSymbol = "saved";
			s.m_shopCapsuleSaveLoadTemp = temp;
			s.m_texBalloonLight = tex(4, (x, y) => Color.clear);
			s.m_texBalloonDamageOverlay = tex(4, (x, y) => Color.clear);
			// The 128 px mask is red everywhere; the basket check in assertPlayerWears expects a
			// 128 px wide texture of a single colour.
			s.m_texBasketMask = tex(128, (x, y) => Color.red);
		});
		m_shop.m_btnSave = button("SaveButton", saveLoad, "save");
		m_shop.m_btnSaveAndLeave = button("SaveAndLeaveButton", saveLoad, "saveAndLeave");
		// Four balloon slots, one per capsule, which balloonColor indexes directly.
		m_shop.m_rendBalloon = renderer("Balloon", 4, null);
		m_shop.m_rendBasket = renderer("Basket", 5, tex(128, (x, y) => Color.clear));
		m_shop.m_lblCash = Scenes.make<UILabel>("Cash");
		ShopManager manager = Scenes.make<ShopManager>("ShopManager", m =>
		{
			m.m_shopCapsuleManager = capsules;
			m.m_colorPicker = picker;
			m.m_sliderBrightness = slider;
			m.m_shopSaveLoad = saveLoad;
			m.m_rendererBalloon = m_shop.m_rendBalloon;
			m.m_rendererBasket = m_shop.m_rendBasket;
			m.m_uiLblPlayerCash = m_shop.m_lblCash;
			m.m_goSaveButton = m_shop.m_btnSave.gameObject;
			// Skin 2 needs two skins unlocked; the locked-skin test expects its condition label to
			// read "2".
			m.m_arIntSkinProgress = new[] { 0, 0, 2 };
		});
		m_shop.m_btnBuy = button("BuyButton", manager, "buy");
		// The buy button can only be made once the manager exists as its click target, so it is
		// linked to the manager afterwards.
		manager.m_goBuyButton = m_shop.m_btnBuy.gameObject;
		m_shop.m_btnExit = button("ExitButton", manager, "leaveShop");
		m_shop.m_presets = Scenes.make<ShopPredefinedColors>("Presets", p =>
		{
			p.m_uiSpriteBrightness = Scenes.make<UISprite>("BrightnessSprite");
			p.m_shopCapsuleManager = capsules;
			for (int i = 0; i < p.m_arColors.Length; i++)
			{
				p.m_arColors[i].m_uiSprite = Scenes.make<UISprite>("Preset");
				p.m_arColors[i].m_transPickerPosition = new GameObject("PresetPos").transform;
				// Preset i sits at x = (i / 5 - 0.5) * 256, which runs from -128 for i 0 to 128
				// for i 5; i 2 sits at -25.6.
				p.m_arColors[i].m_transPickerPosition.position = new Vector3((i / 5f - 0.5f) * 256f, 0f, 0f);
				// The locked-skin save test expects this 0.5 in the saved balloon colour.
				p.m_arColors[i].m_fBrightness = 0.5f;
			}
		});
		m_shop.m_toggle = Scenes.make<ShopBalloonBasketToggle>("Toggle", t =>
		{
			t.m_uiSpriteBalloon = Scenes.make<UISprite>("ToggleSprite");
			t.m_uiSpriteArrows = Scenes.make<UISprite>("Arrows");
			t.m_strBalloonSelectedSprite = "balloon";
			t.m_strBasketSelectedSprite = "basket";
			t.m_transToggle = t.transform;
		});
		m_shop.m_toggle.toggleBalloonPartSelection();	// the toggle reports its start state once
	}

	private void sceneLoader(string _strScene)
	{
		// Only "Shop" is built by hand; every other scene name goes to Scenes.create.
		if (_strScene == "Shop")
			shopScene();
		else
			Scenes.create(_strScene);
	}

	// the start without the boot chain: the profile as LoadPlayerProfile leaves it, the click sound and the loading handler
	private void profile(int _iStars, int _iSkinsUnlocked)
	{
		// Sets PlayerProfile's static state directly instead of running the start chain.
		PlayerProfile.m_buttonClickSound = Scenes.make<ButtonClickSound>("SoundManager", s =>
		{
			s.gameObject.AddComponent<AudioSource>();
			s.m_audioClick = Scenes.clip("click", 0.2f);
			// The tests tell refusals from plain clicks by the clip name "error".
			s.m_audioError = Scenes.clip("error", 0.4f);
		});
		PlayerProfile.m_loadingHandler = Scenes.make<LoadingHandler>("LoadingHandler");
		PlayerProfile.m_bLoaded = true;
		PlayerProfile.m_iStars = _iStars;
		PlayerProfile.m_iSkinsUnlocked = _iSkinsUnlocked;
		// The locked-skin test expects these exact prices to be unchanged after a refused buy.
		PlayerProfile.m_arrayIntPrice = new[] { 0, 5, 10 };
		// Set last, so the next scene load goes through sceneLoader.
		Engine.SceneLoader = sceneLoader;
	}

	private void openShop()
	{
		Engine.Frames(2);
		PlayerProfile.m_loadingHandler.load("Shop", false);
		// If loading fails, the message lists the exceptions and the last ten log lines; when the
		// log holds fewer than ten lines, Skip gets a negative count and keeps them all.
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Shop", 20), string.Join("\n", Engine.Exceptions) + string.Join("\n", Engine.Log.Skip(Engine.Log.Count - 10)));
		Engine.Frames(2);
		// Two more frames let the scene's start run before the check for exceptions.
		Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
	}

	private Color balloonColor(int _iCapsule)
	{
		// The capsule index is used directly as the material slot.
		return m_shop.m_rendBalloon.materials[_iCapsule].color;
	}

	// a level's Player reads the two .daw files in Awake: its basket and balloon wear them
	internal static void assertPlayerWears(byte[] _arBalloonPng, Color _colorBasket, Color _colorBalloon)
	{
		Player player = Flight.player(Vector3.zero);
		// The basket must be 128 px wide and entirely _colorBasket.
		Texture2D texBasket = (Texture2D)player.m_rendererBasket.material.mainTexture;
		Texture2D texBalloon = (Texture2D)player.m_renderDamage.material.mainTexture;
		Assert.Equal(128, texBasket.width);
		Assert.True(texBasket.GetPixels().All(c => c == _colorBasket));
		Assert.Contains(_colorBalloon, texBalloon.GetPixels());
		// The balloon texture must re-encode to exactly the bytes that were read from Ballon.daw,
		// so that file has to hold the balloon texture as PNG.
		Assert.Equal(_arBalloonPng, texBalloon.EncodeToPNG());
	}

	[Fact]
	public void shopChoosesBuysColoursSavesAndTheBalloonWearsIt()
	{
		// Runs the full boot chain, unlike profile, before the stars and unlocks are set.
		bootToStartMenu(sceneLoader);
		PlayerProfile.m_arraySaveDataLevel[0].m_iHighscore = 3;	// the stars are the levels' highscores
		PlayerProfile.m_arraySaveDataLevel[1].m_iHighscore = 12;
		// 15 is the sum of the two highscores, 3 + 12.
		PlayerProfile.m_iStars = 15;
		PlayerProfile.m_iSkinsUnlocked = 2;
		openShop();
		// Opening the shop alone writes SaveDataShop.sav.
		Assert.True(File.Exists(Path.Combine(m_strData, "SaveDataShop.sav")));
		Assert.Equal("15", m_shop.m_lblCash.text);

		click(m_shop.m_arSkins[2]);	// two skins bought in one visit: each price is saved
		// Skin 2 costs 10, leaving 5.
		click(m_shop.m_btnBuy);
		click(m_shop.m_arSkins[1]);
		// An unowned skin shows the buy button and hides the save button.
		Assert.True(m_shop.m_btnBuy.gameObject.activeSelf && !m_shop.m_btnSave.gameObject.activeSelf);
		// Skin 1 costs 5, leaving 0.
		click(m_shop.m_btnBuy);
		Assert.Equal("0", m_shop.m_lblCash.text);
		// The prices are read back from the saved profile, not from memory.
		Assert.Equal(new[] { 0, 0, 0 }, SaveLoad.Load<SaveDataPlayer>("PlayerProfile").m_arrayIntPrice.Take(3));
		Assert.Equal(ShopSelectBalloonSkin.LockStatus.Unlocked, m_shop.m_arSkins[1].eBuyStatus);
		Assert.True(m_shop.m_btnSave.gameObject.activeSelf);

		// Capsule G colours balloon slot 1.
		click(m_shop.m_arCapsules[1]);
		m_shop.m_presets.setColor5();	// blue
		Assert.Equal(Color.blue, balloonColor(1));
		// Switches to the basket, so capsule R's colour goes to basket material 0.
		m_shop.m_toggle.toggleBalloonPartSelection();
		click(m_shop.m_arCapsules[0]);
		m_shop.m_presets.setColor4();	// yellow
		Assert.Equal(Color.yellow, m_shop.m_rendBasket.materials[0].color);
		click(m_shop.m_btnSave);
		Engine.Frames(3);
		// Three frames after the click, the save has run as far as hiding its progress dialog.
		Assert.Contains("EtceteraAndroid.hideProgressDialog()", Engine.Log);
		// Read now for the byte comparison after the reopen.
		byte[] arBalloon = File.ReadAllBytes(Path.Combine(m_strData, "Ballon.daw"));
		Assert.True(File.Exists(Path.Combine(m_strData, "Basket.daw")));
		click(m_shop.m_btnExit);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "StartMenu", 20));

		// Reopening builds a new scene through sceneLoader, and the state below comes back from
		// the saved files.
		openShop();
		Assert.Equal(1, ShopManager.instance.m_shopCapsuleManager.iCurrentSkinIndex);
		Assert.Equal(Color.blue, balloonColor(1));
		// Red is skin 1's first default colour, which was never changed.
		Assert.Equal(Color.red, balloonColor(0));
		Assert.Equal(Color.yellow, m_shop.m_rendBasket.materials[0].color);
		Assert.Equal(ShopSelectBalloonSkin.LockStatus.Unlocked, m_shop.m_arSkins[1].eBuyStatus);
		Assert.Equal(ShopSelectBalloonSkin.LockStatus.Unlocked, m_shop.m_arSkins[2].eBuyStatus);

		assertPlayerWears(arBalloon, Color.yellow, Color.blue);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void skinLockedByProgressOrTooDearIsRefused()
	{
		profile(3, 1);
		openShop();
		// The label shows skin 2's progress requirement, 2, while only one skin is unlocked.
		Assert.Equal("2", m_shop.m_arSkins[2].m_uiLblCondition.text);
		click(m_shop.m_arSkins[2]);	// nothing happens
		// No sound is played at all, not even the error clip.
		Assert.Equal(0, clickSound().oneShotCount);
		Assert.Equal(0, ShopManager.instance.m_shopCapsuleManager.iCurrentSkinIndex);

		click(m_shop.m_arSkins[1]);
		Assert.Equal(1, ShopManager.instance.m_shopCapsuleManager.iCurrentSkinIndex);
		// 3 stars against a price of 5, so the buy is refused.
		click(m_shop.m_btnBuy);
		Assert.Equal("error", clickSound().lastOneShotClip.name);
		Assert.Equal(new[] { 0, 5, 10 }, PlayerProfile.m_arrayIntPrice);
		Assert.Equal("3", m_shop.m_lblCash.text);
		Assert.Equal(ShopSelectBalloonSkin.LockStatus.Unlock, m_shop.m_arSkins[1].eBuyStatus);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void capsulesAreColouredAndClearedWithTheSkin()
	{
		// 0 stars, but skins 0 and 1 are already unlocked.
		profile(0, 2);
		openShop();
		ShopCapsuleManager capsules = ShopManager.instance.m_shopCapsuleManager;
		// Skin 0 is the selected skin on opening.
		Assert.Equal(2, capsules.iActiveCapsulesCount);	// skin 0: capsules B and A unused (magenta)
		Assert.False(m_shop.m_arCapsules[2].isEnabled || m_shop.m_arCapsules[3].isEnabled);
		click(m_shop.m_arCapsules[1]);
		m_shop.m_presets.setColor6();	// green
		Assert.Equal(Color.green, balloonColor(1));
		Assert.Equal(Color.green, capsules.arCapsules[1].m_uiSprite.color);

		click(m_shop.m_arSkins[2]);	// one colour: only capsule R
		Assert.Equal(1, capsules.iActiveCapsulesCount);
		Assert.False(m_shop.m_arCapsules[1].isEnabled);
		// Switching back to skin 0 brings capsule G back with the green it was given.
		click(m_shop.m_arSkins[0]);	// back: the skin keeps its colours
		Assert.True(m_shop.m_arCapsules[1].isEnabled);
		Assert.Equal(Color.green, balloonColor(1));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void saveNeedsAChangeAndSaveAndLeaveGoesBackToTheLevelStats()
	{
		// Only skin 0 unlocked and nothing changed yet.
		profile(0, 1);
		openShop();
		click(m_shop.m_btnSave);
		Engine.Frames(2);
		// A save without any change is refused and writes no Ballon.daw.
		Assert.Equal("error", clickSound().lastOneShotClip.name);
		Assert.False(File.Exists(Path.Combine(m_strData, "Ballon.daw")));

		click(m_shop.m_arCapsules[0]);
		m_shop.m_presets.setColor3();	// red
		// With this flag set, save-and-leave returns to LevelStatsMenu instead of StartMenu.
		PlayerProfile.m_bWasInStatsMenu = true;
		click(m_shop.m_btnSaveAndLeave);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "LevelStatsMenu", 20));
		Assert.True(File.Exists(Path.Combine(m_strData, "Ballon.daw")));
		Assert.False(File.Exists(Path.Combine(m_strData, "Basket.daw")));	// the basket was not changed
		SaveDataShop saveData = SaveLoad.Load<SaveDataShop>("SaveDataShop");
		// Pattern 0 is skin 0, the one being coloured.
		Assert.Equal(0, saveData.m_iPattern);
		Assert.Equal(Color.red, (Color)saveData.m_savedColorsBallon[0]);
		Assert.Equal(0.5f, saveData.m_savedColorsBallon[0].brightness);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void saveAndLeaveWithNothingToSaveLeaves()
	{
		// Nothing is changed before the save-and-leave click.
		profile(0, 1);
		openShop();
		PlayerProfile.m_bWasInStatsMenu = true;
		click(m_shop.m_btnSaveAndLeave);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "LevelStatsMenu", 20));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void aSelectableIsOnScreenWhereTheUICameraSeesIt()
	{
		Scenes.make<Camera>("UICamera", c => c.gameObject.AddComponent<UICamera>());
		// Both selectables lie 10 units along z; they differ only in x, -1 against 100.
		Assert.True(Scenes.make<UISelectable>("Seen", s => s.transform.position = new Vector3(-1f, 1f, 10f)).bIsOnScreen());
		Assert.False(Scenes.make<UISelectable>("Aside", s => s.transform.position = new Vector3(100f, 0f, 10f)).bIsOnScreen());
	}

	// key navigation as the Shop scene wires it: a UI camera; the skins in a scroll view that centres the one chosen; keys on skins,
	// capsules, the exit and photo buttons (each of these two with one keys component for the shop and one for photo mode)
	private ShopPhotoModeManager m_photo;
	/// <summary>
	/// The key test reads its local x to see which skin was centred.
	/// </summary>
	private UIPanel m_panelSkins;

	private static T keys<T>(Component _comp) where T : UIButtonKeys { return _comp.gameObject.AddComponent<T>(); }

	private void keysSceneLoader(string _strScene)
	{
		// Builds the plain scene first; the key navigation is only added to Shop.
		sceneLoader(_strScene);
		if (_strScene != "Shop")
			return;
		Scenes.make<Camera>("UICamera").gameObject.AddComponent<UICamera>();
		// A soft-clipped panel with a scroll view, holding a grid that centres on a child.
		m_panelSkins = Scenes.make<UIPanel>("SkinsPanel", p => { p.clipping = UIDrawCall.Clipping.SoftClip; p.gameObject.AddComponent<UIScrollView>(); });
		Transform transGrid = Scenes.make<UICenterOnChild>("Grid", null, m_panelSkins.transform).transform;
		UIButtonKeys[] arSkins = new UIButtonKeys[3];
		for (int i = 0; i < 3; i++)
		{
			m_shop.m_arSkins[i].transform.parent = transGrid;
			// Skins sit 100 apart, so centring on skin 1 moves the panel to x -100, as the key
			// test checks.
			m_shop.m_arSkins[i].transform.localPosition = new Vector3(i * 100f, 0f, 0f);
			m_shop.m_arSkins[i].gameObject.AddComponent<UICenterOnClick>();
			arSkins[i] = keys<UIButtonKeysBalloonSkins>(m_shop.m_arSkins[i]);
		}
		UIButton btnPhoto = Scenes.make<UIButton>("PhotoButton", b => b.gameObject.AddComponent<UISprite>());
		UIButtonKeysToMostRightActiveCapsuleOrSaveOrBuyButton keysExit = keys<UIButtonKeysToMostRightActiveCapsuleOrSaveOrBuyButton>(m_shop.m_btnExit);
		UIButtonKeysToMostRightActiveCapsuleOrSaveOrBuyButton keysPhoto = keys<UIButtonKeysToMostRightActiveCapsuleOrSaveOrBuyButton>(btnPhoto);
		UIButtonKeys keysExitPhoto = keys<UIButtonKeys>(m_shop.m_btnExit), keysPhotoPhoto = keys<UIButtonKeys>(btnPhoto);
		// These photo-mode components start disabled; in photo mode, Down from the photo button
		// has to reach the exit through them.
		keysExitPhoto.enabled = keysPhotoPhoto.enabled = false;
		UIButtonKeys keysSave = keys<UIButtonKeys>(m_shop.m_btnSave);
		foreach (UIButtonKeysToMostRightActiveCapsuleOrSaveOrBuyButton k in new[] { keysExit, keysPhoto })
		{
			k.m_goSaveButton = m_shop.m_btnSave.gameObject;
			k.m_goBuyButton = m_shop.m_btnBuy.gameObject;
			// Down from the exit or photo button goes to the save or buy button, whichever is
			// active; the key test reaches BuyButton this way for an unowned skin.
			k.m_eSwitchToSaveOrBuyButtonKey = UIButtonKeys.Direction.Down;
			k.m_uiButtonR = m_shop.m_arCapsules[0];
			k.m_uiButtonG = m_shop.m_arCapsules[1];
			k.m_uiButtonB = m_shop.m_arCapsules[2];
			k.m_uiButtonA = m_shop.m_arCapsules[3];
			k.selectOnDown = keysSave;
		}
		keysPhotoPhoto.selectOnDown = keysExitPhoto;
		keysExitPhoto.selectOnUp = keysPhotoPhoto;
		UIButtonKeysCapsules[] arCapsules = new UIButtonKeysCapsules[4];
		for (int i = 0; i < 4; i++)
		{
			m_shop.m_arCapsules[i].gameObject.SetActive(false);	// their Awake looks at their neighbours
			arCapsules[i] = keys<UIButtonKeysCapsules>(m_shop.m_arCapsules[i]);
			arCapsules[i].m_bIsLastCapsule = i == 3;
			arCapsules[i].m_goPhotoButton = btnPhoto.gameObject;
			arCapsules[i].m_goExitButton = m_shop.m_btnExit.gameObject;
			// R, G and B lead down to skin 0; A leads down to the photo button.
			arCapsules[i].selectOnDown = i < 3 ? arSkins[0] : keysPhoto;
			// Left from R wraps back to the last skin.
			arCapsules[i].selectOnLeft = i > 0 ? arCapsules[i - 1] : arSkins[2];
		}
		for (int i = 0; i < 4; i++)
		{
			// Right from A leads to the exit button.
			arCapsules[i].selectOnRight = i < 3 ? arCapsules[i + 1] : keysExit;
			// Reactivated only after all four have selectOnRight set, so each Awake sees every
			// neighbour.
			m_shop.m_arCapsules[i].gameObject.SetActive(true);
		}
		for (int i = 0; i < 3; i++)
		{
			arSkins[i].selectOnLeft = i > 0 ? arSkins[i - 1] : null;
			// Right from the last skin leads to capsule R.
			arSkins[i].selectOnRight = i < 2 ? arSkins[i + 1] : arCapsules[0];
		}
		keysExit.selectOnLeft = keysPhoto.selectOnLeft = arCapsules[3];
		Transform transPhotoPos = new GameObject("PhotoPos").transform;
		// The photo test expects the shop camera to move to exactly this position and back to
		// zero.
		transPhotoPos.position = new Vector3(0f, 2f, -5f);
		m_photo = btnPhoto.gameObject.AddComponent<ShopPhotoModeManager>();
		m_photo.m_uiButton = btnPhoto;
		m_photo.m_uiSprite = btnPhoto.GetComponent<UISprite>();
		m_photo.m_strToPhoto = "camera";
		m_photo.m_strFromPhotoBack = "back";
		m_photo.m_touchBalloon = m_shop.m_rendBalloon.gameObject.AddComponent<TouchBalloon>();
		m_photo.m_shopPhotoModeCamera = Scenes.make<ShopPhotoModeCamera>("ShopCamera", c => c.m_transPhotoPos = transPhotoPos);
		m_photo.m_exitUIButtonKeysShopMode = keysExit;
		m_photo.m_exitUIButtonKeysPhotoMode = keysExitPhoto;
		m_photo.m_photoUIButtonKeysShopMode = keysPhoto;
		m_photo.m_photoUIButtonKeysPhotoMode = keysPhotoPhoto;
		// Clicking the photo button toggles photo mode.
		btnPhoto.onClick.Add(new EventDelegate(m_photo, "togglePhotoMode"));
	}

	private static string selected() { return UICamera.selectedObject.name; }

	[Fact]
	public void keysMoveThroughSkinsCapsulesAndButtons()
	{
		// Skins 0 and 1 unlocked, with 8 stars.
		profile(8, 2);
		Engine.SceneLoader = keysSceneLoader;
		openShop();
		ShopCapsuleManager capsules = ShopManager.instance.m_shopCapsuleManager;
		UICamera.selectedObject = m_shop.m_arSkins[0].gameObject;
		pressKey(KeyCode.RightArrow);
		// Fifty frames give the centring time to reach x -100.
		Engine.Frames(50);
		Assert.Equal("01_skin", selected());
		Assert.Equal(-100f, m_panelSkins.transform.localPosition.x, 0);	// centred on skin 1
		pressKey(KeyCode.Return);
		Assert.Equal(1, capsules.iCurrentSkinIndex);	// four colours, not owned
		UICamera.selectedObject = m_shop.m_btnExit.gameObject;
		pressKey(KeyCode.DownArrow);
		// Skin 1 is not owned, so Down leads to the buy button rather than the save button.
		Assert.Equal("BuyButton", selected());
		UICamera.selectedObject = m_shop.m_arSkins[0].gameObject;
		pressKey(KeyCode.Return);	// two colours, owned
		pressKey(KeyCode.RightArrow);
		pressKey(KeyCode.RightArrow);
		// The third press moves from the last skin to capsule R, which also selects capsule R in
		// the manager.
		pressKey(KeyCode.RightArrow);	// from the last skin to the capsules
		Assert.Equal("CapsuleR", selected());
		Assert.Same(capsules.arCapsules[0], capsules.shopCapsuleSelected);
		pressKey(KeyCode.RightArrow);
		Assert.Equal(1, capsules.iSelectedCapsuleIndex);
		pressKey(KeyCode.RightArrow);	// past the last active capsule: the exit
		Assert.Equal("ExitButton", selected());
		Assert.Null(capsules.shopCapsuleSelected);
		pressKey(KeyCode.LeftArrow);	// back to the rightmost active capsule
		Assert.Equal("CapsuleG", selected());
		Assert.Same(capsules.arCapsules[1], capsules.shopCapsuleSelected);
		// From capsule G, Down leads to the photo button.
		pressKey(KeyCode.DownArrow);	// the capsule below is off: the photo button
		Assert.Equal("PhotoButton", selected());
		pressKey(KeyCode.DownArrow);
		// Skin 0 is owned, so this Down reaches the save button.
		Assert.Equal("SaveButton", selected());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void photoModeByKeyMovesTheCameraTurnsTheBalloonAndGivesTheCapsuleBack()
	{
		profile(8, 2);
		Engine.SceneLoader = keysSceneLoader;
		openShop();
		ShopCapsuleManager capsules = ShopManager.instance.m_shopCapsuleManager;
		// Capsule G is selected before photo mode, to check that it comes back afterwards.
		capsules.setSelectedCapsuleG();
		UICamera.selectedObject = m_photo.m_uiButton.gameObject;
		pressKey(KeyCode.Return);	// one click, though the button has two keys components
		Engine.Frames(30);
		Assert.True(m_photo.bPhotoMode);
		Assert.Equal("back", m_photo.m_uiSprite.spriteName);
		Assert.True(m_photo.m_shopPhotoModeCamera.transform.position == new Vector3(0f, 2f, -5f));
		// Photo mode clears the capsule selection.
		Assert.Null(capsules.shopCapsuleSelected);
		Transform transBalloon = m_shop.m_rendBalloon.transform;
		float fYaw = transBalloon.eulerAngles.y;
		Engine.SetMouse(new Vector3(100f, 100f, 0f), true);
		Engine.Frame();
		Engine.SetMouse(new Vector3(140f, 100f, 0f), true);
		Engine.Frame();
		// A 40 px drag to the right; eulerAngles.y wraps into 0 to 360, so a turn to -20 reads as
		// 340, hence the subtraction of 360.
		Assert.Equal(fYaw - 20f, transBalloon.eulerAngles.y - 360f, 2);	// half a degree a pixel
		pressKey(KeyCode.DownArrow);	// the photo mode's keys
		Assert.Equal("ExitButton", selected());
		pressKey(KeyCode.UpArrow);
		// The photo button again, so photo mode is toggled off.
		pressKey(KeyCode.Return);
		Engine.Frames(30);
		Assert.False(m_photo.bPhotoMode);
		Assert.True(m_photo.m_shopPhotoModeCamera.transform.position == Vector3.zero);
		Assert.Same(capsules.arCapsules[1], capsules.shopCapsuleSelected);
		// The restored capsule blinks again.
		Assert.True(capsules.arCapsules[1].m_shopBlinking.enabled);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void aSkinUnlockedAfterALevelPlaysItsEffect()
	{
		profile(8, 2);
		// Skin 1 already costs 0, as the level stats leave it.
		PlayerProfile.m_arrayIntPrice = new[] { 0, 0, 10 };
		PlayerProfile.m_lUnlockedSkins.Add(1);	// as the level stats leave it
		openShop();
		ShopSelectBalloonSkin skin = m_shop.m_arSkins[1];
		// Its unlock effect plays as soon as the shop opens.
		Assert.True(skin.m_psUnlock.isPlaying);
		Assert.Equal(ShopSelectBalloonSkin.LockStatus.Unlocked, skin.eBuyStatus);
		Engine.Frames(20);
		Assert.False(skin.m_uiLockSprite.enabled);
		// After twenty frames the lock is hidden and the pending unlock list is empty.
		Assert.Empty(PlayerProfile.m_lUnlockedSkins);
		Assert.Empty(Engine.Exceptions);
	}
}

// Stands in for Unity's scene files: builds "Preloader", "MainMenu", "Game" and "Mode-1" from the real
// classes and wires each public field as the inspector would. Sprites and clips are blank, named placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>Seconds of game time a frame.</summary>
	public const float Step = 0.125f;

	/// <summary>
	/// Each builder is found by name when a queued load takes effect, so Register must run first; a
	/// name that was never registered makes that lookup throw.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["Preloader"] = () => Obj("Preloader").AddComponent<Preloader>();
		Engine.scenes["MainMenu"] = MainMenu;
		Engine.scenes["Game"] = Game;
		Engine.scenes["Mode-1"] = Mode1;
	}

	/// <summary>
	/// A null parent makes a root object, which a single-mode load removes. During a build the
	/// object is not yet loaded, so SetActive only records the flag; Awake and OnEnable come when
	/// the load refreshes the roots.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Panels start inactive, so their scripts wake only when a menu script first shows them.
	/// </summary>
	static GameObject Panel(string name, GameObject parent) => Obj(name, parent, false);

	/// <summary>
	/// The child takes the component's name, which GameObject.Find uses in the tests, such as
	/// CashText.
	/// </summary>
	static T Add<T>(string name, GameObject parent) where T : Component, new() => Obj(name, parent).AddComponent<T>();

	/// <summary>
	/// A blank asset with only its name, which the tests compare and AudioSource prints.
	/// </summary>
	static T Art<T>(string name) where T : Object, new() => new T { name = name };

	/// <summary>A button whose Image shows its normal sprite, with highlighted and disabled ones in its state.</summary>
	static GameObject ButtonObj(string name, GameObject parent)
	{
		var g = Obj(name, parent);
		g.AddComponent<Image>().sprite = Art<Sprite>(name);
		// For the name MusicON the three sprites are MusicON, MusicONHighlighted and
		// MusicONDisabled, so a swap of the Image sprite to one from the state shows up by name.
		g.AddComponent<Button>().spriteState = new SpriteState { highlightedSprite = Art<Sprite>(name + "Highlighted"), disabledSprite = Art<Sprite>(name + "Disabled") };
		return g;
	}

	static void MainMenu()
	{
		Obj("BackgroundMusic").AddComponent<AudioSource>();
		var sounds = Obj("MusicController");
		sounds.AddComponent<AudioSource>();
		var music = sounds.AddComponent<MusicController>();
		music.buttonAudioClip = Art<AudioClip>("ButtonClick");
		music.bonusAudioClip = Art<AudioClip>("Bonus");
		music.powerUpAudioClip = Art<AudioClip>("PowerUp");
		music.headShotClip = Art<AudioClip>("HeadShot");
		foreach (var name in new[] { "MenuBackground1", "MenuBackground2" })
		{
			var background = Obj(name);
			background.AddComponent<Renderer>();
			background.AddComponent<MenuTextureRotation>();
		}

		// Menu panels are direct children of this root named Canvas, which is what the tests'
		// panel list filters on.
		var canvas = Obj("Canvas");
		var menu = canvas.AddComponent<MainMenuManager>();
		var wallet = Obj("Wallet", canvas);
		menu.cashText = Add<Text>("CashText", wallet);
		menu.goldText = Add<Text>("GoldText", wallet);
		// The RectTransform replaces the object's Transform and takes over the Wallet parent, so
		// the field and the object's transform are one component.
		menu.energyImageMask = Obj("EnergyMask", wallet).AddComponent<RectTransform>();
		menu.firstTimePanel = Panel("FirstTimePanel", canvas);
		menu.mainMenuPanel = Obj("MainMenuPanel", canvas);
		menu.saveText = Add<Text>("SaveText", menu.mainMenuPanel);
		menu.saveTexts = new[] { "Your progress is saved on this device.", "Headshots pay extra cash and gold.", "A level costs 5 energy." };

		// Both selection managers hold both panels, so each can hide itself and show the other.
		var modePanel = menu.modeSelectionPanel = Panel("ModeSelectionPanel", canvas);
		var levelPanel = menu.levelSelectionPanel = Panel("LevelSelectionPanel", canvas);
		var modes = modePanel.AddComponent<ModeSelectionManager>();
		modes.modeSelectionPanel = modePanel;
		modes.levelSelectionPanel = levelPanel;
		modes.modes = Enumerable.Range(1, 3).Select(i => ButtonObj("Mode" + i, modePanel)).ToArray();
		var levels = levelPanel.AddComponent<LevelSelectionManager>();
		levels.modeSelectionPanel = modePanel;
		levels.levelSelectionPanel = levelPanel;
		// The loading panel hangs off the canvas, not the level panel, so hiding the level panel
		// leaves it visible.
		levels.loadingPanel = Panel("LoadingPanel", canvas);
		levels.loadingPanel.AddComponent<LoadingManager>();
		// The assignments inside the array set the three group fields as well as the array used
		// below.
		var groups = new[] { levels.level1_10Panel = Obj("Level1-10Panel", levelPanel), levels.level11_20Panel = Obj("Level11-20Panel", levelPanel), levels.level21_30Panel = Obj("Level21-30Panel", levelPanel) };
		levels.levels = Enumerable.Range(1, 30).Select(i =>
		{
			// Integer division picks the group: level 10 gives (10 - 1) / 10 = 0, the 1-10 group,
			// and level 11 gives 1, the 11-20 group.
			var button = ButtonObj("Level" + i, groups[(i - 1) / 10]);
			// The LockImage child's active flag is what the tests read as the level's lock.
			Add<Image>("LockImage", button).sprite = Art<Sprite>("Lock");
			return button;
		}).ToArray();

		menu.quitPanel = Panel("QuitPanel", canvas);
		var profile = (menu.profilePanel = Panel("ProfilePanel", canvas)).AddComponent<PlayerProfile>();
		profile.name = Add<InputField>("NameInput", menu.profilePanel);
		profile.kills = Add<Text>("Kills", menu.profilePanel);
		profile.playerDeath = Add<Text>("Deaths", menu.profilePanel);
		profile.headShots = Add<Text>("HeadShots", menu.profilePanel);
		profile.gunsBought = Add<Text>("GunsBought", menu.profilePanel);
		profile.itemsBought = Add<Text>("ItemsBought", menu.profilePanel);

		var settings = menu.settingPanel = Panel("SettingPanel", canvas);
		menu.musicONButton = ButtonObj("MusicON", settings);
		menu.musicOFFButton = ButtonObj("MusicOFF", settings);
		menu.soundONButton = ButtonObj("SoundON", settings);
		menu.soundOFFButton = ButtonObj("SoundOFF", settings);
		menu.low = Add<Toggle>("Low", settings);
		menu.medium = Add<Toggle>("Medium", settings);
		menu.high = Add<Toggle>("High", settings);
		menu.privacyButton = ButtonObj("PrivacyButton", settings);
		menu.customerButton = ButtonObj("CustomerButton", settings);

		menu.dailyRewardPanel = Panel("DailyRewardPanel", canvas);
		menu.shopPanel = Panel("ShopPanel", canvas);
		menu.spinWheelPanel = Panel("SpinWheelPanel", canvas);
		var weapons = menu.weaponSelectionPanel = Panel("WeaponSelectionPanel", canvas);
		weapons.AddComponent<WeaponShopManager>();
		weapons.AddComponent<WeaponUpgradeManager>();
		menu.megaBundlePanel = Panel("MegaBundlePanel", canvas);
		// BuySuccessManager sits on the canvas, which starts active, so it wakes before its panel
		// is shown.
		var buySuccess = canvas.AddComponent<BuySuccessManager>();
		buySuccess.weaponSelectionPanel = weapons;
		buySuccess.buySuccessPanel = Panel("BuySuccessPanel", canvas);
	}

	static void Game()
	{
		var game = Obj("GameManager").AddComponent<GameManager>();
		game.fpsPlayer = Obj("Player");
		game.fpsPlayer.AddComponent<FPSPlayer>();
		var canvas = Obj("Canvas");
		// Gameplay UI sits under UICanvas, so it never appears among the tests' direct canvas
		// panels and hides along with UICanvas.
		game.uiCanvas = Obj("UICanvas", canvas);
		game.gamePlayPanel = Obj("GamePlayPanel", game.uiCanvas);
		game.enemyKilledText = Add<Text>("EnemyKilledText", game.gamePlayPanel);
		game.headShotText = Add<Text>("HeadShotText", game.gamePlayPanel);
		game.healthFillImage = Add<Image>("HealthFill", game.gamePlayPanel);
		game.healthFillImage.sprite = Art<Sprite>("HealthBar");
		game.pausePanel = Panel("PausePanel", canvas);
		game.levelCompletePanel = Panel("LevelCompletePanel", canvas);
		game.cashRewardText = Add<Text>("CashRewardText", game.levelCompletePanel);
		game.goldRewardText = Add<Text>("GoldRewardText", game.levelCompletePanel);
		game.doubleRewardButton = ButtonObj("DoubleRewardButton", game.levelCompletePanel).GetComponent<Button>();
		game.levelFailPanel = Panel("LevelFailPanel", canvas);
		game.loadingPanel = Panel("LoadingPanel", canvas);
		game.shopPanel = Panel("ShopPanel", canvas);
		game.levelLoadFade = Panel("LevelLoadFade", canvas);
	}

	static void Mode1()
	{
		// Ten level objects become root objects of this scene, each with a StartingPoint child at
		// x = 10 × i, so Level4's StartingPoint sits at (40, 0, 5).
		var loader = Obj("LevelLoadingManager").AddComponent<LevelLoadingManager>();
		loader.levels = Enumerable.Range(1, 10).Select(i =>
		{
			var level = Obj("Level" + i);
			Obj("StartingPoint", level).transform.position = new Vector3(10f * i, 0f, 5f);
			return level;
		}).ToArray();
	}
}

/*
 * End-to-end tests of the program's jobs: each test loads scenes through SceneManager, types
 * command lines into Program.Run and checks saved prefs, shown panels, texts and printed lines.
 * Prefs, registered scenes, Time and leftover objects are static and shared, so the constructor
 * resets what it can before each test and tests never run in parallel. Menu and Level store the
 * prefs a scene reads on load, then load it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/jobs.md, then the rules the jobs rest on. Scenes are built by Game/Scenes.cs
/// and clicks are typed through Program.Run, as the program joins them.
/// </summary>
public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every one; Time.time is never
	/// reset, and the last test's objects stay until a single-mode load removes the unkept ones.
	/// </summary>
	public JobTests()
	{
		Scenes.Register();
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1f;
		Screen.sleepTimeout = 0;
		Engine.quit = false;
	}

	/// <summary>Runs the typed lines and returns what they printed.</summary>
	static string Type(params string[] lines)
	{
		// Debug.Log and the stubs print through Console.Out, so this captures both; finally
		// restores the console even if a line throws.
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			foreach (var line in lines)
				Program.Run(line);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	static void Load(string scene)
	{
		// A load takes effect only at the start of a frame, so the wait is what runs it.
		SceneManager.LoadScene(scene);
		Type("wait 0.25");
	}

	static MainMenuManager Menu()
	{
		// With FIRSTTIME set the menu opens on its main panel, skipping the first-launch panel and
		// gift.
		PlayerPrefs.SetInt("FIRSTTIME", 1);
		Load("MainMenu");
		return MainMenuManager.Instance;
	}

	static GameManager Level(int mode, int level)
	{
		PlayerPrefs.SetInt("SELECTEDMODEINDEX", mode);
		PlayerPrefs.SetInt("SELECTEDLEVELINDEX", level);
		Load("Game");
		return GameManager.Instance;
	}

	static void Complete(GameManager game)
	{
		// One kill short of the total, so one OnEnemyKilled completes the level; the two seconds
		// cover the delay before the complete panel shows.
		game.enemyKilled = game.totalEnemies - 1;
		Type("GameManager.OnEnemyKilled", "wait 2");
	}

	static int Pref(string key) => PlayerPrefs.GetInt(key);
	static bool Shown(string name) => GameObject.Find(name) != null;
	static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
	static bool Locked(int level) => GameObject.Find("Level" + level).transform.Find("LockImage").gameObject.activeSelf;
	static string Sprite(GameObject button) => button.GetComponent<Image>().sprite.name;

	/// <summary>The panels shown under the canvas.</summary>
	static string[] Panels() => Object.FindObjectsOfType<Transform>()
		.Where(t => t.parent?.gameObject.name == "Canvas" && t.gameObject.name.EndsWith("Panel")).Select(t => t.gameObject.name).ToArray();

	[Fact]
	public void Boot()
	{
		// Sleep is turned off at once, but the menu comes only after time passes.
		Load("Preloader");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Null(Object.FindObjectOfType<MainMenuManager>());
		Type("wait 1");
		Assert.NotNull(Object.FindObjectOfType<MainMenuManager>());
	}

	[Fact]
	public void FirstLaunchWritesDefaultsAndGivesTheGiftOnce()
	{
		// Without FIRSTTIME the menu writes defaults and shows the first-time panel; the gift
		// plays the bonus sound, banks 250 cash, 30 gold, 4 grenades, 6 health kits and 50 energy,
		// and opens the main panel.
		Load("MainMenu");
		Assert.Equal(new[] { "FirstTimePanel" }, Panels());
		Assert.Equal(new[] { 1, 1, 0, 1, 1, 0, 1 }, new[] { "MUSIC", "SOUND", "QUALITY", "SHIELDCOUNT", "M1911DAMAGELEVEL", "M1911BURSTLEVEL", "MSRBURSTLEVEL" }.Select(Pref));
		Assert.Equal("M1911", PlayerPrefs.GetString("SELECTEDWEAPONFORUPGRADE"));
		Assert.Contains("PlayOneShot Bonus", Type("MainMenuManager._CollectFirstTimeRewardButton"));
		Assert.Equal(new[] { 250, 30, 4, 6, 50 }, new[] { "CASH", "GOLD", "GRENADE", "HEALTHKIT", "ENERGY" }.Select(Pref));
		Assert.Equal(new[] { "MainMenuPanel" }, Panels());
		Assert.Equal(("250", "30"), (Text("CashText"), Text("GoldText")));

		// On the next launch the emptied shield count and the cash stay, so defaults and gift
		// apply only once.
		PlayerPrefs.SetInt("SHIELDCOUNT", 0);
		Load("MainMenu");
		Assert.Equal(new[] { "MainMenuPanel" }, Panels());
		Assert.Equal((0, 250), (Pref("SHIELDCOUNT"), Pref("CASH")));
	}

	[Fact]
	public void WalletAndTip()
	{
		PlayerPrefs.SetInt("CASH", 40);
		PlayerPrefs.SetInt("GOLD", 7);
		PlayerPrefs.SetInt("ENERGY", 150);
		var menu = Menu();
		Assert.Equal(("40", "7"), (Text("CashText"), Text("GoldText")));
		// 150 energy gives a mask scale of 0.25; 100 energy gives 0.5 in the shop test.
		Assert.Equal(0.25f, GameObject.Find("EnergyMask").transform.localScale.x);
		Assert.Contains(Text("SaveText"), menu.saveTexts);
	}

	[Fact]
	public void MenuPanels()
	{
		var menu = Menu();
		// Play and the weapon shop show an interstitial and settings does not; daily bonus, spin
		// wheel and profile open over the mode panel, while settings, quit and back each leave one
		// panel.
		Assert.Contains("interstitial", Type("MainMenuManager._PlayButton"));
		Assert.Equal(new[] { "ModeSelectionPanel" }, Panels());
		Type("MainMenuManager._DailyBonusButton", "MainMenuManager._SpinWheelButton", "MainMenuManager._ProfileButton");
		Assert.Equal(new[] { "ModeSelectionPanel", "ProfilePanel", "DailyRewardPanel", "SpinWheelPanel" }, Panels());
		Assert.DoesNotContain("interstitial", Type("MainMenuManager._SettingButton"));
		Assert.Equal(new[] { "SettingPanel" }, Panels());
		Type("MainMenuManager._QuitButton");
		Assert.Equal(new[] { "QuitPanel" }, Panels());
		Type("MainMenuManager._BackToMainMenu");
		Assert.Equal(new[] { "MainMenuPanel" }, Panels());
		menu.megaBundlePanel.SetActive(true);
		Type("MainMenuManager._BackFromMegaBundleButton");
		Assert.Equal(new[] { "MainMenuPanel" }, Panels());
		Assert.Contains("interstitial", Type("MainMenuManager._WeaponShopButton"));
		Assert.Equal(new[] { "WeaponSelectionPanel" }, Panels());
		Object.FindObjectOfType<BuySuccessManager>().buySuccessPanel.SetActive(true);
		Assert.Contains("interstitial", Type("BuySuccessManager._BuySuccessButton"));
		Assert.Equal(new[] { "WeaponSelectionPanel" }, Panels());
	}

	[Fact]
	public void SettingsAreSavedAndRestoredOnTheNextLaunch()
	{
		Load("MainMenu");
		var menu = MainMenuManager.Instance;
		// No saved QUALITY reads as 0, the low toggle; quality 2 selects high after the reload
		// below.
		Assert.Equal((true, false, false), (menu.low.isOn, menu.medium.isOn, menu.high.isOn));
		// Music off saves 0, mutes the background music and shows MusicON disabled and MusicOFF
		// highlighted; the sound-off press itself already plays no click.
		Type("MainMenuManager._MusicButton false");
		Assert.Equal((0, "MusicONDisabled", "MusicOFFHighlighted"), (Pref("MUSIC"), Sprite(menu.musicONButton), Sprite(menu.musicOFFButton)));
		Assert.True(GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().mute);
		Assert.DoesNotContain("PlayOneShot", Type("MainMenuManager._SoundButton false"));
		Assert.Equal((0, "SoundOFFHighlighted"), (Pref("SOUND"), Sprite(menu.soundOFFButton)));
		Type("MainMenuManager._SetQualitySetting 2");
		Assert.Equal(2, Pref("QUALITY"));

		menu = Menu();
		Assert.Equal((false, false, true), (menu.low.isOn, menu.medium.isOn, menu.high.isOn));
		Assert.Equal(("MusicOFFHighlighted", "SoundOFFHighlighted"), (Sprite(menu.musicOFFButton), Sprite(menu.soundOFFButton)));
		Assert.True(GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().mute);
	}

	[Fact]
	public void ShopPausesTheWeaponPanelAndAdsGiveRewards()
	{
		var menu = Menu();
		var shop = menu.weaponSelectionPanel.GetComponent<WeaponShopManager>();
		var upgrade = menu.weaponSelectionPanel.GetComponent<WeaponUpgradeManager>();
		// The shop over the weapon panel disables its shop and upgrade managers; each free reward
		// closes the shop and enables them again, so the shop is reopened before each one.
		Type("MainMenuManager._WeaponShopButton", "MainMenuManager._ShopButton");
		Assert.Equal(new[] { "ShopPanel", "WeaponSelectionPanel" }, Panels());
		Assert.False(shop.enabled || upgrade.enabled);
		Type("MainMenuManager._FreeCashButton");
		// Cash starts unset here, so after the ad it is exactly 1000.
		Assert.Equal((1000, "1000"), (Pref("CASH"), Text("CashText")));
		Assert.Equal(new[] { "WeaponSelectionPanel" }, Panels());
		Assert.True(shop.enabled && upgrade.enabled);
		Type("MainMenuManager._ShopButton", "MainMenuManager._FreeGoldButton", "MainMenuManager._ShopButton", "MainMenuManager._FreeEnergyButton");
		Assert.Equal((150, "150", 100), (Pref("GOLD"), Text("GoldText"), Pref("ENERGY")));
		Assert.Equal(0.5f, menu.energyImageMask.localScale.x);
		Assert.Equal(new[] { "WeaponSelectionPanel" }, Panels());
	}

	[Fact]
	public void ProfileShowsTheStatsAndSavesTheName()
	{
		PlayerPrefs.SetInt("KILLS", 3);
		PlayerPrefs.SetInt("PLAYERDEATH", 2);
		PlayerPrefs.SetInt("TOTALHEADSHOTS", 4);
		PlayerPrefs.SetInt("GUNSBOUGHT", 1);
		PlayerPrefs.SetInt("ITEMSBOUGHT", 5);
		PlayerPrefs.SetString("PLAYERNAME", "Ann");
		Menu();
		Type("MainMenuManager._ProfileButton");
		Assert.Equal("Ann", GameObject.Find("NameInput").GetComponent<InputField>().text);
		Assert.Equal(new[] { "3", "2", "4", "1", "5" }, new[] { "Kills", "Deaths", "HeadShots", "GunsBought", "ItemsBought" }.Select(Text));
		// The name keeps its space, and both the profile setter and the menu setter save it.
		Type("PlayerProfile._SetPlayerName Bo Lee");
		Assert.Equal("Bo Lee", PlayerPrefs.GetString("PLAYERNAME"));
		Type("MainMenuManager._SetPlayerName Cy");
		Assert.Equal("Cy", PlayerPrefs.GetString("PLAYERNAME"));
	}

	[Fact]
	public void ModesAreUnlockedAndSelected()
	{
		Menu();
		Type("MainMenuManager._PlayButton");
		// Opening mode selection unlocks all three modes, even on an empty profile.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { "MODE-1", "MODE-2", "MODE-3" }.Select(Pref));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.shootergame", Type("ModeSelectionManager._OpenURLButton"));
		Assert.Contains("interstitial", Type("ModeSelectionManager._ModeButton 3"));
		Assert.Equal(3, Pref("SELECTEDMODEINDEX"));
		Assert.Equal(new[] { "LevelSelectionPanel" }, Panels());
	}

	[Fact]
	public void LevelsShowTheirLocksAndStartWithFiveEnergy()
	{
		PlayerPrefs.SetInt("LEVEL-16", 1);
		PlayerPrefs.SetInt("ENERGY", 5);
		Menu();
		Type("MainMenuManager._PlayButton", "ModeSelectionManager._ModeButton 2");
		// Only level 16 is saved as unlocked and mode 2 shows only the 11-20 group; unlocking 17
		// saves it and hides its lock.
		Assert.Equal((false, true, false), (Shown("Level1-10Panel"), Shown("Level11-20Panel"), Shown("Level21-30Panel")));
		Assert.False(Locked(16));
		Assert.True(Locked(17));
		Type("LevelSelectionManager._LevelUnlockButton 17");
		Assert.Equal((1, false), (Pref("LEVEL-17"), Locked(17)));
		// Playing 16 with exactly 5 energy leaves 0 and shows only the loading panel; the Game
		// scene follows within half a second.
		Type("LevelSelectionManager._LevelButton 16");
		Assert.Equal((0, 16), (Pref("ENERGY"), Pref("SELECTEDLEVELINDEX")));
		Assert.Equal(new[] { "LoadingPanel" }, Panels());
		Type("wait 0.5");
		Assert.NotNull(Object.FindObjectOfType<GameManager>());
	}

	[Fact]
	public void LevelWithLessThanFiveEnergyOpensTheShop()
	{
		// 4 energy is below the cost, so nothing is spent and the shop opens.
		PlayerPrefs.SetInt("ENERGY", 4);
		Menu();
		Type("MainMenuManager._PlayButton", "ModeSelectionManager._ModeButton 1", "LevelSelectionManager._LevelButton 1", "wait 1");
		Assert.Equal(4, Pref("ENERGY"));
		Assert.Equal(new[] { "LevelSelectionPanel", "ShopPanel" }, Panels());
	}

	[Fact]
	public void LevelLoadShowsTheLevelAndPlacesThePlayer()
	{
		// Mode 2 level 14 shows the Level4 object, so the player stands at its starting point, x =
		// 10 × 4, and the counter starts at 0/6.
		var game = Level(2, 14);
		Assert.Equal(new[] { "Level4" }, Enumerable.Range(1, 10).Select(i => "Level" + i).Where(Shown));
		Assert.Equal(new Vector3(40f, 0f, 5f), game.fpsPlayer.transform.position);
		Assert.Equal("0/6", Text("EnemyKilledText"));
	}

	[Fact]
	public void KillsCompleteTheLevelWithTheRewardAndTheUnlock()
	{
		Level(1, 1);
		// Level 1 has two enemies: the first kill shows 1/2 and counts a kill; the second banks
		// 175 cash and 7 gold at once, while the panel and stopped time wait for the delay.
		// LEVEL-6 is unlocked, LEVEL-2 is not.
		Type("GameManager.headShots=1", "GameManager.OnEnemyKilled");
		Assert.Equal(("1/2", 1), (Text("EnemyKilledText"), Pref("KILLS")));
		Type("GameManager.OnEnemyKilled");
		Assert.Equal((175, 7), (Pref("CASH"), Pref("GOLD")));
		Assert.False(Shown("LevelCompletePanel"));
		Type("wait 2");
		Assert.Equal(new[] { "LevelCompletePanel" }, Panels());
		Assert.Equal(("175", "7", 0f), (Text("CashRewardText"), Text("GoldRewardText"), Time.timeScale));
		Assert.Equal((2, 1, 1, 0), (Pref("KILLS"), Pref("LEVEL-6"), Pref("TOTALHEADSHOTS"), Pref("LEVEL-2")));
	}

	/// <summary>
	/// Prefs start empty, so the cash is the reward: mode 1 level 7 gives 220 and unlocks 8, level
	/// 10 gives 250 and unlocks 11 and mode 2, mode 2 level 20 gives 350 and unlocks 21 and mode 3.
	/// </summary>
	[Theory]
	[InlineData(1, 7, 220, 8, 0, 0)]
	[InlineData(1, 10, 250, 11, 1, 0)]
	[InlineData(2, 20, 350, 21, 0, 1)]
	public void CompletionUnlocksInTheCodesOrder(int mode, int level, int cash, int unlocked, int mode2, int mode3)
	{
		Complete(Level(mode, level));
		Assert.Equal((cash, 1, mode2, mode3), (Pref("CASH"), Pref("LEVEL-" + unlocked), Pref("MODE-2"), Pref("MODE-3")));
	}

	[Fact]
	public void HealthBarShowsTheShareOfHitPoints()
	{
		Level(1, 1);
		// 40 of 100 hit points fills 0.4 of the bar.
		Type("GameManager.UpdatePlayerHealth 40 100");
		Assert.Equal(0.4f, GameObject.Find("HealthFill").GetComponent<Image>().fillAmount);
	}

	[Fact]
	public void LevelFailCountsTheDeathAndHeadshots()
	{
		Level(1, 1);
		// The death counts only after a delay, 0 right away and 1 half a second later, with the
		// two headshots added and time stopped.
		Type("GameManager.headShots=2", "GameManager.ShowLevelFail");
		Assert.Equal(0, Pref("PLAYERDEATH"));
		Type("wait 0.5");
		Assert.Equal((1, 2, 0f), (Pref("PLAYERDEATH"), Pref("TOTALHEADSHOTS"), Time.timeScale));
		Assert.Equal(new[] { "LevelFailPanel" }, Panels());
	}

	[Fact]
	public void DoubleRewardBanksTheRewardAgainOnceALevel()
	{
		Complete(Level(1, 1));
		// From 175 cash and 7 gold the double reward leaves 300 and 10 and disables its button
		// until a restart makes a new GameManager.
		Type("GameManager.GiveDoubleReward");
		Assert.Equal((300, 10, "300", "10"), (Pref("CASH"), Pref("GOLD"), Text("CashRewardText"), Text("GoldRewardText")));
		Assert.False(GameManager.Instance.doubleRewardButton.interactable);
		Type("GameManager._RestartButton", "wait 0.25");
		Assert.True(GameManager.Instance.doubleRewardButton.interactable);
	}

	[Fact]
	public void InLevelMenus()
	{
		PlayerPrefs.SetInt("FIRSTTIME", 1);
		var game = Level(1, 7);
		// Pause and the plus button stop time, pause also hiding UICanvas; resume and back restore
		// it. Next from 7 loads 8 and sets NEXTBUTTONPRESSED, which the main menu button clears.
		Type("GameManager._PauseButton");
		Assert.Equal(new[] { "PausePanel" }, Panels());
		Assert.Equal((0f, false), (Time.timeScale, Shown("UICanvas")));
		Type("GameManager._ResumeButton");
		Assert.Equal((1f, true, false), (Time.timeScale, Shown("GamePlayPanel"), Shown("PausePanel")));
		Type("GameManager._PlusButton");
		Assert.Equal(new[] { "ShopPanel" }, Panels());
		Assert.Equal(0f, Time.timeScale);
		Type("GameManager._BackButton");
		Assert.Equal((1f, true, false), (Time.timeScale, Shown("GamePlayPanel"), Shown("ShopPanel")));
		Type("GameManager._RestartButton", "wait 0.25");
		Assert.NotSame(game, GameManager.Instance);
		Type("GameManager._NextButton", "wait 0.25");
		Assert.Equal((8, 1, true), (Pref("SELECTEDLEVELINDEX"), Pref("NEXTBUTTONPRESSED"), Shown("Level8")));
		Type("GameManager._MainMenuButton", "wait 0.25");
		Assert.Equal(new[] { "ModeSelectionPanel" }, Panels());
		Assert.Equal(0, Pref("NEXTBUTTONPRESSED"));
	}

	[Theory]
	[InlineData(5, 2, "Level2", "0/3")]
	[InlineData(10, 11, "Level1", "0/2")]
	public void NextLoadsTheLevelThatTheCompletionUnlocked(int level, int next, string shown, string kills)
	{
		// After mode 1 level 5, Next goes to level 2, shown as Level2 with three enemies; after
		// level 10 it goes to level 11, shown as Level1 with two.
		Complete(Level(1, level));
		Type("GameManager._NextButton", "wait 0.25");
		Assert.Equal((next, 1, true, kills), (Pref("SELECTEDLEVELINDEX"), Pref("LEVEL-" + next), Shown(shown), Text("EnemyKilledText")));
	}

	[Fact]
	public void ShieldStartsOnceOrIsRestocked()
	{
		PlayerPrefs.SetInt("SHIELDCOUNT", 1);
		var game = Level(1, 1);
		// The one shield gives 100 shield points and leaves 0; the next press restocks to 5, and a
		// press after that leaves 5.
		Type("GameManager._ShieldButton");
		Assert.Equal((100f, 0, true), (game.fpsPlayer.GetComponent<FPSPlayer>().shieldPoints, Pref("SHIELDCOUNT"), game.isShieldOn));
		Type("GameManager._ShieldButton");
		Assert.Equal(5, Pref("SHIELDCOUNT"));
		Type("GameManager._ShieldButton");
		Assert.Equal(5, Pref("SHIELDCOUNT"));
		Type("GameManager._DoubleRewardButton", "GameManager._WatchVideoButton");
		Assert.True(game.isDoubleReward && game.getTwoShields);
	}

	[Fact]
	public void SoundEffectsPlayUnlessSoundIsOff()
	{
		Menu();
		// SOUND is set after the menu loads, so it is read as each sound plays; the clips print
		// their names in call order.
		PlayerPrefs.SetInt("SOUND", 1);
		string played = Type("MusicController.PlayButtonSound", "MusicController.PlayBonusSound", "MusicController.PlayPowerUpSound", "MusicController.PlayHeadShotSound");
		Assert.Equal("ButtonClick Bonus PowerUp HeadShot", played.Replace("PlayOneShot ", "").Trim().Replace(Environment.NewLine, " "));
		PlayerPrefs.SetInt("SOUND", 0);
		Assert.Equal("", Type("MusicController.PlayHeadShotSound"));
	}

	[Fact]
	public void SingletonsHoldTheLiveObjectsAcrossSceneLoads()
	{
		// After four loads each Instance is the live object, and the first menu's music controller
		// is the only one left.
		Menu();
		var music = MusicController.Instance;
		Level(1, 1);
		Load("MainMenu");
		Assert.Same(Object.FindObjectOfType<MainMenuManager>(), MainMenuManager.Instance);
		Level(1, 1);
		Assert.Same(Object.FindObjectOfType<GameManager>(), GameManager.Instance);
		Assert.Same(music, Assert.Single(Object.FindObjectsOfType<MusicController>()));
		Assert.Same(music, MusicController.Instance);
	}

	[Fact]
	public void MenuBackgroundsScrollWithTime()
	{
		Menu();
		Type("wait 1");
		// No frame passes between the reads, so Time.time is the time the offsets used: 0.5 a
		// second along x for the first, along negative y for the second.
		Assert.Equal(new Vector2(Time.time * 0.5f, 0f), GameObject.Find("MenuBackground1").GetComponent<Renderer>().material.mainTextureOffset);
		Assert.Equal(new Vector2(0f, -Time.time * 0.5f), GameObject.Find("MenuBackground2").GetComponent<Renderer>().material.mainTextureOffset);
	}

	[Fact]
	public void PlatformButtons()
	{
		Menu();
		string printed = Type("MainMenuManager.PrivacyButton", "MainMenuManager.CustomerButton", "MainMenuManager._PrivacyButton");
		Assert.Contains("privacy page", printed);
		Assert.Contains("customer service", printed);
		Assert.Contains("OpenURL https://studio.example/privacy-policy/", printed);
		// ExitGame and _YesButton both quit, so the flag is cleared between them.
		Type("MainMenuManager.ExitGame");
		Assert.True(Engine.quit);
		Engine.quit = false;
		Type("MainMenuManager._YesButton");
		Assert.True(Engine.quit);
	}
}

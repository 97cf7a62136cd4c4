/*
 * Runs the main menu scene: on the first run it seeds default preferences, then restores the
 * music, sound and quality choices from PlayerPrefs into the UI, and switches menu panels in
 * answer to button handlers wired in the Inspector. All lasting state lives in PlayerPrefs keys
 * such as CASH, GOLD, ENERGY, MUSIC, SOUND and QUALITY. Handlers read those keys, change them and
 * write them back, then refresh the on-screen labels. Panel changes go through ShowPanel.
 * Rewarded-ad buttons pass a success callback to AndroidTool.single, and only that callback grants
 * the reward. Most handlers play a click through the MusicController singleton, which must already
 * exist when they run.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
	/// <summary>
	/// Awake keeps the first instance in this field and destroys the game objects of any later
	/// duplicates.
	/// </summary>
	public static MainMenuManager Instance;

	/// <summary>
	/// ShowPanel toggles these panels; firstTimePanel is shown only by the first-run block in
	/// Start.
	/// </summary>
	public GameObject 	firstTimePanel, mainMenuPanel, levelSelectionPanel, modeSelectionPanel, quitPanel, profilePanel, settingPanel, dailyRewardPanel, shopPanel, spinWheelPanel, weaponSelectionPanel, megaBundlePanel;
	/// <summary>
	/// The on and off buttons show their state by swapping their Image sprite between the Button's
	/// highlighted and disabled sprite states.
	/// </summary>
	public GameObject 	musicONButton, musicOFFButton, soundONButton, soundOFFButton, privacyButton, customerButton;
	public Text 		cashText, goldText;
	/// <summary>
	/// Its x scale covers the empty part of the energy bar: 1 - ENERGY/200, clamped to 0..1, so 50
	/// energy gives 0.75 and 200 or more gives 0.
	/// </summary>
	public RectTransform energyImageMask;
	public Text 		saveText;
	/// <summary>
	/// Must hold at least one entry, because Awake indexes it with Random.Range(0, Length), whose
	/// upper bound is exclusive.
	/// </summary>
	public string[]		saveTexts;

	/// <summary>
	/// These reflect the QUALITY values 0, 1 and 2 in that order.
	/// </summary>
	public Toggle low, medium, high;

	AudioSource backgroundMusic;

	[HideInInspector]
	public bool freeCash, freeGold, freeEnergy;

	void Awake()
	{
		if(Instance!=null)
			Destroy (this.gameObject);
		else
			Instance = this;
		
		// Needs a scene object named BackgroundMusic that carries an AudioSource; GameObject.Find
		// returns null when no object has that name.
		backgroundMusic = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();

		saveText.text = saveTexts[Random.Range(0, saveTexts.Length)];
    }

	void Start()
	{
		//MODE SELECTED AFTER LEVEL FAIL
		if(PlayerPrefs.GetInt("NEXTBUTTONPRESSED").Equals(1))
		{
		PlayerPrefs.SetInt("NEXTBUTTONPRESSED", 0);
		ShowPanel(modeSelectionPanel);
		}
		else
		{}

        // Runs before the first-run block, so on a fresh install the labels show 0, because GetInt
        // returns 0 for missing keys.
        UpdateText();

		// FIRSTTIME reads 0 only when the key is missing; it is set to 1 at once, so the defaults
		// below are written a single time.
		if (PlayerPrefs.GetInt("FIRSTTIME").Equals(0))
		{
			PlayerPrefs.SetInt ("FIRSTTIME", 1);

			PlayerPrefs.SetInt ("MUSIC", 1);
			PlayerPrefs.SetInt ("SOUND", 1);
			PlayerPrefs.SetInt ("QUALITY", 0);

			// Equips the M1911 as the starting weapon; SELECTEDWEAPON 1 and the key 1Equipped
			// record the same choice by index.
			PlayerPrefs.SetInt ("M1911Equipped", 1);
			PlayerPrefs.SetString("SELECTEDWEAPONFORUPGRADE", "M1911");
			PlayerPrefs.SetInt ("SELECTEDWEAPON", 1);
			PlayerPrefs.SetInt ("1Equipped", 1);
			PlayerPrefs.SetInt ("SHIELDCOUNT", 1);

			// Upgrade keys are the weapon name plus the stat; every level starts at 1 except
			// BURSTLEVEL, which is 0 for the first seven weapons and 1 from AS50 on.
			PlayerPrefs.SetInt("M1911DAMAGELEVEL",1);
			PlayerPrefs.SetInt("M1911BURSTLEVEL",0);
			PlayerPrefs.SetInt("M1911BULLETSLEVEL",1);
			PlayerPrefs.SetInt("M1911RANGELEVEL",1);

			PlayerPrefs.SetInt("ShotgunDAMAGELEVEL",1);
			PlayerPrefs.SetInt("ShotgunBURSTLEVEL",0);
			PlayerPrefs.SetInt("ShotgunBULLETSLEVEL",1);
			PlayerPrefs.SetInt("ShotgunRANGELEVEL",1);

			PlayerPrefs.SetInt("MP5DAMAGELEVEL",1);
			PlayerPrefs.SetInt("MP5BURSTLEVEL",0);
			PlayerPrefs.SetInt("MP5BULLETSLEVEL",1);
			PlayerPrefs.SetInt("MP5RANGELEVEL",1);

			PlayerPrefs.SetInt("AK47DAMAGELEVEL",1);
			PlayerPrefs.SetInt("AK47BURSTLEVEL",0);
			PlayerPrefs.SetInt("AK47BULLETSLEVEL",1);
			PlayerPrefs.SetInt("AK47RANGELEVEL",1);

			PlayerPrefs.SetInt("M4DAMAGELEVEL",1);
			PlayerPrefs.SetInt("M4BURSTLEVEL",0);
			PlayerPrefs.SetInt("M4BULLETSLEVEL",1);
			PlayerPrefs.SetInt("M4RANGELEVEL",1);

			PlayerPrefs.SetInt("C46DAMAGELEVEL",1);
			PlayerPrefs.SetInt("C46BURSTLEVEL",0);
			PlayerPrefs.SetInt("C46BULLETSLEVEL",1);
			PlayerPrefs.SetInt("C46RANGELEVEL",1);

			PlayerPrefs.SetInt("MK16DAMAGELEVEL",1);
			PlayerPrefs.SetInt("MK16BURSTLEVEL",0);
			PlayerPrefs.SetInt("MK16BULLETSLEVEL",1);
			PlayerPrefs.SetInt("MK16RANGELEVEL",1);

			PlayerPrefs.SetInt("AS50DAMAGELEVEL",1);
			PlayerPrefs.SetInt("AS50BURSTLEVEL",1);
			PlayerPrefs.SetInt("AS50BULLETSLEVEL",1);
			PlayerPrefs.SetInt("AS50RANGELEVEL",1);

			PlayerPrefs.SetInt("S32ADAMAGELEVEL",1);
			PlayerPrefs.SetInt("S32ABURSTLEVEL",1);
			PlayerPrefs.SetInt("S32ABULLETSLEVEL",1);
			PlayerPrefs.SetInt("S32ARANGELEVEL",1);

			PlayerPrefs.SetInt("KSR29DAMAGELEVEL",1);
			PlayerPrefs.SetInt("KSR29BURSTLEVEL",1);
			PlayerPrefs.SetInt("KSR29BULLETSLEVEL",1);
			PlayerPrefs.SetInt("KSR29RANGELEVEL",1);

			PlayerPrefs.SetInt("DragonOvDAMAGELEVEL",1);
			PlayerPrefs.SetInt("DragonOvBURSTLEVEL",1);
			PlayerPrefs.SetInt("DragonOvBULLETSLEVEL",1);
			PlayerPrefs.SetInt("DragonOvRANGELEVEL",1);

			PlayerPrefs.SetInt("MSRDAMAGELEVEL",1);
			PlayerPrefs.SetInt("MSRBURSTLEVEL",1);
			PlayerPrefs.SetInt("MSRBULLETSLEVEL",1);
			PlayerPrefs.SetInt("MSRRANGELEVEL",1);

			// Replaces every other panel with the welcome panel, whose collect button then grants
			// the starting bundle.
			ShowPanel (firstTimePanel);
		}

		//---MUSIC
		if(PlayerPrefs.GetInt("MUSIC").Equals(1))
		{
			// Only the sprite of the saved choice is set here; the other button keeps its scene
			// sprite, while _MusicButton sets both.
			musicONButton.GetComponent<Image> ().sprite = musicONButton.GetComponent<Button> ().spriteState.highlightedSprite;
			backgroundMusic.mute = false;
		}
		else
		{
			musicOFFButton.GetComponent<Image> ().sprite = musicOFFButton.GetComponent<Button> ().spriteState.highlightedSprite;
			backgroundMusic.mute = true;
		}

		//---SOUND
		if(PlayerPrefs.GetInt("SOUND").Equals(1))
		{
			soundONButton.GetComponent<Image> ().sprite = soundONButton.GetComponent<Button> ().spriteState.highlightedSprite;
		}
		else
		{
			soundOFFButton.GetComponent<Image> ().sprite = soundOFFButton.GetComponent<Button> ().spriteState.highlightedSprite;
		}

		//---QUALITY
		QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("QUALITY"));

		// Any value other than 0, 1 or 2 leaves the three toggles as they are in the scene.
		switch(PlayerPrefs.GetInt("QUALITY"))
		{
			case 0:
			{
				low.isOn = true;
				medium.isOn = false;
				high.isOn = false;
				break;
			}

			case 1:
			{
				low.isOn = false;
				medium.isOn = true;
				high.isOn = false;
				break;
			}

			case 2:
			{
				low.isOn = false;
				medium.isOn = false;
				high.isOn = true;
				break;
			}
		}
	}

	/// <summary>
	/// Panels listed in the first test call AndroidTool.single.Ad2Func before they show. Daily
	/// reward, spin wheel, profile and shop open as overlays on whatever is visible. Any other
	/// panel first hides eleven panels, which is every panel field except weaponSelectionPanel,
	/// then shows itself; so opening mainMenuPanel also closes an open settings or quit panel.
	/// Panels are matched by GameObject name, so two panels with the same name count as the same
	/// panel.
	/// </summary>
	void ShowPanel(GameObject panelToShow)
	{
		Debug.Log("showChapin");

		if (panelToShow.name == dailyRewardPanel.name || panelToShow.name == spinWheelPanel.name || panelToShow.name == profilePanel.name
            || panelToShow.name == modeSelectionPanel.name || panelToShow.name == shopPanel.name || panelToShow.name == weaponSelectionPanel.name)
        {
			AndroidTool.single.Ad2Func();
		}

		if(panelToShow.name == dailyRewardPanel.name || panelToShow.name == spinWheelPanel.name || panelToShow.name == profilePanel.name || panelToShow.name == shopPanel.name)
		{
			panelToShow.SetActive(true);	
		}
		else
		{
			mainMenuPanel.SetActive(false);
			firstTimePanel.SetActive(false);
			settingPanel.SetActive(false);
			quitPanel.SetActive(false);
			shopPanel.SetActive(false);
			dailyRewardPanel.SetActive(false);
			spinWheelPanel.SetActive(false);
			levelSelectionPanel.SetActive(false);
			modeSelectionPanel.SetActive(false);
			profilePanel.SetActive(false);
			megaBundlePanel.SetActive(false);

			panelToShow.SetActive(true);
		}
	}

	public void UpdateText()
	{
		cashText.text = PlayerPrefs.GetInt("CASH").ToString();
		goldText.text = PlayerPrefs.GetInt("GOLD").ToString();
		
		// Same clamp as FreeEnergyButtonSuccess: 120 energy gives 1 - 0.6 = 0.4.
		energyImageMask.localScale = new Vector3 (Mathf.Clamp(1 - (PlayerPrefs.GetInt ("ENERGY") / 200f), 0f, 1f), 1f, 1f);
	}

	/// <summary>
	/// Adds the starting cash, gold, grenades, health kits and energy to the saved values rather
	/// than overwriting them, then refreshes the labels so the new totals show.
	/// </summary>
	public void _CollectFirstTimeRewardButton()
	{
		MusicController.Instance.PlayBonusSound();

		ShowPanel (mainMenuPanel);

		PlayerPrefs.SetInt ("CASH", PlayerPrefs.GetInt ("CASH") + 250);
		PlayerPrefs.SetInt ("GOLD", PlayerPrefs.GetInt ("GOLD") + 30);

		PlayerPrefs.SetInt ("GRENADE", PlayerPrefs.GetInt ("GRENADE") + 4);
		PlayerPrefs.SetInt ("HEALTHKIT", PlayerPrefs.GetInt ("HEALTHKIT") + 6);
		PlayerPrefs.SetInt ("ENERGY", PlayerPrefs.GetInt ("ENERGY") + 50);

		UpdateText ();
	}

	public void _SetPlayerName(string name)
	{
		PlayerPrefs.SetString ("PLAYERNAME", name);
	}

	public void _PlayButton()
	{
		MusicController.Instance.PlayButtonSound();
		
		ShowPanel(modeSelectionPanel);
	}

	public void _WeaponShopButton()
	{
		ShowPanel(weaponSelectionPanel);
	}

	public void _SettingButton()
	{
		MusicController.Instance.PlayButtonSound();

		ShowPanel(settingPanel);
	}

	/// <summary>
	/// Saves the index as QUALITY so that Start restores the same level and toggle on the next
	/// launch.
	/// </summary>
	public void _SetQualitySetting(int index)
	{
		 MusicController.Instance.PlayButtonSound();

		QualitySettings.SetQualityLevel(index);
		PlayerPrefs.SetInt("QUALITY", index);
	}

	public void _ProfileButton()
	{
		MusicController.Instance.PlayButtonSound();

		ShowPanel(profilePanel);
	}

	public void _MusicButton(bool musicSwitch)
	{
		 MusicController.Instance.PlayButtonSound();
		 
		// Writes MUSIC for Start to restore, highlights the chosen button and disables the other
		// one's sprite, and mutes or unmutes the scene's background AudioSource.
		if(!musicSwitch)
		{
			PlayerPrefs.SetInt("MUSIC", 0);
			
			musicONButton.GetComponent<Image> ().sprite = musicONButton.GetComponent<Button> ().spriteState.disabledSprite;
			musicOFFButton.GetComponent<Image> ().sprite = musicOFFButton.GetComponent<Button> ().spriteState.highlightedSprite;
			backgroundMusic.mute = true;
		}
		else
		{
			PlayerPrefs.SetInt("MUSIC", 1);
			
			musicONButton.GetComponent<Image> ().sprite = musicONButton.GetComponent<Button> ().spriteState.highlightedSprite;
			musicOFFButton.GetComponent<Image> ().sprite = musicOFFButton.GetComponent<Button> ().spriteState.disabledSprite;
			backgroundMusic.mute = false;
		}
	}

	public void _SoundButton(bool soundSwitch)
	{
		if(!soundSwitch)
		{
			PlayerPrefs.SetInt("SOUND", 0);
			
			soundONButton.GetComponent<Image> ().sprite = soundONButton.GetComponent<Button> ().spriteState.disabledSprite;
			soundOFFButton.GetComponent<Image> ().sprite = soundOFFButton.GetComponent<Button> ().spriteState.highlightedSprite;
		}
		else
		{
			PlayerPrefs.SetInt("SOUND", 1);
			
			soundONButton.GetComponent<Image> ().sprite = soundONButton.GetComponent<Button> ().spriteState.highlightedSprite;
			soundOFFButton.GetComponent<Image> ().sprite = soundOFFButton.GetComponent<Button> ().spriteState.disabledSprite;
		}

		// The click plays after SOUND is written, and MusicController re-reads that key before
		// each clip, so turning sound off silences this very click.
		MusicController.Instance.PlayButtonSound();
	}

	public void _PrivacyButton()
	{
		Application.OpenURL ("https://studio.example/privacy-policy/");
	}

	public void _QuitButton()
	{
		 MusicController.Instance.PlayButtonSound();

		ShowPanel(quitPanel);
	}

	public void _YesButton()
	{
		Application.Quit ();
	}

	public void _ShopButton()
	{
		 MusicController.Instance.PlayButtonSound();

		Debug.Log("showChapin");

		// While the weapon panel is open, its shop and upgrade components are disabled under the
		// shop overlay; _BackFromShopButton turns them back on.
		if(weaponSelectionPanel.activeInHierarchy)
		{
			weaponSelectionPanel.GetComponent<WeaponShopManager>().enabled = false;
			weaponSelectionPanel.GetComponent<WeaponUpgradeManager>().enabled = false;
		}

		ShowPanel(shopPanel);
	}

	public void _DailyBonusButton()
	{
		 MusicController.Instance.PlayButtonSound();

		ShowPanel(dailyRewardPanel);
	}

	public void _SpinWheelButton()
	{
		 MusicController.Instance.PlayButtonSound();

		ShowPanel(spinWheelPanel);
	}

	public void _BackToMainMenu()
	{
		 MusicController.Instance.PlayButtonSound();

		ShowPanel(mainMenuPanel);
	}

	public void _BackFromShopButton()
	{
		 MusicController.Instance.PlayButtonSound();

		Debug.Log("showChapin");

		if(weaponSelectionPanel.activeInHierarchy)
		{
			weaponSelectionPanel.GetComponent<WeaponShopManager>().enabled = true;
			weaponSelectionPanel.GetComponent<WeaponUpgradeManager>().enabled = true;
		}

		// Hides only the shop overlay, so the panel underneath stays as it was.
		shopPanel.SetActive(false);
	}

	public void _BackFromMegaBundleButton()
	{
		 MusicController.Instance.PlayButtonSound();

		ShowPanel(mainMenuPanel);
	}

	public void _FreeCashButton()
	{
		Debug.Log("showChapin");
		// No reward is granted here; FreeCashButtonSuccess is handed to AndroidTool.single as the
		// AdCallBack and adds the cash.
		AndroidTool.single.CallAdEvent(AndroidToolEnum.VideoClick, new AndroidTool.AdCallBack(FreeCashButtonSuccess));
	}
	
	/// <summary>
	/// Adds 1000 cash, updates only the cash label, then closes the shop through
	/// _BackFromShopButton, which also plays the click.
	/// </summary>
	public void FreeCashButtonSuccess()
	{
		PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 1000);
		cashText.text = PlayerPrefs.GetInt("CASH").ToString();

		_BackFromShopButton();
	}

	public void _FreeGoldButton()
	{
		AndroidTool.single.CallAdEvent(AndroidToolEnum.VideoClick, new AndroidTool.AdCallBack(FreeGoldButtonSuccess));
	}

	public void FreeGoldButtonSuccess()
	{
		// Adds 150 gold, then closes the shop the same way the cash reward does.
		PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 150);
		goldText.text = PlayerPrefs.GetInt("GOLD").ToString();

		_BackFromShopButton();
	}

	public void _FreeEnergyButton()
	{
		AndroidTool.single.CallAdEvent(AndroidToolEnum.VideoClick, new AndroidTool.AdCallBack(FreeEnergyButtonSuccess));
	}

	public void FreeEnergyButtonSuccess()
	{
		// Adds 100 energy and rescales the bar; going from 50 to 150 moves the mask from 0.75 to
		// 0.25.
		PlayerPrefs.SetInt("ENERGY", PlayerPrefs.GetInt("ENERGY") + 100);
		energyImageMask.localScale = new Vector3 (Mathf.Clamp(1 - (PlayerPrefs.GetInt ("ENERGY") / 200f), 0f, 1f), 1f, 1f);

		_BackFromShopButton();
	}

    #region AndroidTool

    /// <summary>
    /// These forward UI buttons to AndroidTool.single.
    /// </summary>
    public void PrivacyButton()
    {
        AndroidTool.single.YinSiButton();
    }

    public void CustomerButton()
    {
        AndroidTool.single.KeFu();
    }

    public void MoreButton()
    {
    }

    public void ExitGame()
    {
        AndroidTool.single.QuitGame();
    }

    #endregion

    #region DONT USE

	public void _CashBundle()
	{
	}

	public void _GoldBundle()
	{
	}

	public void _EnergyBundle()
	{
	}

	public void _MegaBundle()
	{
	}

	#endregion
}

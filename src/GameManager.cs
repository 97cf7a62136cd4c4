/*
 * Runs a single level of play: it keeps the kill, headshot and shield state, switches the in-game
 * UI panels, and writes progress, currency and counters to PlayerPrefs. Awake registers the static
 * Instance and additively loads the "Mode-1" scene, and other scripts such as LevelLoadingManager
 * set totalEnemies through Instance. Each OnEnemyKilled call counts a kill. Reaching totalEnemies
 * starts ShowLevelComplete, which pays the level reward, unlocks levels and modes, and after two
 * seconds freezes time behind the complete panel. Buttons pause or resume by setting
 * Time.timeScale, and restart, main menu and next each set it back to 1 and load through
 * ShowLoading, with SELECTEDLEVELINDEX and SELECTEDMODEINDEX in PlayerPrefs carrying the chosen
 * level into the next load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static handle that other scripts use to reach this manager; MakeSingleton sets it in Awake
    /// and nothing in this class clears it.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// Player object: _ShieldButton gives its FPSPlayer component shield points, and
    /// LevelLoadingManager moves its transform to the level start.
    /// </summary>
    public GameObject fpsPlayer;

    //Canvas
    public GameObject uiCanvas;

    //Different Panels
    public GameObject gamePlayPanel;
    public GameObject pausePanel;
    public GameObject levelCompletePanel;
    public GameObject levelFailPanel;
    public GameObject loadingPanel;
    public GameObject shopPanel;
    public GameObject levelLoadFade;

    public Text enemyKilledText;
    public Text headShotText;
    public Text cashRewardText;
    public Text goldRewardText;
    /// <summary>
    /// Filled image whose fillAmount UpdatePlayerHealth sets to the health fraction.
    /// </summary>
    public Image healthFillImage;

    //Need this button to lock and unlock
    public Button doubleRewardButton;

    /// <summary>
    /// Added to the level reward (25 cash and 2 gold each) and to TOTALHEADSHOTS when the level
    /// ends.
    /// </summary>
    [HideInInspector]
    public int headShots;
    [HideInInspector]
    public int totalEnemies;
    /// <summary>
    /// OnEnemyKilled counts this up and compares it with totalEnemies to end the level.
    /// </summary>
    [HideInInspector]
    public int enemyKilled;
    /// <summary>
    /// Set by _ShieldButton when a shield is used; while it is true, another press does not spend
    /// one.
    /// </summary>
    [HideInInspector]
    public bool isShieldOn;
    [HideInInspector]
    public bool getTwoShields;
    [HideInInspector]
    public bool isDoubleReward;


    /// <summary>
    /// Reward of the last completed level, headshot bonus included; it is kept in a field so
    /// GiveDoubleRewardSuccess can pay the same amounts again.
    /// </summary>
    private int cashReward;
    private int goldReward; 


  

    /// <summary>
    /// MakeSingleton runs before the additive load, and LoadScene only completes on the next frame,
    /// so scripts in "Mode-1" that read Instance in their Awake find it set.
    /// </summary>
    private void Awake()
    {
        Debug.Log("Awake");
        MakeSingleton();
        Debug.Log("加载");
        SceneManager.LoadScene("Mode-1", LoadSceneMode.Additive);
    }

    private void Start()
    {
        // Re-enables the double reward each time a scene with this manager starts, because
        // GiveDoubleRewardSuccess locks it.
        doubleRewardButton.interactable = true;
    }

    void MakeSingleton()
    {
        // Unity's overloaded null check treats a destroyed object as null, so after a Single-mode
        // reload the new manager replaces the stale Instance, while a second live copy destroys
        // itself.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

    }

    void ShowPanel(GameObject panelToShow)
    {
        Debug.Log("showChapin");
        // Panels are matched by name, so AndroidTool.single.Ad2Func is called for the pause, level
        // complete and level fail panels only; any panel with one of those names would match too.
        if (panelToShow.name == pausePanel.name || panelToShow.name == levelCompletePanel.name||panelToShow.name == levelFailPanel.name)
        {
            AndroidTool.single.Ad2Func();

        }
        // Everything, uiCanvas included, is hidden before the one panel is shown; gamePlayPanel is
        // not in this list, so callers that return to play switch uiCanvas back on themselves.
        uiCanvas.SetActive(false);
        pausePanel.SetActive(false);
        levelCompletePanel.SetActive(false);
        levelFailPanel.SetActive(false);
        loadingPanel.SetActive(false);
        shopPanel.SetActive(false);

        panelToShow.SetActive(true);

    }

    public void UpdateText()
    {
        // For example, 3 kills of 7 enemies shows "3/7".
        enemyKilledText.text = enemyKilled + "/" + totalEnemies;
        headShotText.text = headShots.ToString();
    }

    public void UpdatePlayerHealth(float hitPoints, float maxHitPoints)
    {

        // For example, 40 of 100 hit points fills the bar to 0.4.
        healthFillImage.fillAmount = hitPoints / maxHitPoints;

    }

    public void UpdateShieldHealth(float hitPoints)
    {

    }

    public void OnEnemyKilled()
    {
        enemyKilled++;
        UpdateText();

        // KILLS is a lifetime total kept across levels, unlike enemyKilled, which starts at 0 with
        // each load of this manager.
        PlayerPrefs.SetInt("KILLS", PlayerPrefs.GetInt("KILLS") + 1);


        // Checked after the kill is counted, so the final kill itself starts the completion.
        if (enemyKilled >= totalEnemies)
        {
            StartCoroutine(ShowLevelComplete());

        }


    }


    //Show level complete panel after 2 sec
    IEnumerator ShowLevelComplete()
    {
        // Base reward by level; an index outside 1 to 30 matches no case and leaves cashReward and
        // goldReward at their previous values (0 on the first completion).
        switch (PlayerPrefs.GetInt("SELECTEDLEVELINDEX"))
        {
            case 1:
                cashReward = 150;
                goldReward = 5;
                break;
            case 2:
                cashReward = 170;
                goldReward = 7;
                break;
            case 3:
                cashReward = 150;
                goldReward = 10;
                break;
            case 4:
                cashReward = 170;
                goldReward = 12;
                break;
            case 5:
                cashReward = 200;
                goldReward = 14;
                break;
            case 6:
                cashReward = 210;
                goldReward = 16;
                break;
            case 7:
                cashReward = 220;
                goldReward = 18;
                break;
            case 8:
                cashReward = 230;
                goldReward = 20;
                break;
            case 9:
                cashReward = 240;
                goldReward = 21;
                break;
            case 10:
                cashReward = 250;
                goldReward = 22;
                break;
            case 11:
                cashReward = 260;
                goldReward = 24;
                break;
            case 12:
                cashReward = 270;
                goldReward = 26;
                break;
            case 13:
                cashReward = 280;
                goldReward = 28;
                break;
            case 14:
                cashReward = 290;
                goldReward = 30;
                break;
            case 15:
                cashReward = 300;
                goldReward = 32;
                break;
            case 16:
                cashReward = 310;
                goldReward = 34;
                break;
            case 17:
                cashReward = 320;
                goldReward = 36;
                break;
            case 18:
                cashReward = 330;
                goldReward = 38;
                break;
            case 19:
                cashReward = 340;
                goldReward = 40;
                break;
            case 20:
                cashReward = 350;
                goldReward = 42;
                break;

            case 21:
                cashReward = 360;
                goldReward = 44;
                break;
            case 22:
                cashReward = 370;
                goldReward = 46;
                break;
            case 23:
                cashReward = 380;
                goldReward = 48;
                break;
            case 24:
                cashReward = 390;
                goldReward = 50;
                break;
            case 25:
                cashReward = 400;
                goldReward = 52;
                break;
            case 26:
                cashReward = 410;
                goldReward = 54;
                break;
            case 27:
                cashReward = 420;
                goldReward = 56;
                break;
            case 28:
                cashReward = 430;
                goldReward = 58;
                break;
            case 29:
                cashReward = 450;
                goldReward = 60;
                break;
            case 30:
                cashReward = 500;
                goldReward = 70;
                break;

        }

        // Each headshot adds 25 cash and 2 gold; for example, level 3 with 4 headshots pays 150 +
        // 100 = 250 cash and 10 + 8 = 18 gold.
        cashReward += headShots * 25;
        goldReward += headShots * 2;
        // Currency is credited at once, before the two-second wait, so leaving during the wait
        // still keeps it.
        PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + cashReward);
        PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + goldReward);

        cashRewardText.text = string.Empty + cashReward;
        goldRewardText.text = string.Empty + goldReward;

        //Unlock the next level
        if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(5))
        {
            // These branches unlock the same level that _NextButton moves to, so the two mappings
            // must change together; for example, finishing 5 unlocks 2 and finishing 1 unlocks 6.
            PlayerPrefs.SetInt("LEVEL-" + 2, 1);
        }
        else if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(4))
        {
            PlayerPrefs.SetInt("LEVEL-" + 3, 1);
        }
        else if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(2))
        {
            PlayerPrefs.SetInt("LEVEL-" + 5, 1);
        }
        else if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(1))
        {
            PlayerPrefs.SetInt("LEVEL-" + 6, 1);
        }
        else if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(15))
        {
            PlayerPrefs.SetInt("LEVEL-" + 12, 1);
        }
        else if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(14))
        {
            PlayerPrefs.SetInt("LEVEL-" + 13, 1);
        }
        else if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(12))
        {
            PlayerPrefs.SetInt("LEVEL-" + 15, 1);
        }
        else if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(11))
        {
            PlayerPrefs.SetInt("LEVEL-" + 16, 1);
        }
        else if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(25))
        {
            PlayerPrefs.SetInt("LEVEL-" + 22, 1);
        }
        else if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(24))
        {
            PlayerPrefs.SetInt("LEVEL-" + 23, 1);
        }
        else if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(22))
        {
            PlayerPrefs.SetInt("LEVEL-" + 25, 1);
        }
        else if ((PlayerPrefs.GetInt("SELECTEDLEVELINDEX")).Equals(21))
        {
            PlayerPrefs.SetInt("LEVEL-" + 26, 1);
        }
        else
        {
            // Any other level unlocks the next index, so finishing 10 unlocks 11 and finishing 30
            // writes LEVEL-31.
            PlayerPrefs.SetInt("LEVEL-" + (PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + 1), 1);
        }


        //Unlock the next mode
        if (PlayerPrefs.GetInt("LEVEL-11").Equals(1))
        {
            // LEVEL-11 is set by finishing level 10 or by
            // LevelSelectionManager._LevelUnlockButton; because this check runs on every
            // completion, mode 2 opens on the next completion after either.
            PlayerPrefs.SetInt("MODE-2", 1);
        }
        if (PlayerPrefs.GetInt("LEVEL-21").Equals(1))
        {
            PlayerPrefs.SetInt("MODE-3", 1);
        }

        // WaitForSeconds runs on scaled time, so this wait needs Time.timeScale above 0; the panel
        // and the freeze come only after it.
        yield return new WaitForSeconds(2);

        // Headshots go into the lifetime total here, after the wait; ShowLevelFail adds them the
        // same way.
        PlayerPrefs.SetInt("TOTALHEADSHOTS", PlayerPrefs.GetInt("TOTALHEADSHOTS") + headShots);
        ShowPanel(levelCompletePanel);
        // Freezing time stops gameplay behind the panel; the buttons that leave it set the scale
        // back to 1.
        Time.timeScale = 0;

        


    }

    public void GiveDoubleReward()
    {
        Debug.Log("showShipin");
        // GiveDoubleRewardSuccess is passed to AndroidTool.single.CallAdEvent as a callback rather
        // than called here, so the bonus is paid only when that callback runs.
        AndroidTool.single.CallAdEvent(AndroidToolEnum.VideoClick, GiveDoubleRewardSuccess);
    }

    public void GiveDoubleRewardSuccess()
    {
        // Adds the same amounts ShowLevelComplete already credited, so the saved totals gain twice
        // the reward, and the labels show the doubled figures (250 cash becomes 500) before the
        // button is locked.
        PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + cashReward);
        PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + goldReward);

        cashRewardText.text = string.Empty + cashReward * 2;
        goldRewardText.text = string.Empty + goldReward * 2;

        //Lock the button
        doubleRewardButton.interactable = false;
    }

    /// <summary>
    /// Public so that callers can start it with StartCoroutine; the half-second wait runs on scaled
    /// time before the death is counted and time is frozen.
    /// </summary>
    public IEnumerator ShowLevelFail()
    {
        yield return new WaitForSeconds(0.5f);

        PlayerPrefs.SetInt("PLAYERDEATH", PlayerPrefs.GetInt("PLAYERDEATH") + 1);
        PlayerPrefs.SetInt("TOTALHEADSHOTS", PlayerPrefs.GetInt("TOTALHEADSHOTS") + headShots);

        ShowPanel(levelFailPanel);
        Time.timeScale = 0;
        
    }
    /// <summary>
    /// Single-mode load replaces the current scenes, including the additive "Mode-1".
    /// </summary>
    IEnumerator ShowLoading(string sceneName)
    {
        // The load starts before the loading panel is shown, and the loop then yields each frame
        // until the operation reports done.
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);

        ShowPanel(loadingPanel);

        while (!operation.isDone)
        {
            yield return null;
        }
    }
    //Button Methods

    public void _PauseButton()
    {
        // Time stops while paused; ShowPanel also hides uiCanvas, which is why _ResumeButton turns
        // it back on.
        ShowPanel(pausePanel);
        Time.timeScale = 0;
    }

    public void _ResumeButton()
    {
        Time.timeScale = 1;
        ShowPanel(gamePlayPanel);

        uiCanvas.SetActive(true);
    }

    public void _RestartButton()
    {
        Debug.Log("showChapin");
        // Time.timeScale is global and survives scene loads, so it is reset to 1 before leaving a
        // frozen panel.
        Time.timeScale = 1;
        StartCoroutine(ShowLoading("Game"));
    }

    public void _MainMenuButton()
    {
        Debug.Log("showChapin");
        Time.timeScale = 1;
        StartCoroutine(ShowLoading("MainMenu"));
    }

    public void _NextButton()
    {
        Debug.Log("showChapin");
        Time.timeScale = 1;
 

        PlayerPrefs.SetInt("NEXTBUTTONPRESSED", 1);
        // levelIndex keeps the old index for the offset branches; the last branch reads the key
        // again and gets the same value, since nothing has written it yet.
        var levelIndex = PlayerPrefs.GetInt("SELECTEDLEVELINDEX");
        // Next goes to the level that the completion unlocked: 5, 15 and 25 step back by three and
        // 2, 12 and 22 ahead by three; 4, 14 and 24 step back by one; 1, 11 and 21 jump ahead by five;
        // all others advance by one (e.g. 10 goes to 11, the first level of mode 2).
        if (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(5) || (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(15)) || (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(25)))
        {
            PlayerPrefs.SetInt("SELECTEDLEVELINDEX", levelIndex - 3);
        }
        else if (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(2) || (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(12)) || (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(22)))
        {
            PlayerPrefs.SetInt("SELECTEDLEVELINDEX", levelIndex + 3);
        }
        else if (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(4) || (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(14)) || (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(24)))
        {
            PlayerPrefs.SetInt("SELECTEDLEVELINDEX", levelIndex - 1);
        }
        else if (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(1) || (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(11)) || (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(21)))
        {
            PlayerPrefs.SetInt("SELECTEDLEVELINDEX", levelIndex+5);
        }
        else
        {
            // For example, 10 becomes 11, and the mode line below then gives (11 - 1) / 10 + 1 = 2
            // by integer division, while 10 itself gives 9 / 10 + 1 = 1.
            PlayerPrefs.SetInt("SELECTEDLEVELINDEX", PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + 1);
        }
        // Levels 1-10 are mode 1, 11-20 mode 2 and 21-30 mode 3, which LevelLoadingManager reads.
        PlayerPrefs.SetInt("SELECTEDMODEINDEX", (PlayerPrefs.GetInt("SELECTEDLEVELINDEX") - 1) / 10 + 1);
                    
            StartCoroutine(ShowLoading("Game"));
        

    }
    public void _ShieldButton()
    {

        // A shield is spent only when none is active and the count is above zero; with a shield
        // active and stock left, the press does nothing.
        if ((!isShieldOn) && (PlayerPrefs.GetInt("SHIELDCOUNT") > 0))
        {

            isShieldOn = true;
            fpsPlayer.GetComponent<FPSPlayer>().shieldPoints = 100;
            PlayerPrefs.SetInt("SHIELDCOUNT", PlayerPrefs.GetInt("SHIELDCOUNT") - 1);
        }
        else if (PlayerPrefs.GetInt("SHIELDCOUNT") <= 0)
        {
            // With no shields left, the press adds stock through _TenShields instead of activating
            // one.
            _TenShields();
        }


    }

    public void _PlusButton()
    {
        ShowPanel(shopPanel);
        // The shop freezes time like the pause panel does; _BackButton undoes both.
        Time.timeScale = 0;

    }

    public void _BackButton()
    {
        Time.timeScale = 1;
        ShowPanel(gamePlayPanel);

        uiCanvas.SetActive(true);
    }

    public void _DoubleRewardButton()
    {

        isDoubleReward = true;


    }

    public void _WatchVideoButton()
    {
        getTwoShields = true;


    }

    public void _TenShields()
    {
        Debug.Log("showShipin");
        // TenShieldsSuccess is called directly, so every call adds 5 to SHIELDCOUNT at once.
        TenShieldsSuccess();

    }

    public void TenShieldsSuccess()
    {
        PlayerPrefs.SetInt("SHIELDCOUNT", PlayerPrefs.GetInt("SHIELDCOUNT") + 5);
        UpdateText();
    }

    public void _MegaBundle()
    {


    }


}

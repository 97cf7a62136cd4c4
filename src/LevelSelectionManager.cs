/*
 * Drives the level selection menu: on each enable it hides the lock image of every level saved as
 * unlocked and shows the ten-level panel for SELECTEDMODEINDEX. Choosing a level stores
 * SELECTEDLEVELINDEX and spends 5 ENERGY before showing the loading panel, or opens the shop
 * through MainMenuManager when energy is short. A locked level can be opened from an
 * AndroidTool.single.CallAdEvent callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionManager : MonoBehaviour
{
    public GameObject modeSelectionPanel;
    public GameObject levelSelectionPanel;
    public GameObject loadingPanel;
    public GameObject level1_10Panel;
    public GameObject level11_20Panel;
    public GameObject level21_30Panel;
    /// <summary>
    /// Level buttons in order, with levels[0] as level 1; LEVEL-n in PlayerPrefs pairs with
    /// levels[n - 1].
    /// </summary>
    public GameObject[] levels;
    private bool ifUnlock = false;


    private void OnEnable()
    {
        
        InitLevels();
    }

    private void InitLevels()
    {
        // Starts at 2 because level 1 is marked unlocked below; lock images are only hidden here
        // and never shown again.
        for (int i = 2; i <= levels.Length; i++)
        {
            if (PlayerPrefs.GetInt("LEVEL-" + i).Equals(1))
            {
                levels[i - 1].transform.Find("LockImage").gameObject.SetActive(false);
            }
        }

        //第一关解锁
        PlayerPrefs.SetInt("LEVEL-" + 1, 1);

        switch (PlayerPrefs.GetInt("SELECTEDMODEINDEX"))
        {
            case 1:
                
                level1_10Panel.SetActive(true);
                level11_20Panel.SetActive(false);
                level21_30Panel.SetActive(false);
                break;
            case 2:
                
                level1_10Panel.SetActive(false);
                level11_20Panel.SetActive(true);
                level21_30Panel.SetActive(false);
                break;
            case 3:
                
                level1_10Panel.SetActive(false);
                level11_20Panel.SetActive(false);
                level21_30Panel.SetActive(true);
                break;
        }
          

    }
    void ShowPanel(GameObject panelToShow)
    {
        Debug.Log("showChapin");
        // Panels are matched by name, so AndroidTool.single.Ad2Func runs only when returning to
        // mode selection.
        if (panelToShow.name == modeSelectionPanel.name)
        {
            AndroidTool.single.Ad2Func();

        }
        modeSelectionPanel.SetActive(false);
        levelSelectionPanel.SetActive(false);
        loadingPanel.SetActive(false);


        panelToShow.SetActive(true);

    }

    private void IfUnlock()
    {
        ifUnlock = true;
    }
    public void _LevelButton(int index)
    {
        MusicController.Instance.PlayButtonSound();
        // The index is stored before the energy check, so it stays selected even when the shop
        // opens instead.
        PlayerPrefs.SetInt("SELECTEDLEVELINDEX", index);

        if (PlayerPrefs.GetInt("ENERGY")>=5)
        {
            PlayerPrefs.SetInt("ENERGY", PlayerPrefs.GetInt("ENERGY") - 5);
            MainMenuManager.Instance.UpdateText();
            ShowPanel(loadingPanel);
        }
        else
        {
            MainMenuManager.Instance._ShopButton();
        }
            

    }
    public void _LevelUnlockButton(int index)
    {
        
        

        // The ad calls back after the video has been watched, so the unlock is made in its callback.
        AndroidTool.single.CallAdEvent(AndroidToolEnum.VideoClick, () =>
        {
            // IfUnlock sets the flag that the check reads, and the flag is cleared once the unlock
            // is written and the lock image hidden.
            IfUnlock();
            if (ifUnlock)
            {
                PlayerPrefs.SetInt("LEVEL-" + index, 1);
                levels[index - 1].transform.Find("LockImage").gameObject.SetActive(false);
                ifUnlock = false;
            }
        });
    }



    public void _BackToModeSelectionButton()
    {
        ShowPanel(modeSelectionPanel);
    }


}

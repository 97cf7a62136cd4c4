/*
 * Drives the mode selection panel. Each time the panel is enabled, it marks every mode as unlocked
 * in PlayerPrefs. A mode button saves the chosen index and, if that mode is unlocked, swaps to the
 * level selection panel.
 */
using UnityEngine;

public class ModeSelectionManager : MonoBehaviour
{
	public GameObject modeSelectionPanel, levelSelectionPanel;
	public GameObject[] modes;

	void OnEnable()
	{
		InitModes();
	}

	void InitModes()
	{
		// Covers keys MODE-2 through MODE-<modes.Length>; mode 1 is set on its own below.
		for (int i = 2; i <= modes.Length; i++)
		{
			if(PlayerPrefs.GetInt("MODE-"+ i).Equals(0))
			{
				PlayerPrefs.SetInt("MODE-"+ i, 1);
			}
		}

		PlayerPrefs.SetInt("MODE-" + 1, 1);
	}
	
	void ShowPanel(GameObject panelToShow)
	{
		// Ad2Func runs only when level selection opens.
		if (panelToShow.name == levelSelectionPanel.name)
		{
			AndroidTool.single.Ad2Func();
		}

		modeSelectionPanel.SetActive(false);
		levelSelectionPanel.SetActive(false);
		
		panelToShow.SetActive(true);
	}

	public void _ModeButton(int index)
	{
		Debug.Log("showChapin");

		MusicController.Instance.PlayButtonSound();

		PlayerPrefs.SetInt("SELECTEDMODEINDEX", index);

		// Because InitModes unlocks every mode up to modes.Length, only an index outside that
		// range stays on this panel.
		if(PlayerPrefs.GetInt("MODE-" + index).Equals(1))
		{
			ShowPanel(levelSelectionPanel);
		}
	}

	public void _OpenURLButton()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.shootergame");
	}
}

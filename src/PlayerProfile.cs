/*
 * Fills the profile panel from saved statistics each time the panel is enabled; missing counters
 * read as 0. It also saves an edited player name back to PLAYERNAME.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfile : MonoBehaviour 
{
	public InputField name;
	public Text kills, playerDeath, headShots, gunsBought, itemsBought;

	void OnEnable () 
	{
		name.text 		= PlayerPrefs.GetString("PLAYERNAME");
		kills.text 		= PlayerPrefs.GetInt("KILLS").ToString();
		playerDeath.text 		= PlayerPrefs.GetInt("PLAYERDEATH").ToString();
		headShots.text 	= PlayerPrefs.GetInt("TOTALHEADSHOTS").ToString();
		gunsBought.text	= PlayerPrefs.GetInt("GUNSBOUGHT").ToString();
		itemsBought.text	= PlayerPrefs.GetInt("ITEMSBOUGHT").ToString();
	}

	/// <summary>
	/// Uses the same key as MainMenuManager._SetPlayerName, so a name saved by either handler shows
	/// up here.
	/// </summary>
	public void _SetPlayerName(string name)
	{
		PlayerPrefs.SetString("PLAYERNAME", name);
	}
}

/*
 * Sets up the chosen level when its scene wakes: it shows only the level object for
 * SELECTEDLEVELINDEX, moves the player to that level's starting point and sets the enemy target on
 * GameManager.Instance. It needs GameManager.Instance already set and SELECTEDMODEINDEX matching
 * the level's band of ten.
 */
using UnityEngine;

public class LevelLoadingManager : MonoBehaviour
{
    /// <summary>
    /// Holds the ten level objects of one mode; the index is the level number minus 1, 11 or 21 by
    /// mode, so level 13 in mode 2 uses levels[2].
    /// </summary>
    public GameObject[] levels;
    private int currentLevel;
    
    private void Awake()
    {
        // Levels are hidden first because GameObject.Find returns only active objects, so the
        // "StartingPoint" found below belongs to the one level switched on.
        HideAllLevels();
       switch(PlayerPrefs.GetInt("SELECTEDMODEINDEX"))
        {
            case 1:
                levels[PlayerPrefs.GetInt("SELECTEDLEVELINDEX") - 1].SetActive(true);
                break;
            case 2:
                levels[PlayerPrefs.GetInt("SELECTEDLEVELINDEX") - 11].SetActive(true);
                break;
            case 3:
                levels[PlayerPrefs.GetInt("SELECTEDLEVELINDEX") - 21].SetActive(true);
                break;
        }
      
        //Set Player Position
        GameManager.Instance.fpsPlayer.transform.position = GameObject.Find("StartingPoint").transform.position;


        //Take TotalEnemies according to the level selected
        currentLevel = PlayerPrefs.GetInt("SELECTEDLEVELINDEX");
        // Enemy counts repeat every ten levels, so 3, 13 and 23 each need 5 kills; an index
        // outside 1 to 30 leaves totalEnemies unchanged.
        switch (currentLevel)
        {
            case 1:
            case 11:
            case 21:
                GameManager.Instance.totalEnemies = 2;
                break;
            case 2:
            case 12:
            case 22:
                GameManager.Instance.totalEnemies = 3; 
                break;
            case 3:
            case 13:
            case 23:
                GameManager.Instance.totalEnemies = 5; 
                break;
            case 4:
            case 14:
            case 24:
                GameManager.Instance.totalEnemies = 6;
                break;
            case 5:
            case 15:
            case 25:
                GameManager.Instance.totalEnemies = 7; 
                break;
            case 6:
            case 16:
            case 26:
                GameManager.Instance.totalEnemies = 8; 
                break;
            case 7:
            case 17:
            case 27:
                GameManager.Instance.totalEnemies = 9; 
                break;
            case 8:
            case 18:
            case 28:
                GameManager.Instance.totalEnemies = 10; 
                break;
            case 9:
            case 19:
            case 29:
                GameManager.Instance.totalEnemies = 12; 
                break;
            case 10:
            case 20:
            case 30:
                GameManager.Instance.totalEnemies = 13; 
                break;

        }
       
        // Refreshes the kill label so it shows the new total.
        GameManager.Instance.UpdateText();
    }

    public void HideAllLevels()
    {
        foreach (GameObject level in levels)
        {
            level.SetActive(false);
        }
    }
   
}

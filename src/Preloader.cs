/*
 * Keeps the screen awake, waits one second, then loads the MainMenu scene, which must be included
 * in the build.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Preloader : MonoBehaviour
{
	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		StartCoroutine(LoadMainMenu());	
	}

	IEnumerator LoadMainMenu()
	{
		yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("MainMenu");
	}
}

using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Preloader : MonoBehaviour
{
	/// <summary>
	/// The screen is kept awake, then "MainMenu" loads after one second. That scene must be in the
	/// build.
	/// </summary>
	void Start () 
	{
		Screen.sleepTimeout = (int) SleepTimeout.NeverSleep;
		StartCoroutine(LoadManiMenu());	
	}

	IEnumerator LoadManiMenu()
	{
		yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("MainMenu");
	}
}

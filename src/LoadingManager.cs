/*
 * Each enable waits 0.34 seconds of scaled time, then loads "Game" in Single mode, replacing the
 * open scenes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{


    private void OnEnable()
    {
        StartCoroutine(LoadScene());
    }
    IEnumerator LoadScene()
    {

        yield return new WaitForSeconds(0.34f);
        SceneManager.LoadScene("Game");
    }
}

/*
 * Keeps one sound player alive across scene loads and plays one-shot UI and game effects from a
 * single AudioSource. It re-reads SOUND before each clip, so a change made in the menu applies at
 * the next sound.
 */
using UnityEngine;

public class MusicController : MonoBehaviour 
{
	public static		MusicController 	Instance;

	public 				AudioClip 		buttonAudioClip, bonusAudioClip, powerUpAudioClip, headShotClip;

	AudioSource _audioSource;
	
	void Awake()
	{
		if(Instance!=null)
			Destroy (this.gameObject);
		else
		{
			Instance = this;
			// Later copies in reloaded scenes destroy their own object, so the first instance
			// survives.
			DontDestroyOnLoad(this.gameObject);
		}
	}
	
	void Start () 
	{
		// Assigned in Start, so the Play methods need Start to have run first.
		_audioSource = GetComponent<AudioSource>();
	}

	void CheckVolume()
	{
		if(PlayerPrefs.GetInt("SOUND") == 0)
		{
			_audioSource.mute = true;
		}
		else
		{
			_audioSource.mute = false;
		}
	}

	public void PlayButtonSound()
	{
		CheckVolume();

		_audioSource.PlayOneShot(buttonAudioClip);
	}

	public void PlayBonusSound()
	{
		CheckVolume();

		_audioSource.PlayOneShot(bonusAudioClip);
	}

	public void PlayPowerUpSound()
	{
		CheckVolume();

		_audioSource.PlayOneShot(powerUpAudioClip);
	}

	public void PlayHeadShotSound()
	{
		CheckVolume();

		_audioSource.PlayOneShot(headShotClip);
	}
}

/*
 * Plays an intro or game-end sequence by revealing animated objects one at a time, with each step
 * started from outside through AnimateNextObject. After the last object, every object animator is
 * turned off and the panel animator takes over. StartGame then either marks the intro as watched
 * and loads MissionIntro, or returns to SplashScene after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IntroManager : MonoBehaviour
{

	public GameObject[] animationObjects;
	public int currentObject = 0;
	public Animator panelAnimator;
	public AudioSource voiceOverSource;
	public AudioSource musicSource;
	public GameObject skipBtn;

	public bool gameEndScene;

	void Start()
	{
		AdsManagerRG.Instance.AdmobHideBanner();
		if(!gameEndScene)
		{
			if(PlayerPrefs.GetInt("soundfx")== 1)
			{
				voiceOverSource.mute = false;
			}
			else
			{
				voiceOverSource.mute = true;
			}

			skipBtn.SetActive(true);
			skipBtn.GetComponent<Animator>().SetBool("Animate",true);
		}
		if(PlayerPrefs.GetInt("music") == 1)
		{
			musicSource.mute = false;
		}
		else
		{
			musicSource.mute = true;
		}
	}

	public void AnimateNextObject()
	{
		// Example: with 4 objects, three calls move currentObject from 0 to 3, and the voice-over
		// starts on the first call. The fourth call finds index 3 and hands over to the panel.
		if(currentObject == animationObjects.Length - 1)
		{
			for(int i=0;i<animationObjects.Length;i++)
			{
				animationObjects[i].GetComponent<Animator>().enabled = false;
			}
			panelAnimator.enabled = true;
		}
		else
		{
			if(currentObject == 0)
			{
				voiceOverSource.Play();
			}

			currentObject++;
			animationObjects[currentObject].SetActive(true);

		}
	}


	public void StartGame()
	{
		if(!gameEndScene)
		{
			PlayerPrefs.SetInt("IntroWatched",1);
			PlayerPrefs.Save();
			SceneManager.LoadScene("MissionIntro");
		}
		else
		{
			Invoke("LoadFromStart",3f);
		}
	}

	void LoadFromStart()
	{
		SceneManager.LoadScene("SplashScene");
	}
}

/*
 * Plays an intro movie from persistent storage at startup and then opens the menu scene. A saved
 * preference flag makes the first showing unskippable, while every later showing can be cancelled
 * by input. The logo and loader panels stay hidden until the menu load begins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ShowVideo : MonoBehaviour 
{
	public GameObject logoPanel;
	public GameObject loaderPanel;
	// Use this for initialization
	void Start () 
	{
		if(logoPanel)
		{
			logoPanel.SetActive(false);
		}
		
		if(loaderPanel)
		{
			loaderPanel.SetActive(false);
		}
		
		StartCoroutine("PlayVideoFromStorage");
	}
	
	IEnumerator PlayVideoFromStorage()
	{
		// GetInt returns 0 when the key was never set, which is how the first launch is
		// recognised.
		int load = PlayerPrefs.GetInt("AlreadySeen");
		FullScreenMovieControlMode fullScreenControlMode;

		
		if(load == 0)
		{
			PlayerPrefs.SetInt("AlreadySeen",1);
			PlayerPrefs.Save();
			fullScreenControlMode = FullScreenMovieControlMode.Hidden;
		}
		else
		{
			fullScreenControlMode = FullScreenMovieControlMode.CancelOnInput;
		}
			
		
		Handheld.PlayFullScreenMovie("file://"+Application.persistentDataPath+"/Yalghar_Logo_crossfade.mp4", Color.black, fullScreenControlMode);
		
		yield return new WaitForSeconds(1.0f);
        LoadMenuScene();
	}
	
	public void LoadMenuScene()
	{
		if(logoPanel)
		{
			logoPanel.SetActive(true);
		}
		
		if(loaderPanel)
		{
			loaderPanel.SetActive(true);
		}
		
		SceneManager.LoadScene("Menu 1");
	}
}

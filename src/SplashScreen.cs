/*
 * Runs the launch splash screen: Start reports the app launch to the analytics singleton,
 * StartVideoLoadingFromStreamingAssets hands the intro video copy to loadVideoObject, and
 * VideoCopyComplete starts the fade 0.1 s later. FadeOut fires triggers on this object's Animator
 * and on the background Animator, and PlayVideo opens the video scene. DownloadObb is a coroutine
 * that polls a web download each frame, shows its progress and writes the bytes under expPath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
	public Slider progressSlider;
	public Text debugText;
	public Text downloadProgress;
	public PELDADOR_LoadingScreenVideo loadVideoObject;
	public Animator bgAnimator;
	
	string expPath;
	string mainPath;

	public float m_CurrentValue;

	bool fileDownloaded;

	void Start ()
	{
		AnalyticsManager.GetInstance.AppLaunchedWithBundleCode ();
	}

	public void VideoCopyComplete(){

		// Invoke finds the method by its string name, so renaming FadeOut would stop the fade
		// without a compile error.
		Invoke ("FadeOut", 0.1f);

	}

	public void FadeOut(){
		
		GetComponent<Animator> ().SetTrigger("fadeout");
		bgAnimator.SetTrigger ("animate");

	}

	public void StartVideoLoadingFromStreamingAssets(){

		loadVideoObject.StartCopying ();

	}

	public void PlayVideo(){
		// The scene is loaded by name, so "VideoScene" must be in the build's scene list.
		SceneManager.LoadScene ("VideoScene");
	}

	void CheckObbFile()
	{
	}

    IEnumerator DownloadObb()
    {
		
        string url = "http://203.0.113.10/ExpansionFiles/main.9.com.norvaria.battlefield.obb";

        WWW download = new WWW(url);

        while (!download.isDone)
		{
			// Progress runs from 0 to 1 and is scaled to a percentage: 0.42 shows "42%" and sets
			// the slider to 42, so the slider needs a 0–100 range to fill completely.
			m_CurrentValue = (download.progress * 100);
			        downloadProgress.text = ((int)m_CurrentValue).ToString() + "%";
                    progressSlider.value = m_CurrentValue;
                    yield return null;
		}

        if (!string.IsNullOrEmpty(download.error))
        {
            debugText.text = "Error: " + download.error;
        }
        else
        {
            debugText.text = "Download Complete. Saving File...";

            // File.WriteAllBytes does not create folders, so the directory has to exist before the
            // write.
            if (!System.IO.Directory.Exists(expPath))
            {
                System.IO.Directory.CreateDirectory(expPath);
            }

            System.IO.File.WriteAllBytes(expPath + "/main.9.com.norvaria.battlefield.obb", download.bytes);
            SceneManager.LoadScene(0);

            Handheld.PlayFullScreenMovie("", Color.black, FullScreenMovieControlMode.Full);
        }
        download.Dispose();
    }
	
}

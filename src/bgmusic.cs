/*
 * Keeps background music playing while the music preference is 1, restarting the AudioSource
 * whenever it has stopped, and stops it when the preference is 2.
 */
using UnityEngine;

public class bgmusic : MonoBehaviour {
	public AudioClip bgmusicaud;
	public float clipLength;
	
	// Update is called once per frame
	void Update () {

		// An unset preference (0) neither starts nor stops playback.
		if (PlayerPrefs.GetInt ("music") == 1) {

			if (!GetComponent<AudioSource>().isPlaying) {
				
				GetComponent<AudioSource> ().clip = bgmusicaud;
				GetComponent<AudioSource>().Play();
			}
			
		}else if(PlayerPrefs.GetInt("music")==2){
			GetComponent<AudioSource>().Stop();
		}
	}
}

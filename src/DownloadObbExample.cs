/*
 * Finds the Android expansion-file folder through GooglePlayDownloader and can fetch a main
 * expansion file over HTTP with WWW, exposing progress as a 0–100 percentage in m_CurrentValue.
 * CheckObbFile stores expPath, which DownloadObb later uses as the folder to write into, so the
 * check has to run before the download.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class DownloadObbExample : MonoBehaviour {
	private string expPath;
	private string mainPath;
	public float m_CurrentValue;


	// Use this for initialization
	void Start () {
	}

	// Checking Obb File
	void CheckObbFile(){
		if (!GooglePlayDownloader.RunningOnAndroid ()) {
			Debug.Log ("Use GooglePlayDownloader only on Android device!");
			return;
		}
		expPath = GooglePlayDownloader.GetExpansionFilePath ();

		if (expPath == null) {
			Debug.Log ("External storage is not available!");
			return;
		}

		mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);
		Debug.Log ("Expansion Path: " + expPath);
		Debug.Log ("Main Path: " + mainPath);
		if (mainPath == null) {
		}

	}

	IEnumerator DownloadObb (){
		string url  =  "http://203.0.113.10/ExpansionFiles/main.9.com.example.game.obb"; 
		WWW download  =  new WWW(url);
		// Polled once per frame; progress runs from 0 to 1, so 0.25 shows as 25.
		while(!download.isDone){
			m_CurrentValue = download.progress * 100;
			yield return null;
		}

		if (!string.IsNullOrEmpty(download.error)) {
			Debug.Log ("Download error: " + download.error);
		}
		else {
			Directory.CreateDirectory (expPath);
			File.WriteAllBytes (expPath + "/main.9.com.example.game.obb", download.bytes);
		}
		download.Dispose ();

	}
}

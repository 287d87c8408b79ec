/*
 * Builds a JSON record of the player's statistics for the current game mode and posts it once to a
 * leaderboard endpoint, then destroys its own game object. Start launches the coroutine, which
 * reads the mode from GameState and picks either the Heroic counters or the Legendary counters
 * from GameStatisticsManager. It then encodes the record, posts it with a JSON content type, waits
 * for the response and logs the outcome. The object is removed whether the post succeeded or not,
 * so each push needs a fresh instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PushStatsWebService : MonoBehaviour {

	void Start () {
		// The string form finds the coroutine by name at run time, so this string must match the
		// method name exactly.
		StartCoroutine ("PushStats");

	}

	IEnumerator PushStats() {
		Hashtable form = new Hashtable ();

		form.Add ("gameMode", GameState.GetInstance.currentGameMode);

		// When InputNameUser is 1, the sent name is the device identifier, a "*" and the stored
		// name, so identifier "D1" and name "P1" give "D1*P1". Any other value sends only the
		// stored name.
		if (PlayerPrefs.GetInt ("InputNameUser") == 1) {
			form.Add ("userName", SystemInfo.deviceUniqueIdentifier + "*" + PlayerPrefs.GetString ("userNameGooglePlay"));
		} else {
			form.Add ("userName", PlayerPrefs.GetString ("userNameGooglePlay"));
		}

		// Every mode other than Heroic reads the Legendary counters. The int casts on points and
		// time drop any fraction, so 12.9 is sent as 12.
		if (GameState.GetInstance.currentGameMode == GameState.GameMode.Heroic.ToString ()) {
			form.Add ("totalKills", GameStatisticsManager.Instance.totalKills);
			form.Add ("totalHeadKills", GameStatisticsManager.Instance.totalheadKills);
			form.Add ("totalShotsFired", GameStatisticsManager.Instance.totalShotsFired);
			form.Add ("totalShotsHitEnemy", GameStatisticsManager.Instance.totalShotsHitEnemy);
			form.Add ("totalKillPoints", (int)GameStatisticsManager.Instance.totalKillPoints);
			form.Add ("longestShotDistance", GameStatisticsManager.Instance.longestShotDistance);
			form.Add ("totalTimePlayed", (int)GameStatisticsManager.Instance.totalTimePlayed);
		} else {
			form.Add ("totalKills", GameStatisticsManager.Instance.totalKillsLegendary);
			form.Add ("totalHeadKills", GameStatisticsManager.Instance.totalheadKillsLegendary);
			form.Add ("totalShotsFired", GameStatisticsManager.Instance.totalShotsFiredLegendary);
			form.Add ("totalShotsHitEnemy", GameStatisticsManager.Instance.totalShotsHitEnemyLegendary);
			form.Add ("totalKillPoints", (int)GameStatisticsManager.Instance.totalKillPointsLegendary);
			form.Add ("longestShotDistance", GameStatisticsManager.Instance.longestShotDistanceLegendary);
			form.Add ("totalTimePlayed", (int)GameStatisticsManager.Instance.totalTimePlayedLegendary);
		}

		form.Add ("totalMedals", GameStatisticsManager.Instance.totalMedals);
		form.Add ("starsEarned", GameState.GetInstance.GetTotalStarsForCurrentMode ());
		string JSONStr = easy.JSON.JsonEncode (form);
		Debug.Log ("JSON = "+JSONStr);
		byte[] pData=System.Text.Encoding.ASCII.GetBytes(JSONStr);

		Dictionary<string,string> headers=new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");

		string url="http://203.0.113.10:8090/LeaderBoard/addLeaderBoard";
		WWW www = new WWW(url, pData, headers);

		// Suspends the coroutine until the request finishes. An empty or null error string counts
		// as success.
		yield return www;

		if (!string.IsNullOrEmpty (www.error)) {

			Debug.Log ("Error = "+www.error);

		} else {
			Debug.Log ("Success Push Stats = " + www.text);
		}
		// Reached on both success and error, so the post is never retried.
		Destroy (this.gameObject);
		yield return null;

	}

}

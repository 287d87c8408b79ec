/*
 * Requests a ranked leaderboard for the chosen game mode and stat column from a web service, then
 * builds a scrolling list of rows from the reply. FetchScores hides the list, shows the loading
 * screen and starts the GetScores coroutine. GetScores posts a JSON query, formats the caller's
 * own entry into playerScore, sorts and trims the rankings into allScores, then schedules
 * PopulateScrollView, which creates one row per entry. The tab and mode handlers change flag or
 * gameModeString before calling FetchScores. Two name fields carry the player's substituted
 * display name from GetScores to PopulateScrollView.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GetLeaderboardWebService : MonoBehaviour {

	/// <summary>
	/// Set in Awake; the last instance to wake is the one Instance returns, and it is null before
	/// any Awake.
	/// </summary>
	private static GetLeaderboardWebService instance = null;
	/// <summary>
	/// Holds Hashtable entries decoded from the reply; GetScores replaces the list object rather
	/// than filling it, and sorts it by rank and cuts it to 100 before display.
	/// </summary>
	public ArrayList allScores = new ArrayList();
	public RectTransform contentRect;
	public GameObject ScrollContent;
	public ScrollRect scrollview;
	public GameObject scrollItem;
	public LeaderBoardEntry userEntry;
	/// <summary>
	/// Fraction of the content rect's anchor height added per row, so 100 rows at 0.125 raise
	/// anchorMax.y by 12.5 above its initial value.
	/// </summary>
	public float itemHeight = 0.125f;

	public GameObject HeroicSelected;
	public GameObject Heroic;
	public GameObject LegendarySelected;
	public GameObject Legendary;
	/// <summary>
	/// Sent as the gameMode parameter; HeroicClicked and LegendaryClicked set it to the enum name.
	/// </summary>
	public string gameModeString = GameState.GameMode.Heroic.ToString();

	public GameObject loadingScreen;
	public LeaderBoardEntry playerScore;

	public GameObject fBGamePlayPanel;
	public GameObject[] tabButtonHighlight;
	public Text title;

	/// <summary>
	/// Also the key used to read each entry's value and the switch for value formatting; SwitchList
	/// sets it to one of six column names.
	/// </summary>
	public string flag = "points"; // Decides which column to fetch from tavle
	private Vector2 defaultPos;
	/// <summary>
	/// The player's name as the server returned it, recorded when it was replaced;
	/// PopulateScrollView relabels rows carrying this name.
	/// </summary>
	private string userFBusedIDis = string.Empty;
	/// <summary>
	/// The name shown in place of the recorded server name.
	/// </summary>
	private string userFBchangedIDis = string.Empty;
	/// <summary>
	/// Captured in Awake so PopulateScrollView can undo the previous list's growth of anchorMax
	/// before adding rows.
	/// </summary>
	private Vector2 initialAnchorMin;
	private Vector2 initialAnchorMax;
	public static GetLeaderboardWebService Instance {
		get {
			return instance;
		}
	}
		
	// Use this for initialization
	void Awake ()
	{
		instance = this;
		defaultPos = contentRect.anchoredPosition;
		flag = "points";
		title.text = GameState.GetInstance.GetLocalizedString ("High Score", I2.Loc.LocalizationManager.CurrentLanguage);
		// The first tab is highlighted to match the points column that flag starts on.
		tabButtonHighlight[0].SetActive(true);
		initialAnchorMin = contentRect.anchorMin;
		initialAnchorMax = contentRect.anchorMax;
		Debug.Log("Parse:" + int.Parse("100000000"));
	}

	public void FetchScores(){
		scrollview.gameObject.SetActive(false);
		userEntry.gameObject.SetActive(false);
		// While the loading screen is active, SwitchList ignores tab taps.
		loadingScreen.SetActive(true);
		allScores.RemoveRange(0, allScores.Count);
		// Started by name, so renaming GetScores breaks this call without a compile error.
		StartCoroutine("GetScores");
	}

	IEnumerator GetScores()
	{
		// Cleared per request so a name substitution from an earlier reply cannot relabel rows of
		// this one.
		userFBusedIDis = string.Empty;
		userFBchangedIDis = string.Empty;
		string url = "http://203.0.113.10:8090/LeaderBoard/getTopUserRankings";

		Hashtable parameters = new Hashtable ();
		parameters.Add("gameMode",gameModeString);

		if (PlayerPrefs.GetInt("InputNameUser") == 1) { // checks if user has input names if yes the name input is Unique*userName
			parameters.Add("userName",SystemInfo.deviceUniqueIdentifier + "*" + PlayerPrefs.GetString("userNameGooglePlay"));
		}
		else{
			parameters.Add("userName",PlayerPrefs.GetString("userNameGooglePlay"));
		}

		parameters.Add("flag",flag);

		string JSONStr = easy.JSON.JsonEncode (parameters);
		Debug.Log ("JSON QUERY PARAMETERS = " + JSONStr);

		// Passing a body makes WWW send a POST, here with the JSON as ASCII bytes and a JSON
		// content type.
		byte[] pData = System.Text.Encoding.ASCII.GetBytes(JSONStr.ToCharArray());
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		WWW www = new WWW(url, pData, headers );

		yield return www;
		// A non-empty error ends the request with the loading screen hidden and the list still
		// hidden.
		if (www.error != null && !string.IsNullOrEmpty(www.error)) {
			Debug.Log ("Error" + www.error);
			loadingScreen.SetActive(false);
		} else {
			Hashtable json = easy.JSON.JsonDecode (www.text) as Hashtable;
			Debug.Log ("Success Get Scores = " + www.text);

			Hashtable returnData = json["returnData"] as Hashtable;
			// An empty returnData means there is nothing to show, so the coroutine stops here.
			if(returnData.Keys.Count == 0){
				loadingScreen.SetActive(false);
				yield break;
			}

			string userObtainedValue = string.Empty;
			string userObtainedName = string.Empty;
			string userObtainedRank = string.Empty;
			if(returnData.ContainsKey("user")){
				Hashtable user = returnData["user"] as Hashtable;
				// The player's value is read from the column named by flag, so the reply's user
				// entry must carry that column.
				userObtainedValue = user[flag].ToString();
				userObtainedName = user["userName"].ToString();
				userObtainedRank = user["rank"].ToString();

				if(flag == "totalTimePlayed"){
					// Seconds become hh:mm:ss, e.g. 3725 becomes 01:02:05.
					userObtainedValue = SecondsToTimeFormat(int.Parse(userObtainedValue));
				}
				if(flag == "accuracy"){
					// Accuracy is capped at 100 and rounded to two places, e.g. 87.456 shows as
					// 87.46%.
					float userAccuracy = float.Parse(userObtainedValue);
					if(userAccuracy > 100){userAccuracy = 100f;};
					userObtainedValue = System.Math.Round(userAccuracy,2) + "%";
				}
				if (flag == "points") {
					int pointsValue = 0;
					// Counts are clamped to 0..99999, so 123456 shows as 99999; text that is not
					// an integer is shown unchanged.
					if(int.TryParse(userObtainedValue, out pointsValue)){
						userObtainedValue = Mathf.Clamp(pointsValue,0,99999).ToString();
					}
				}
				if (flag == "totalHeadKills") {
					int hkValue = 0;
					if(int.TryParse(userObtainedValue, out hkValue)){
						userObtainedValue = Mathf.Clamp(hkValue,0,99999).ToString();
					}
				}
				if (flag == "totalKills") {
					int tkValue = 0;
					if(int.TryParse(userObtainedValue, out tkValue)){
						userObtainedValue = Mathf.Clamp(tkValue,0,99999).ToString();
					}
				}
				int numberCheck = -1;
				// A name with '*' shows its second '*'-separated segment, dropping the device
				// prefix. A name shorter than 9 characters, or one starting with 9 digits, takes
				// the stored tournament name when one exists, and both forms are recorded for
				// PopulateScrollView.
				if(userObtainedName.Contains("*")){
					userObtainedName = userObtainedName.Split('*')[1];
				}else if(userObtainedName.Length < 9){
					userFBusedIDis = userObtainedName;
					if(PlayerPrefs.GetString(TournamentManager.userName) != string.Empty){
						userObtainedName = PlayerPrefs.GetString(TournamentManager.userName);
					}
					userFBchangedIDis = userObtainedName;
				}else if (int.TryParse(userObtainedName.Substring(0,9), out numberCheck)){  // Check if name is fb id change it to the name
					userFBusedIDis = userObtainedName;
					if(PlayerPrefs.GetString(TournamentManager.userName) != string.Empty){
						userObtainedName = PlayerPrefs.GetString(TournamentManager.userName);
					}
					userFBchangedIDis = userObtainedName;
				}

				// Keeps the player's rank in PlayerPrefs whenever the reply includes a user entry.
				PlayerPrefs.SetInt("userRankValue",(int)user["rank"]);
				PlayerPrefs.Save();
			}
			// Divisor for scaling longest shots; it stays 500000 only when the ranking list is
			// empty.
			int longestShotParseMax = 500000;
			if(returnData.ContainsKey("userRankings")){
				allScores = returnData["userRankings"] as ArrayList;

				// for sanitizing longest shot
				if(flag == "longestShotDistance"){
					// The first entry whose value parses as an integer supplies the divisor; this
					// runs before sorting, so reply order decides which entry that is.
					for(int i = 0; i < allScores.Count; i++){
						Hashtable entry = allScores[i] as Hashtable;
						string longestShotResultString = entry[flag].ToString();
						if(int.TryParse( longestShotResultString, out longestShotParseMax)){
							i = allScores.Count;
							break;
						}
					}
				}
				if(flag == "longestShotDistance"){
					int userValue = 0;
					if(int.TryParse( userObtainedValue, out userValue)){
						// Scales the distance so the divisor maps to 400, e.g. 200 against 800
						// gives 100; a value that is not an integer shows as 400.
						userObtainedValue = ((int)((float)userValue/(float)longestShotParseMax*400f)).ToString();
					}else{
						userObtainedValue = "400";
					}
				}


				// The player's row is filled only when the reply also has userRankings.
				playerScore.PopulateTextItems(userObtainedRank,userObtainedName,userObtainedValue);
				// Ranks ascend after sorting, so the cut below keeps the 100 best-ranked entries.
				SortArrayList();
				if(allScores.Count > 100){
					allScores.RemoveRange(100, allScores.Count-100);
				}
				// Invoke finds PopulateScrollView by name and runs it 0.1 seconds later.
				Invoke("PopulateScrollView",0.1f);
			}
		}

	}

	public void PopulateScrollView(){
		// Restoring the anchors first stops the content height from accumulating across refreshes.
		contentRect.anchorMin = initialAnchorMin;
		contentRect.anchorMax = initialAnchorMax;
		scrollview.gameObject.SetActive(true);
		userEntry.gameObject.SetActive(true);
		loadingScreen.SetActive(false);
		// Rows from the previous list are destroyed so a new tab or mode does not append to old
		// rows.
		LeaderBoardEntry[] items = contentRect.gameObject.GetComponentsInChildren<LeaderBoardEntry>();
		foreach(LeaderBoardEntry item in items){
			Destroy(item.gameObject);
		}
		int size = allScores.Count;

		// Same divisor search as in GetScores, but over the sorted list, so the best-ranked entry
		// with an integer value wins.
		int longestShotParseMax = 500000;
		if(flag == "longestShotDistance"){
			for(int i = 0; i < allScores.Count; i++){
				Hashtable entry = allScores[i] as Hashtable;
				string longestShotResultString = entry[flag].ToString();
				if(int.TryParse( longestShotResultString, out longestShotParseMax)){
					i = allScores.Count;
					break;
				}
			}
		}
		for(int index = 0; index < size; index++){
			// Each row raises the content's top anchor by itemHeight, growing the scrollable area
			// one row at a time.
			Vector2 newAnchorMax = new Vector2(contentRect.anchorMax.x, contentRect.anchorMax.y + itemHeight);
			contentRect.anchorMax = newAnchorMax;
			GameObject leaderBoardScrollItem = Instantiate(scrollItem);
			Hashtable item = allScores[index] as Hashtable;
			string itemVal = item[flag].ToString();
			if(flag == "totalTimePlayed"){
				itemVal = SecondsToTimeFormat(int.Parse(itemVal));
			}
			if(flag == "accuracy"){
				float userAccuracy = float.Parse(itemVal);
				if(userAccuracy > 100){userAccuracy = 100f;};
				itemVal = System.Math.Round(userAccuracy,2) + "%";
			}
			if (flag == "points") {
				int pointsValue = 0;
				if(int.TryParse(itemVal, out pointsValue)){
					itemVal = Mathf.Clamp(pointsValue,0,99999).ToString();
				}
			}
			if (flag == "totalHeadKills") {
				int hkValue = 0;
				if(int.TryParse(itemVal, out hkValue)){
					itemVal = Mathf.Clamp(hkValue,0,99999).ToString();
				}
			}
			if (flag == "totalKills") {
				int tkValue = 0;
				if(int.TryParse(itemVal, out tkValue)){
					itemVal = Mathf.Clamp(tkValue,0,99999).ToString();
				}
			}
			if (flag == "totalKills") {
				int tkValue = 0;
				if(int.TryParse(itemVal, out tkValue)){
					itemVal = Mathf.Clamp(tkValue,0,99999).ToString();
				}
			}
			if(flag == "longestShotDistance"){
				int userValue = 0;
				if(int.TryParse(itemVal, out userValue)){
					itemVal = ((int)((float)userValue/(float)longestShotParseMax*400f)).ToString();
				}else{
					itemVal = "400";
				}
			}
			string userNameResult = (string)item["userName"];
			int numberCheck = -1;
			// A row carrying the player's recorded server name shows the substituted name,
			// matching the player's own row.
			if(userNameResult.Contains("*")){
				userNameResult = userNameResult.Split('*')[1];
			}else if(userNameResult == userFBusedIDis && userFBchangedIDis != string.Empty){
				userNameResult = userFBchangedIDis;
			}
		
			leaderBoardScrollItem.GetComponent<LeaderBoardEntry>().PopulateTextItems(item["rank"].ToString(),userNameResult,itemVal);
			// Assigning parent keeps the world transform, so the local scale is reset to 1
			// afterwards.
			leaderBoardScrollItem.transform.parent = ScrollContent.transform;
			leaderBoardScrollItem.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		}
		// Scrolls back to the top so the first-ranked row is visible, with the scrollbar set to
		// match.
		scrollview.normalizedPosition = new Vector2(0, 1);
		scrollview.gameObject.GetComponentInChildren<Scrollbar> ().value = 1;
	}

	void SortArrayList()
	{
		// Exchange sort: for each position i, any later entry with a lower rank is swapped in, so
		// after each pass position i holds the smallest remaining rank. Each rank must be a boxed
		// int or the casts throw.
		for(int i = 0; i < allScores.Count - 1; i++)
		{
			Hashtable minResult = allScores[i] as Hashtable;

			for(int j = i + 1; j < allScores.Count; j++)
			{
				Hashtable compResult = allScores[j] as Hashtable;
				if((int)compResult["rank"] < (int)minResult["rank"])
				{
					Hashtable temp = new Hashtable();
					temp = minResult;
					minResult = compResult;
					compResult = temp;
					allScores[i] = minResult;
					allScores[j] = compResult;
					Debug.Log ("Length is Now: " + allScores.Count);
				}
			}
		}
	}

	/// <summary>
	/// Each mode handler swaps which of the two button variants is shown, then refetches the list
	/// for the new mode.
	/// </summary>
	public void HeroicClicked(){
		gameModeString = GameState.GameMode.Heroic.ToString();
		HeroicSelected.SetActive (true);
		Heroic.SetActive (false);
		LegendarySelected.SetActive (false);
		Legendary.SetActive (true);
		FetchScores ();
	}

	public void LegendaryClicked(){
		gameModeString = GameState.GameMode.Legendary.ToString();
		HeroicSelected.SetActive (false);
		Heroic.SetActive (true);
		LegendarySelected.SetActive (true);
		Legendary.SetActive (false);
		FetchScores ();
	}

	public void ShowFBGamePlayPanel(){
		fBGamePlayPanel.SetActive(true);
		SecondaryFBUI.Instance.RedrawUI();
	}
	
	public void HideFBGamePlayPanel(){
		fBGamePlayPanel.SetActive(false);
	}

	public void SwitchList(int tabValue){
		// Taps are ignored while a request is in progress.
		if (loadingScreen.activeSelf) {
			return;
		}
		string lastFlag = flag;
		// A tabValue outside 0..5 selects points, like tab 0.
		switch(tabValue){
		case 0:
			flag = "points";
			title.text = GameState.GetInstance.GetLocalizedString ("High Score", I2.Loc.LocalizationManager.CurrentLanguage);
			break;
		case 1:
			flag = "totalTimePlayed";
			title.text = GameState.GetInstance.GetLocalizedString ("Time Played", I2.Loc.LocalizationManager.CurrentLanguage);
			break;
		case 2:
			flag = "accuracy";
			title.text = GameState.GetInstance.GetLocalizedString ("Accuracy", I2.Loc.LocalizationManager.CurrentLanguage);
			break;
		case 3:
			flag = "longestShotDistance";
			title.text = GameState.GetInstance.GetLocalizedString ("Longest Shot", I2.Loc.LocalizationManager.CurrentLanguage);
			break;
		case 4:
			flag = "totalHeadKills";
			title.text = GameState.GetInstance.GetLocalizedString ("Headshots", I2.Loc.LocalizationManager.CurrentLanguage);
			break;
		case 5:
			flag = "totalKills";
			title.text = GameState.GetInstance.GetLocalizedString ("Total Kills", I2.Loc.LocalizationManager.CurrentLanguage);
			break;
		default:
			flag = "points";
			title.text = GameState.GetInstance.GetLocalizedString ("High Score", I2.Loc.LocalizationManager.CurrentLanguage);
			break;
		}
		// Choosing the column already shown changes nothing: no highlight change and no refetch.
		if (lastFlag == flag) {
			return;
		}
		for(int index = 0; index < tabButtonHighlight.Length; index++){
			tabButtonHighlight[index].SetActive(false);
		}
		tabButtonHighlight[tabValue].SetActive(true);
		FetchScores ();
	}
	/// <summary>
	/// Splits seconds into hours, minutes and seconds, padding each value under 10 with a zero;
	/// hours do not wrap, so 360000 gives 100:00:00.
	/// </summary>
	string SecondsToTimeFormat(int seconds)
	{
		int minutes = seconds / 60;
		seconds %= 60;
		int hours = minutes / 60;
		minutes %= 60;
		string hourString,minutesString,secondsString;
		if(seconds < 10){
			secondsString = "0"+seconds;
		}else{
			secondsString = seconds.ToString();
		}
		if(minutes < 10){
			minutesString = "0"+minutes;
		}else{
			minutesString = minutes.ToString();
		}
		
		if(hours < 10){
			hourString = "0"+hours;
		}else{
			hourString = hours.ToString();
		}
		return hourString + ":" + minutesString + ":"+secondsString;
	}

}

/*
 * Drives the tournament screens. It asks TournamentServices for the current tournament, runs the
 * countdowns, registers the player, fetches leaderboards for each tab and lets top-ranked players
 * claim medals or send contact details. Requests go out through TournamentServices.Instance and
 * answers come back through static events bound in Awake, so joining is a chain: Participate,
 * registration, a zero score push, OpenTournamentLeaderBoard, FetchScores and finally
 * PopulateScrollView. The tournament id, login details, rules, rewards, criteria and claimed flags
 * live in PlayerPrefs under the static key strings, so a finished tournament can still be shown
 * from stored text. Panels are GameObjects switched on and off in fixed sets, and flag or
 * flagDummy decides which score column a response is read as.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using easy;

public class TournamentManager : MonoBehaviour {

	/// <summary>
	/// Singleton reference set in Awake and read through Instance; whichever instance runs Awake
	/// last is the one returned.
	/// </summary>
	private static TournamentManager instance;
	/// <summary>
	/// Amount added to the content rect's anchorMax.y for each leaderboard row, so the scroll area
	/// grows with the number of entries.
	/// </summary>
	public float itemHeight = 0.5f;
	/// <summary>
	/// Leaderboard rows as Hashtables with "name", "rank" and "points" keys; FetchScores clears it,
	/// OnGetScoresComplete fills it and PopulateScrollView reads it.
	/// </summary>
	public ArrayList allScores = new ArrayList ();
    public GameObject tournamentPopup;
    public GameObject loadingPanel;
    public GameObject tournamentPanel;
    public GameObject errorPanel;
    public GameObject loginPanel;
    public GameObject infoPanel;
    public GameObject tournamentLeaderBoard;
    public GameObject infoPopup;
    public GameObject rewardPopup;
    public GameObject rewardPopupMain;
    public Text errorString;
    public InputField mobileNumberField;
    public InputField emailField;
    public GameObject rewardPopupLoading;
    public GameObject rewardPopupError;

	public RectTransform contentRect;
	public GameObject ScrollContent;
	public ScrollRect scrollview;
	public GameObject scrollItem;
	public GameObject loadingScreen, errorScreen;

	/// <summary>
	/// userEntry shows the player's own row apart from the list and carries the claim button.
	/// </summary>
	public LeaderBoardEntryTournament userEntry,playerScore;
	public Text[] timerTexts;
    public Text timerText2;
    public Image[] allImages;
    public Text[] infoTexts;
    public Text[] rewardTexts;
    public Text[] titleTexts;
    public Text headingText;
    public GameObject[] androidLoginButts;
    public GameObject[] iphoneLoginButts;
	public GameObject playButton;
    /// <summary>
    /// Chooses the success or the error panel at the end of DummyServerCall.
    /// </summary>
    public bool dummyServerFlag=true;
	public Text dummyIDText,dummyNameText,dummyEmailText;
	public Text title;
    /// <summary>
    /// Tab in view: "ttlKills", "ttlTimePlayed", or any other value for points. It is also part of
    /// the claimed-reward key, so each tab's reward is claimed separately.
    /// </summary>
    public string flag = "ttlKills";
    /// <summary>
    /// Tab that the next OnGetScoresDummyComplete answer belongs to; it steps from kills to time
    /// played during the reward badge check.
    /// </summary>
    public string flagDummy = "ttlKills";
    public GameObject[] tabButtonHighlight;
	public GameObject tournamentButtonMain;
	/// <summary>
	/// Seconds elapsed since the server dates arrived, added to tCurrentDate and tCurrentDate2 in
	/// Update so the countdowns move without new requests.
	/// </summary>
	public float timeToAdd,timeToAdd2;
    /// <summary>
    /// Medals granted by Claim; set either from a single reward value or picked from
    /// rewardValueList by rank.
    /// </summary>
    public int rewardValue;
    /// <summary>
    /// Medal values per rank, parsed from a comma-separated reward string; index 0 belongs to rank
    /// 1.
    /// </summary>
    public List<int> rewardValueList = new List<int>();
    public List<string> tRewardList = new List<string>();
    public Text rewardNotificationKills,rewardNotificationTime,rewardNotificationTournament;

    /// <summary>
    /// Number of reward badges lit; the tournament badge shows this count and hides once it drops
    /// below 1.
    /// </summary>
    public int notificationCounter=0;
    private int winningPositions = 3;
	public string tID,tName,tDetail,tRules,tCriteria, tReward;

    /// <summary>
    /// PlayerPrefs keys for the stored login details.
    /// </summary>
    public static string userID = "userID_tournament",userName = "userName_tournament",userEmail = "userEmail_tournament";
    /// <summary>
    /// PlayerPrefs keys. rewardClaimedFor, rewardTextString, titleTextString and rulesTextString
    /// are prefixes joined with the tournament id, and for claims also with the tab flag.
    /// </summary>
    public static string tournamentID = "TournamentID",rewardClaimedFor = "rewardClaimedForTournament:",rewardTextString = "rewardText_tournament",titleTextString="titleText_tournament",rulesTextString="rulesText_tournament";
    public static string numberOfPeopleToShowInLeaderboard = "numberOfPeopleToShowInLeaderboard_tournament";
    public static string numberOfPeopleToReward = "numberOfPeopleToReward_tournament";

	/// <summary>
	/// tActive marks the current tournament as running; nActive marks the upcoming tournament's
	/// start countdown as running.
	/// </summary>
	public bool tActive,nActive;
	/// <summary>
	/// Server dates: tCurrentDate and tEndDate belong to the running tournament, tCurrentDate2 and
	/// tNextDate to the upcoming one.
	/// </summary>
	public DateTime tCurrentDate,tEndDate,tCurrentDate2,tNextDate;
	public string tTimerString,tTimerString2;
	public bool eligibleForReward;
	public GameObject nextTornamentPanel;
	/// <summary>
	/// Set after registration so that only the following score push opens the leaderboard or shows
	/// an error.
	/// </summary>
	bool firstTime;
	/// <summary>
	/// The content rect's anchorMax at startup. PopulateScrollView resets to it before growing by
	/// itemHeight per row, so repeated fills do not stack up.
	/// </summary>
	Vector2 initialAnchorMax;

	public static TournamentManager Instance
	{
		get
		{
			return TournamentManager.instance;
		}
	}

	/// <summary>
	/// Stores the singleton, records the content rect's starting anchor and attaches every
	/// TournamentServices result handler. OnDisable detaches the same set, so any handler added
	/// here needs a matching removal there.
	/// </summary>
	void Awake()
	{
		TournamentManager.instance = this;
		initialAnchorMax = contentRect.anchorMax;
        TournamentServices.getTournamentsComplete += OnGetTournamentsComplete;
        TournamentServices.getTournamentsFailed += OnGetTournamentsFailed;
        TournamentServices.registerUserComplete += OnRegisterUserComplete;
        TournamentServices.registerUserFailed += OnRegisterUserFailed;
        TournamentServices.getScoresComplete += OnGetScoresComplete;
        TournamentServices.getScoresFailed += OnGetScoresFailed;
        TournamentServices.getScoresDummyComplete += OnGetScoresDummyComplete;
        TournamentServices.getScoresDummyFailed += OnGetScoresDummyFailed;
        TournamentServices.pushScoresComplete += OnPushScoresComplete;
        TournamentServices.pushScoresFailed += OnPushScoresFailed;
        TournamentServices.updateUserComplete += OnUpdateUserComplete;
        TournamentServices.updateUserFailed += OnUpdateUserFailed;
	}

    void OnDisable()
    {
        TournamentServices.getTournamentsComplete -= OnGetTournamentsComplete;
        TournamentServices.getTournamentsFailed -= OnGetTournamentsFailed;
        TournamentServices.registerUserComplete -= OnRegisterUserComplete;
        TournamentServices.registerUserFailed -= OnRegisterUserFailed;
        TournamentServices.getScoresComplete -= OnGetScoresComplete;
        TournamentServices.getScoresFailed -= OnGetScoresFailed;
        TournamentServices.getScoresDummyComplete -= OnGetScoresDummyComplete;
        TournamentServices.getScoresDummyFailed -= OnGetScoresDummyFailed;
        TournamentServices.pushScoresComplete -= OnPushScoresComplete;
        TournamentServices.pushScoresFailed -= OnPushScoresFailed;
        TournamentServices.updateUserComplete -= OnUpdateUserComplete;
        TournamentServices.updateUserFailed -= OnUpdateUserFailed;
    }

	/// <summary>
	/// Hides the popup, leaderboard, main button and next-tournament panel until
	/// CheckTournamentsAndShowButton or a player action shows them.
	/// </summary>
	void Start(){
        tournamentPopup.SetActive(false);
        tournamentLeaderBoard.SetActive(false);
		tournamentButtonMain.SetActive (false);
		nextTornamentPanel.SetActive (false);
	}

	/// <summary>
	/// Shows the popup on its main panel. If the saved tournament id equals tID, the player has
	/// already joined, so it goes straight on to the leaderboard.
	/// </summary>
	public void OpenTournamentPopup(){
        tournamentPopup.SetActive(true);
        loadingPanel.SetActive(true);
        tournamentPanel.SetActive(false);
        errorPanel.SetActive(false);
        loginPanel.SetActive(false);
        infoPanel.SetActive(false);
		ConnectionSuccessful ();
		if (PlayerPrefs.GetString(tournamentID) == tID) {
			OpenTournamentLeaderBoard ();
		}
	}

    /// <summary>
    /// Works as a back step: from the info or login panel it returns to the main panel, otherwise
    /// it hides the whole popup.
    /// </summary>
    public void CloseTournamentPopup()
    {
        if (infoPanel.activeSelf)
        {
            tournamentPanel.SetActive(true);
            infoPanel.SetActive(false);
        }
        else if (loginPanel.activeSelf)
        {
            tournamentPanel.SetActive(true);
            loginPanel.SetActive(false);
        }
        else
        {
            tournamentPopup.SetActive(false);
            loadingPanel.SetActive(false);
            tournamentPanel.SetActive(false);
            errorPanel.SetActive(false);
            loginPanel.SetActive(false);
            infoPanel.SetActive(false);
        }
    }

	public void ConnectionError(){
		loadingPanel.SetActive (false);
		errorPanel.SetActive (true);
	}

	void ConnectionSuccessful(){
        tournamentPanel.SetActive(true);
        loadingPanel.SetActive(false);
	}

	public void EnableLoading(){
		loadingPanel.SetActive(true);
        tournamentPanel.SetActive(false);
        errorPanel.SetActive(false);
        loginPanel.SetActive(false);
        infoPanel.SetActive(false);
	}

    public void OpenInfoPanel()    {
        loadingPanel.SetActive(false);
        tournamentPanel.SetActive(false);
        errorPanel.SetActive(false);
        loginPanel.SetActive(false);
        infoPanel.SetActive(true);
    }

    public void BackFromInfoPanel()
    {
        loadingPanel.SetActive(false);
        tournamentPanel.SetActive(true);
        errorPanel.SetActive(false);
        loginPanel.SetActive(false);
        infoPanel.SetActive(false);
    }

	public void OpenInfoPopup(){
		infoPopup.SetActive (true);
	}

	/// <summary>
	/// Opens the reward popup on its main view; RewardLoading and RewardConnectionError switch
	/// between the main, loading and error views.
	/// </summary>
	public void OpenRewardPopup(){
		rewardPopup.SetActive (true);
        rewardPopupMain.SetActive(true);
        rewardPopupError.SetActive(false);
        rewardPopupLoading.SetActive(false);
	}

    public void RewardLoading()
    {
        rewardPopupMain.SetActive(false);
        rewardPopupError.SetActive(false);
        rewardPopupLoading.SetActive(true);
    }

    public void RewardConnectionError()
    {
        rewardPopupMain.SetActive(false);
        rewardPopupError.SetActive(true);
        rewardPopupLoading.SetActive(false);
    }

	public void CloseInfoPopup(){
		infoPopup.SetActive (false);
	}

	/// <summary>
	/// When the popup is closed from its error view, the leaderboard closes as well.
	/// </summary>
	public void CloseRewardPopup(){
		rewardPopup.SetActive (false);
        if (rewardPopupError.activeSelf)
        {
            CloseTournamentLeaderBoard();
        }
	}

	/// <summary>
	/// A stored user id shorter than two characters counts as not logged in: the login panel opens
	/// with the Android login buttons shown and the iPhone ones hidden. Otherwise the tournament id
	/// is saved before registering, so later fetches and OpenTournamentPopup treat the player as
	/// joined.
	/// </summary>
	public void Participate(){
        if (PlayerPrefs.GetString(userID).Length < 2)
        {
			tournamentPanel.SetActive(false);
            loginPanel.SetActive(true);
            foreach (GameObject go in androidLoginButts)
            {
                go.SetActive(true);
            }
            foreach (GameObject go in iphoneLoginButts)
            {
                go.SetActive(false);
            }
        }
        else
        {
            // Writes "id*name" to this other name key only when the key is missing or empty; an
            // existing value is kept.
            if (!PlayerPrefs.HasKey("userNameGooglePlay") || PlayerPrefs.GetString("userNameGooglePlay", string.Empty) == string.Empty)
            {
                PlayerPrefs.SetString("userNameGooglePlay", PlayerPrefs.GetString(userID) + "*" + PlayerPrefs.GetString(userName));
            }
            PlayerPrefs.SetString(tournamentID, tID);
            PlayerPrefs.Save();
            TournamentServices.Instance.ResgisterUser(PlayerPrefs.GetString(userEmail), PlayerPrefs.GetString(userID), PlayerPrefs.GetString(userName), tID);
        }
	}

    /// <summary>
    /// CloseTournamentPopup hides the popup when neither the info nor the login panel is open. The
    /// leaderboard then opens in its loading state and requests scores; OnGetScoresComplete or
    /// OnGetScoresFailed ends the loading.
    /// </summary>
    public void OpenTournamentLeaderBoard()
    {
        CloseTournamentPopup();
        tournamentLeaderBoard.SetActive(true);
		errorScreen.SetActive (false);
        loadingScreen.SetActive(true);
        FetchScores();
    }

	/// <summary>
	/// The cross-promotion button is hidden, then shown again only if OnGetTournamentsComplete set
	/// GUIManager.showCR.
	/// </summary>
	public void CloseTournamentLeaderBoard(){
		tournamentLeaderBoard.SetActive (false);
        GUIManager.Instance.cRButton.SetActive(false);
        if (GUIManager.Instance.showCR)
        {
            GUIManager.Instance.cRButton.SetActive(true);
        }
	}

	/// <summary>
	/// ValidValuesProvided saves a valid email before UpdateUser reads userEmail back, so the order
	/// matters. OnUpdateUserComplete marks the reward claimed, and OnUpdateUserFailed shows the
	/// reward error view.
	/// </summary>
	public void SubmitPhone(){
        if (ValidValuesProvided())
        {
			errorString.gameObject.SetActive(false);
            RewardLoading();
            TournamentServices.Instance.UpdateUser(PlayerPrefs.GetString(userID, string.Empty), tID, mobileNumberField.text, PlayerPrefs.GetString(userEmail, string.Empty));
        }
        else
        {
			errorString.gameObject.SetActive(true);
        }
	}

    bool ValidValuesProvided()
    {
        bool phoneGiven = false,emailValid= false;
        if (mobileNumberField.text.Length > 0)
        {
            phoneGiven = true;
        }
        if (emailField.text.Contains("@") && emailField.text.Split('@').Length > 1  && emailField.text.Split('@')[0].Length > 0
             && emailField.text.Split('@')[1].Length > 2 
            && emailField.text.Split('@')[1].Split('.').Length > 1   
            && emailField.text.Split('@')[1].Split('.')[0].Length > 0 
                && emailField.text.Split('@')[1].Split('.')[1].Length > 0)
        {
            emailValid = true;
            PlayerPrefs.SetString(userEmail, emailField.text);
            PlayerPrefs.Save();
        }
        return phoneGiven || emailValid;
    }

    /// <summary>
    /// Writes the stored id, name and email into the debug texts.
    /// </summary>
    void DummyAssignLoginValues()
    {
		dummyIDText.text = "id: " + PlayerPrefs.GetString (userID);
		dummyNameText.text = "name: " + PlayerPrefs.GetString (userName);
		dummyEmailText.text = "email: " + PlayerPrefs.GetString (userEmail);
    }

	/// <summary>
	/// Waits two seconds, then shows the main panel or the error panel according to
	/// dummyServerFlag.
	/// </summary>
	IEnumerator DummyServerCall(){
		yield return new WaitForSeconds (2f);
		if (dummyServerFlag) {
			ConnectionSuccessful ();
		} else {
			ConnectionError ();
		}
	}

    /// <summary>
    /// Ignored while a fetch is loading. Tab 0 maps to kills, 1 to time played and any other value
    /// to points. Choosing the tab already shown does nothing; otherwise every highlight is
    /// cleared, the tabValue highlight is lit and scores are fetched again.
    /// </summary>
    public void SwitchList(int tabValue)
    {
        if (loadingScreen.activeSelf)
        {
            return;
        }
        string oldFlag = flag;
        switch (tabValue)
        {
            case 0:
                flag = "ttlKills";
                break;
            case 1:
                flag = "ttlTimePlayed";
                break;
            default:
                flag = "points";
                break;
        }
        if (oldFlag == flag)
        {
            return;
        }
        for (int i = 0; i < tabButtonHighlight.Length; i++)
        {
            tabButtonHighlight[i].SetActive(false);
        }
        tabButtonHighlight[tabValue].SetActive(true);
        FetchScores();
    }

	/// <summary>
	/// Hides the list and the player row and empties allScores before the request, so the answer
	/// replaces the old rows rather than adding to them. It sends the saved tournament id, the
	/// stored row count and the current flag.
	/// </summary>
	public void FetchScores(){
		scrollview.gameObject.SetActive (false);
		userEntry.gameObject.SetActive (false);
		errorScreen.SetActive (false);
		loadingScreen.SetActive (true);
		allScores.RemoveRange (0, allScores.Count);
        TournamentServices.Instance.GetScores(PlayerPrefs.GetString(userID), PlayerPrefs.GetString(tournamentID), GetNumberOfPeopleToShowInLeaderboard(), flag);
	}

	/// <summary>
	/// PopulateScrollView runs 0.1 seconds later through Invoke by method name, so renaming that
	/// method silently stops this call.
	/// </summary>
	void WebServiceSuccess(){
		Invoke ("PopulateScrollView", 0.1f);
	}

	/// <summary>
	/// Destroys the existing rows and resets the content height. For each allScores item it then
	/// adds itemHeight to anchorMax.y and creates a row under ScrollContent: with itemHeight 0.5
	/// and 10 rows, anchorMax.y ends 5 above its start.
	/// </summary>
	public void PopulateScrollView(){
		contentRect.anchorMax = initialAnchorMax;
		scrollview.gameObject.SetActive (true);
		userEntry.gameObject.SetActive (true);
		loadingScreen.SetActive (false);
		errorScreen.SetActive (false);
		LeaderBoardEntryTournament[] children = contentRect.gameObject.GetComponentsInChildren<LeaderBoardEntryTournament> ();
		foreach (LeaderBoardEntryTournament go in children) {
			Destroy (go.gameObject);
		}
		int l = allScores.Count;
		Debug.Log ("ALSCORES-3: " + allScores.Count);
		for (int i = 0; i < l; i++) {
			Vector2 newSizeDelta = new Vector2 (contentRect.anchorMax.x, contentRect.anchorMax.y + itemHeight);
			contentRect.anchorMax = newSizeDelta;
			GameObject entry = Instantiate (scrollItem);
			Hashtable item = allScores [i] as Hashtable;
			entry.GetComponent<LeaderBoardEntryTournament> ().PopulateTextItems (item ["rank"].ToString(), (string) item["name"], item ["points"].ToString());
			// Setting transform.parent keeps the world scale, so the local scale is reset to 1 to
			// match the list.
			entry.transform.parent = ScrollContent.transform;
			entry.transform.localScale = new Vector3 (1, 1, 1);
		}
		// A normalizedPosition y of 1 and a scrollbar value of 1 both place the view at the top of
		// the list.
		scrollview.normalizedPosition = new Vector2 (0, 1);
		scrollview.gameObject.GetComponentInChildren<Scrollbar> ().value = 1;
	}

	/// <summary>
	/// Drops any fraction from a number string: "12.50" becomes "12"; a string without a dot is
	/// returned as it is.
	/// </summary>
	string GetRightPoints(string points){
		if (points.Contains (".")) {
			return points.Split ('.') [0];
		}
		return points;
	}

	/// <summary>
	/// Orders allScores by ascending int "rank". For each position i, any later entry with a
	/// smaller rank is swapped in, so i ends up holding the smallest remaining rank. Ranks must be
	/// boxed ints or the casts throw.
	/// </summary>
	void SortArrayList(){
		for (int i = 0; i < allScores.Count-1; i++) {
			Hashtable minResult = allScores [i] as Hashtable;
			for (int j = i + 1; j < allScores.Count; j++) {
				Hashtable compResult = allScores [j] as Hashtable;
				if ((int)compResult ["rank"] < (int)minResult ["rank"]) {
					Hashtable objTemp = new Hashtable ();
					objTemp = minResult;
					minResult = compResult;
					compResult = objTemp;
					allScores [i] = minResult;
					allScores [j] = compResult;
					Debug.Log ("Length is Now: " + allScores.Count);
				}
			}
		}
	}

	/// <summary>
	/// Appends five sample rows with equal points and ranks in mixed order (5, 3, 1, 2, 4).
	/// </summary>
	void LoadDummyData(){
		Hashtable temp = new Hashtable ();
		temp.Add ("name", "sample player");
		temp.Add ("rank", 5);
		temp.Add ("points", 121);
		allScores.Add (temp);
		Hashtable temp2 = new Hashtable ();
		temp2.Add ("name", "sample player");
		temp2.Add ("rank", 3);
		temp2.Add ("points", 121);
		allScores.Add (temp2);
		Hashtable temp3 = new Hashtable ();
		temp3.Add ("name", "sample player");
		temp3.Add ("rank", 1);
		temp3.Add ("points", 121);
		allScores.Add (temp3);
		Hashtable temp4 = new Hashtable ();
		temp4.Add ("name", "sample player");
		temp4.Add ("rank", 2);
		temp4.Add ("points", 121);
		allScores.Add (temp4);
		Hashtable temp5 = new Hashtable ();
		temp5.Add ("name", "sample player");
		temp5.Add ("rank", 4);
		temp5.Add ("points", 121);
		allScores.Add (temp5);
	}

	/// <summary>
	/// Hides the main button until OnGetTournamentsComplete decides whether to show it.
	/// </summary>
	public void CheckTournamentsAndShowButton(){
		tournamentButtonMain.SetActive (false);
        TournamentServices.Instance.GetTournaments();
	}

    /// <summary>
    /// Expects "year-month-day hour:minute:second", with an optional fraction after the seconds
    /// that is dropped. Other shapes throw from Split indexing or int.Parse.
    /// </summary>
    DateTime GetDateTimeFromString(string dateTime)
    {
        string dateString = dateTime.Split(' ')[0];
        string timeString = dateTime.Split(' ')[1];

        int year = int.Parse(dateString.Split('-')[0]);
        int month = int.Parse(dateString.Split('-')[1]);
        int day = int.Parse(dateString.Split('-')[2]);

        int hour = int.Parse(timeString.Split(':')[0]);
        int minute = int.Parse(timeString.Split(':')[1]);
        int seconds = int.Parse(timeString.Split(':')[2].Split('.')[0]);

        return new DateTime(year, month, day, hour, minute, seconds);
    }

	/// <summary>
	/// Every frame, each countdown is the end date minus (server time at the response plus the
	/// seconds elapsed since then), so it runs locally between requests. Elapsed time builds up
	/// only while the matching tActive or nActive flag is set.
	/// </summary>
	void Update () {
		if (tActive) {
			timeToAdd+=Time.deltaTime;
		}
		if (nActive) {
			timeToAdd2 += Time.deltaTime;
		}
		tTimerString = AddTimeAndReturnString(tEndDate - tCurrentDate.AddSeconds(timeToAdd));
		foreach (Text go in timerTexts) {
			go.text = tTimerString;
		}
		tTimerString2 = AddTimeAndReturnString (tNextDate - tCurrentDate2.AddSeconds(timeToAdd2));
		timerText2.text = tTimerString2;
	}

    /// <summary>
    /// Formats dd:hh:mm:ss with every part padded to two digits: 1 day 2 h 3 m 4 s gives
    /// "01:02:03:04". If any part is negative, all parts become "0" and are then padded, giving
    /// "00:00:00:00" once the end has passed. Days of 100 or more print three digits.
    /// </summary>
    private string AddTimeAndReturnString(TimeSpan remaining)
    {
        string day, hour, minute, seconds;
        day = remaining.Days.ToString();
        hour = remaining.Hours.ToString();
        minute = remaining.Minutes.ToString();
        seconds = remaining.Seconds.ToString();
		if (remaining.Days < 0 || remaining.Hours < 0 || remaining.Minutes < 0 || remaining.Seconds < 0) {
			day = "0";
			hour = "0";
			minute = "0";
			seconds = "0";
		}
        if (remaining.Days < 10)
        {
            day = "0" + day;
        }
        if (remaining.Hours < 10)
        {
            hour = "0" + hour;
        }
        if (remaining.Minutes < 10)
        {
            minute = "0" + minute;
        }
        if (remaining.Seconds < 10)
        {
            seconds = "0" + seconds;
        }
        return day + ":" + hour + ":" + minute + ":" + seconds;
    }

    /// <summary>
    /// Splits seconds into h:m:s with two-digit padding and no day part, so hours can exceed 24.
    /// 3725 gives 62 minutes and 5 seconds, then 1 hour and 2 minutes: "01:02:05".
    /// </summary>
    private string SecondsToTimeFormat(int seconds)
    {
        int minutes = seconds / 60;
        seconds = seconds % 60;
        int hours = minutes / 60;
        minutes = minutes % 60;
        string hourString,minutesString,secondsString;
        if (seconds < 10)
        {
            secondsString = "0" + seconds;
        }
        else
        {
            secondsString = seconds.ToString();
        }
        if (minutes < 10)
        {
            minutesString = "0" + minutes;
        }
        else
        {
            minutesString = minutes.ToString();
        }
        if (hours < 10)
        {
            hourString = "0" + hours;
        }
        else
        {
            hourString = hours.ToString();
        }
        return hourString + ":" + minutesString + ":" + secondsString;
    }

	/// <summary>
	/// Acts only when AdRewardPopup exists and this tournament and tab pair is unclaimed. It hides
	/// the claim button, adds rewardValue medals, shows the popup and stores the claimed flag under
	/// rewardClaimedFor + tID + flag. It then clears the kills or time-played badge; the points tab
	/// has no badge.
	/// </summary>
	public void Claim(){
		if (AdRewardPopup.Instance) {
            if (PlayerPrefs.GetInt(rewardClaimedFor + tID + flag, 0) == 0)
            {
                userEntry.claimButton.SetActive(false);
                GameStatisticsManager.Instance.IncrementMedals(rewardValue);
                AdRewardPopup.Instance.ShowPopup(GameState.AdRewardType.IAP_medals, rewardValue, true);
                PlayerPrefs.SetInt(rewardClaimedFor + tID + flag, 1);
                if (flag == "ttlKills")
                {
                    DisableNotificationKills();
                }
                else if (flag == "ttlTimePlayed")
                {
                    DisableNotificationTime();
                }
            }
		}
	}

    /// <summary>
    /// Each Enable call raises the shared tournament counter by one, and the matching Disable call
    /// lowers it again.
    /// </summary>
    public void EnableNotificationKills()
    {
        rewardNotificationKills.text = "1";
        rewardNotificationKills.transform.parent.gameObject.SetActive(true);
        notificationCounter++;
        rewardNotificationTournament.text = notificationCounter.ToString();
        rewardNotificationTournament.transform.parent.gameObject.SetActive(true);
    }

    public void EnableNotificationTime()
    {
        rewardNotificationTime.text = "1";
        rewardNotificationTime.transform.parent.gameObject.SetActive(true);
        notificationCounter++;
        rewardNotificationTournament.text = notificationCounter.ToString();
        rewardNotificationTournament.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Lowers the shared counter; the tournament badge keeps showing until the count falls below 1.
    /// </summary>
    public void DisableNotificationKills()
    {
        rewardNotificationKills.transform.parent.gameObject.SetActive(false);
        notificationCounter--;
        rewardNotificationTournament.text = notificationCounter.ToString();
        if (notificationCounter < 1)
        {
            rewardNotificationTournament.transform.parent.gameObject.SetActive(false);
        }
    }

    public void DisableNotificationTime()
    {
        rewardNotificationTime.transform.parent.gameObject.SetActive(false);
        notificationCounter--;
        rewardNotificationTournament.text = notificationCounter.ToString();
        if (notificationCounter < 1)
        {
            rewardNotificationTournament.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reads the tournament list and uses only its first entry. With an entry, it loads the
    /// details, saves the criteria and texts under tID, parses the rewards, and starts the
    /// countdown and the thumbnail download. With none, it falls back to the id saved on joining:
    /// the stored texts are shown as results, the timers are hidden, and a kills-then-time-played
    /// score check lights the reward badges.
    /// </summary>
    private void OnGetTournamentsComplete(string response)
    {
        Debug.Log("OnGetTournamentsComplete RESPONCE (GUIManager) = " + response);
        Hashtable jsonDecodePrimary = (Hashtable)JSON.JsonDecode(response);
        ArrayList all = jsonDecodePrimary["tournamentList"] as ArrayList;

        if (jsonDecodePrimary.ContainsKey("crossPromotionEnabled"))
        {
            // Cross-promotion is switched on only for the value 1; any other value leaves the
            // GUIManager state unchanged.
            int set = (int)jsonDecodePrimary["crossPromotionEnabled"];
            if (set == 1)
            {
                GUIManager.Instance.showCR = true;
                GUIManager.Instance.cRButton.SetActive(true);
            }
        }

        if (all.Count > 0)
        {
            Hashtable tournament = all[0] as Hashtable;
            tID = ((int)tournament["seqid"]).ToString();
            tName = ((string)tournament["name"]).ToString();
            tDetail = ((string)tournament["detail"]).ToString();
            tRules = ((string)tournament["rules"]).ToString();
            // Underscores in the rules become line breaks.
            tRules = tRules.Replace('_', '\n');
            tCriteria = ((string)tournament["citeria"]).ToString();
			SaveCriteria(tCriteria);
            tReward = ((string)tournament["reward"]).ToString();
            tActive = (bool)tournament["status"];
            tCurrentDate = GetDateTimeFromString((string)jsonDecodePrimary["currentDate"]);
            tEndDate = GetDateTimeFromString((string)tournament["endDate"]);
			// Restarts the elapsed time so the countdown measures from this response's server
			// date.
			timeToAdd = 0;
			if (tActive) {
				tournamentButtonMain.SetActive (true);
				playButton.SetActive (true);
				// The player has already joined this tournament.
				if (PlayerPrefs.GetString (tournamentID, string.Empty) == tID) {
					LevelManager.Instance.EnableEndlessTornamentImages ();
				}
            } 
            // Saved under tID so the empty-list branch can still show these texts after the
            // tournament stops being listed.
            PlayerPrefs.SetString(rulesTextString + tID, tRules);
            PlayerPrefs.SetString(rewardTextString + tID, tReward);
            PlayerPrefs.SetString(titleTextString + tID, tName);
            PlayerPrefs.Save();
            foreach (Text go in infoTexts)
            {
                go.text = PlayerPrefs.GetString(rulesTextString + tID, string.Empty);
            }
            string rewards = PlayerPrefs.GetString(rewardTextString + tID, string.Empty);
            foreach (Text go in rewardTexts)
            {
                go.text = rewards;
            }
            foreach (Text go in titleTexts)
            {
                go.text = PlayerPrefs.GetString(titleTextString + tID, string.Empty);
            }
            headingText.text = "Tournament Rankings";
            // Three reward forms: "100,50,25" appends 100, 50 and 25 to rewardValueList for ranks
            // 1 to 3; "100" sets rewardValue to 100; "x=100" fails the plain parse and takes the
            // part after '=', giving 100. In the list form every item must be a plain integer, or
            // int.Parse throws.
            if (rewards.Contains(","))
            {
                string[] rewardArray = rewards.Split(',');
                foreach (string item in rewardArray)
                {
                    rewardValueList.Add(int.Parse(item));
                }
            }
            else
            {
                if (!int.TryParse(rewards, out rewardValue))
                {
                    if (rewards.Contains("="))
                    {
                        int.TryParse(rewards.Split('=')[1], out rewardValue);
                    }
                }
            }
            StartCoroutine(StartDownload((string)tournament["thumbPath"]));
        }
        else
        {
            // With no running tournament the play button is hidden, and results appear only if a
            // tournament id was saved on joining.
            playButton.SetActive(false);
            if (PlayerPrefs.GetString(tournamentID, string.Empty) != string.Empty)
            {
                tID = PlayerPrefs.GetString(tournamentID, string.Empty);
                tActive = false;
                tournamentButtonMain.SetActive(true);
                foreach(Text go in infoTexts){
                    go.text = PlayerPrefs.GetString(rulesTextString + tID, string.Empty);
                }
                string rewards = PlayerPrefs.GetString(rewardTextString + tID, string.Empty);
                foreach (Text go in rewardTexts)
                {
                    go.text = rewards;
                }
                foreach (Text go in titleTexts)
                {
                    go.text = PlayerPrefs.GetString(titleTextString + tID, string.Empty);
                }
                headingText.text = "Congratulations Winners";
                if (rewards.Contains(","))
                {
                    string[] rewardArray = rewards.Split(',');
                    foreach (string item in rewardArray)
                    {
                        rewardValueList.Add(int.Parse(item));
                    }
                }
                else
                {
                    if (!int.TryParse(rewards, out rewardValue))
                    {
                        if (rewards.Contains("="))
                        {
                            int.TryParse(rewards.Split('=')[1], out rewardValue);
                        }
                    }
                }
                // The timers are hidden because the tournament is over.
                foreach (Text go in timerTexts)
                {
                    go.transform.parent.gameObject.SetActive(false);
                }
                // Starts the badge check with kills; OnGetScoresDummyComplete continues with time
                // played.
                flagDummy = "ttlKills";
                TournamentServices.Instance.GetScoresDummy(PlayerPrefs.GetString(userID), PlayerPrefs.GetString(tournamentID), GetNumberOfPeopleToShowInLeaderboard(), "ttlKills");
                if (jsonDecodePrimary.ContainsKey("upcomingTournament"))
                {
                    nextTornamentPanel.SetActive(true);
                }
            }
        }

        // The second countdown runs only when both a start date and a current date are sent. The
        // timer text is shown whenever the upcoming block exists, either way.
        if (jsonDecodePrimary.ContainsKey("upcomingTournament"))
        {
            Hashtable upcoming = jsonDecodePrimary["upcomingTournament"] as Hashtable;
            if (upcoming.ContainsKey("tournament"))
            {
                Hashtable nextTournament = upcoming["tournament"] as Hashtable;
                tNextDate = GetDateTimeFromString((string)nextTournament["startDate"]);
                if (upcoming.ContainsKey("currentDate"))
                {
                    tCurrentDate2 = GetDateTimeFromString((string)upcoming["currentDate"]);
                    nActive = true;
                }
            }
            timerText2.transform.parent.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// Criteria come as a comma list. With three parts, the third is the row count and the second
	/// the number of rewarded places ("x,3,50" shows 50 and rewards 3). Otherwise the first part is
	/// the row count and the second the rewarded places ("50,3"). The parts used must be integers.
	/// </summary>
	void SaveCriteria(string text){
        string[] SplitCriteria = text.Split(',');
        if (SplitCriteria.Length == 3)
        {
			PlayerPrefs.SetInt (numberOfPeopleToShowInLeaderboard + tID, int.Parse (SplitCriteria [2]));
			PlayerPrefs.SetInt (numberOfPeopleToReward + tID, int.Parse (SplitCriteria [1]));
        }
        else
        {
			PlayerPrefs.SetInt (numberOfPeopleToShowInLeaderboard + tID, int.Parse (SplitCriteria [0]));
			PlayerPrefs.SetInt (numberOfPeopleToReward + tID, int.Parse (SplitCriteria [1]));
        }
		PlayerPrefs.Save ();
	}

    /// <summary>
    /// Reads the rewarded-places count stored for the saved tournament id, or 0 when none is
    /// stored.
    /// </summary>
    public static int GetNumberOfPeopleToReward()
    {
        if (tournamentID != string.Empty)
        {
            return PlayerPrefs.GetInt(numberOfPeopleToReward + PlayerPrefs.GetString(tournamentID), 0);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Reads the leaderboard size for the saved tournament id; an empty saved id returns 0 without
    /// a lookup.
    /// </summary>
    public static int GetNumberOfPeopleToShowInLeaderboard()
    {
		if (PlayerPrefs.GetString(tournamentID,string.Empty) != string.Empty) {
			return PlayerPrefs.GetInt(numberOfPeopleToShowInLeaderboard + PlayerPrefs.GetString(tournamentID),0);
		}else{
			return 0;
		}
	}

    private void OnGetTournamentsFailed(string error)
    {
    }

    /// <summary>
    /// Shows loading and pushes an all-zero score for the new registration; firstTime makes
    /// OnPushScoresComplete open the leaderboard.
    /// </summary>
    private void OnRegisterUserComplete(string response)
    {
        firstTime = true;
        loadingPanel.SetActive(true);
        tournamentPanel.SetActive(false);
        TournamentServices.Instance.PushScores(PlayerPrefs.GetString(userEmail), PlayerPrefs.GetString(userID), PlayerPrefs.GetString(userName), tID, "0", "0", "0", "0", "0", "0", "0");
    }

    private void OnRegisterUserFailed(string error)
    {
        ConnectionError();
    }

    /// <summary>
    /// The last element of "stats" is treated as the player's own row; the elements before it
    /// become list rows. The response field is chosen from flag, time values go through
    /// SecondsToTimeFormat and others through GetRightPoints. A response without "stats" closes the
    /// leaderboard.
    /// </summary>
    private void OnGetScoresComplete(string response)
    {
		Debug.Log ("RESPONCE (GUIManager) = " + response);
		Hashtable jsonDecodePrimary = (Hashtable)JSON.JsonDecode(response);
        if (!jsonDecodePrimary.ContainsKey("stats"))
        {
            CloseTournamentLeaderBoard();
            return;
        }
        ArrayList all = jsonDecodePrimary["stats"] as ArrayList;
        string tempFlag = "points";
        if (flag == "ttlKills")
        {
            tempFlag = "total_kills";
        }
        else if (flag == "ttlTimePlayed")
        {
            tempFlag = "total_time_played";
        }
        // Stops before the last element, which is the player's row handled below.
        for (int i = 0; i < all.Count - 1; i++)
        {
            Hashtable item = all[i] as Hashtable;
            Hashtable temp = new Hashtable();
            temp.Add("name", item["user_name"]);
            temp.Add("rank", item["rank"]);
            if (tempFlag == "total_time_played")
            {
                int value = int.Parse(item[tempFlag].ToString());
                temp.Add("points", SecondsToTimeFormat(value));
            }
            else
            {
                temp.Add("points", GetRightPoints(item[tempFlag].ToString()));
            }
            allScores.Add(temp);
        }
        if (all.Count > 0)
        {
            Hashtable pScore = all[all.Count - 1] as Hashtable;
			string pointsValue = GetRightPoints(pScore[tempFlag].ToString());
            if (tempFlag == "total_time_played")
            {
                int value = int.Parse(pScore[tempFlag].ToString());
                pointsValue = SecondsToTimeFormat(value);
            }
            userEntry.PopulateTextItems(pScore["rank"].ToString(), pScore["user_name"].ToString(), pointsValue);
			// Rank is one-based, so rank 1 becomes index 0. The claim button appears only after
			// the tournament ends, for a rank within the rewarded places, when not yet claimed.
			// With the list [100,50,25], rank 2 gets 50 and rank 5 out of 5 rewarded gets the last
			// value, 25. An empty list keeps the single parsed rewardValue.
			int userRank = (int)pScore ["rank"]-1;
            if (!tActive && userRank < GetNumberOfPeopleToReward() && PlayerPrefs.GetInt(rewardClaimedFor + tID + flag, 0) == 0)
            {
				if (userRank < rewardValueList.Count) {
					rewardValue = rewardValueList[userRank];
				} else if (rewardValueList.Count>0) {
					rewardValue = rewardValueList[rewardValueList.Count - 1];
				}
                userEntry.EnableClaimButton();
            }
        }
        WebServiceSuccess();
    }

    private void OnGetScoresFailed(string error)
    {
        loadingScreen.SetActive(false);
        errorScreen.SetActive(true);
    }

    /// <summary>
    /// Parses like OnGetScoresComplete but follows flagDummy and only lights badges. If the kills
    /// rank is within the rewarded places, it lights the kills badge when unclaimed, switches
    /// flagDummy and requests time played. That answer lights its own badge and ends the chain. If
    /// the kills rank does not qualify, time played is never requested.
    /// </summary>
    private void OnGetScoresDummyComplete(string response)
    {
        Debug.Log("RESPONCE (GUIManager) = " + response);
        Hashtable jsonDecodePrimary = (Hashtable)JSON.JsonDecode(response);
        if (!jsonDecodePrimary.ContainsKey("stats"))
        {
            CloseTournamentLeaderBoard();
            return;
        }
        ArrayList all = jsonDecodePrimary["stats"] as ArrayList;
        string tempFlag = "points";
        if (flagDummy == "ttlKills")
        {
            tempFlag = "total_kills";
        }
        else if (flagDummy == "ttlTimePlayed")
        {
            tempFlag = "total_time_played";
        }
        for (int i = 0; i < all.Count - 1; i++)
        {
            Hashtable item = all[i] as Hashtable;
            Hashtable temp = new Hashtable();
            temp.Add("name", item["user_name"]);
            temp.Add("rank", item["rank"]);
            if (tempFlag == "total_time_played")
            {
                int value = int.Parse(item[tempFlag].ToString());
                temp.Add("points", SecondsToTimeFormat(value));
            }
            else
            {
                temp.Add("points", GetRightPoints(item[tempFlag].ToString()));
            }
        }
        if (all.Count > 0)
        {
            Hashtable pScore = all[all.Count - 1] as Hashtable;
			string pointsValue = GetRightPoints(pScore[tempFlag].ToString());
            if (tempFlag == "total_time_played")
            {
                int value = int.Parse(pScore[tempFlag].ToString());
                pointsValue = SecondsToTimeFormat(value);
            }
            Debug.Log("RankRCVD: " + (int)pScore["rank"]);
            Debug.Log("RankMAX: " + GetNumberOfPeopleToReward());
            // A rank below count + 1 means a rank up to count: with 3 rewarded places, ranks 1 to
            // 3 pass.
            if (!tActive && (int)pScore["rank"] < GetNumberOfPeopleToReward() + 1)
            {
                if (flagDummy == "ttlKills")
                {
                    if (PlayerPrefs.GetInt(rewardClaimedFor + tID + flagDummy, 0) == 0)
                    {
                        EnableNotificationKills();
                    }
                    flagDummy = "ttlTimePlayed";
                    TournamentServices.Instance.GetScoresDummy(PlayerPrefs.GetString(userID), PlayerPrefs.GetString(tournamentID), GetNumberOfPeopleToShowInLeaderboard(), "ttlTimePlayed");
                }
                else if (flagDummy == "ttlTimePlayed")
                {
                    if (PlayerPrefs.GetInt(rewardClaimedFor + tID + flagDummy, 0) == 0)
                    {
                        EnableNotificationTime();
                    }
                }
            }
        }
    }

    private void OnGetScoresDummyFailed(string error)
    {
        loadingScreen.SetActive(false);
        errorScreen.SetActive(true);
    }

    /// <summary>
    /// Only the push that follows registration opens the leaderboard; later pushes are ignored
    /// here.
    /// </summary>
    private void OnPushScoresComplete(string responce)
    {
        if (firstTime)
        {
            firstTime = false;
            OpenTournamentLeaderBoard();
        }
    }

    private void OnPushScoresFailed(string error)
    {
        if (firstTime)
        {
            ConnectionError();
        }
    }

    /// <summary>
    /// Marks the reward claimed for this tournament and tab once the contact details are accepted,
    /// then closes the reward popup.
    /// </summary>
    private void OnUpdateUserComplete(string responce)
    {
		PlayerPrefs.SetInt(rewardClaimedFor+tID+flag,1);
		PlayerPrefs.Save ();
		CloseRewardPopup ();
    }

    private void OnUpdateUserFailed(string error)
    {
        RewardConnectionError();
    }

    /// <summary>
    /// Back key: closes the popup when the leaderboard is not open. On the leaderboard it closes
    /// the info popup first, then the reward popup, and otherwise the leaderboard itself.
    /// </summary>
    public void AndroidBack(){
        if (tournamentPopup.activeSelf && !tournamentLeaderBoard.activeSelf)
        {
            CloseTournamentPopup();
        }
        else if (tournamentLeaderBoard.activeSelf)
        {
            if (infoPopup.activeSelf)
            {
                CloseInfoPopup();
            }
            else if (rewardPopup.activeSelf)
            {
                CloseRewardPopup();
            }
            else
            {
                CloseTournamentLeaderBoard();
            }
        }
	}
    /// <summary>
    /// Downloads the image at url and copies it into a DXT1 texture of the same size. It builds a
    /// sprite with a centre pivot at 100 pixels per unit, assigns it to every image in allImages,
    /// then disposes of the request.
    /// </summary>
    IEnumerator StartDownload(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        Texture2D texture = new Texture2D(www.texture.width, www.texture.height, TextureFormat.DXT1, false);
        www.LoadImageIntoTexture(texture);
        Rect rec = new Rect(0, 0, texture.width, texture.height);
        Sprite spriteToUse = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100f);
        foreach (Image img in allImages)
        {
            img.sprite = spriteToUse;
        }
        www.Dispose();
        www = null;
        yield return null;
    }
}

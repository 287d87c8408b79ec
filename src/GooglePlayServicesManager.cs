/*
 * Sets up the Google Play Games platform at start and records a player identity from a name typed
 * into one of two input fields. The menu handlers reject an empty field, keep the name in
 * userNameToUse, and go through Login or LoginTournament. Those set a one-shot flag and call
 * ProcessAuthentication with true, which writes the name to PlayerPrefs, opens the leaderboard or
 * joins the tournament as the flags ask, then clears both flags.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;


public class GooglePlayServicesManager : MonoBehaviour {


	public InputField userName;
	public InputField userNameLeaderboard;
	string userNameToUse;
	private static GooglePlayServicesManager instance = null;
	private PlayGamesClientConfiguration config;
	bool openLeaderBoard = false;
	bool openTournament = false;

	public static GooglePlayServicesManager Instance {
		get {
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start() {
		config = new PlayGamesClientConfiguration.Builder()
			.Build();
		PlayGamesPlatform.InitializeInstance(config);

		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void LoginLeaderboardPressedFromMenu(){
		if (userNameLeaderboard.text == string.Empty) {
			return;
		}
		userNameToUse = userNameLeaderboard.text;
		GUIManager.Instance.leaderBoardLOGINPANEL.SetActive (false);
		Login (true);
	}

	public void LoginTournamentPressedFromMenu(){
		if (userName.text == string.Empty) {
			return;
		}
		userNameToUse = userName.text;
		LoginTournament ();
	}

	public void Login(bool openLBoard = false)
	{
		openLeaderBoard = openLBoard;
		ProcessAuthentication (true);
	}

	public void LoginTournament() {
		openTournament = true;
		TournamentManager.Instance.EnableLoading ();
		ProcessAuthentication (true);

	}


	void ProcessAuthentication(bool success) {
		if (success) {
			Debug.Log("AUTHENTICATED!");
			if(success){
				string userName = userNameToUse;
				// The tournament ID is the typed name followed by the device identifier.
				string userId = userNameToUse + SystemInfo.deviceUniqueIdentifier;
				string userEmail = string.Empty;
				PlayerPrefs.SetString("userNameGooglePlay",userName);
				// Marks the stored name as typed, so the leaderboard query sends it behind the
				// device identifier and a '*'.
				PlayerPrefs.SetInt("InputNameUser",1);
				PlayerPrefs.SetString("emailGooglePlay",userEmail);
				PlayerPrefs.Save();
				if(openLeaderBoard)
				GUIManager.Instance.LeaderBoardButton();
				// Tournament ID, name and email are written only when no ID of at least 2
				// characters is stored, so later logins keep the first identity.
				if(PlayerPrefs.GetString(TournamentManager.userID,string.Empty).Length < 2){
					PlayerPrefs.SetString(TournamentManager.userID, userId); 
					PlayerPrefs.SetString(TournamentManager.userName, userName);
					PlayerPrefs.SetString(TournamentManager.userEmail, userEmail);
					PlayerPrefs.Save();
					if(openTournament){
						TournamentManager.Instance.Participate();
					}
				}else{
					if(PlayerPrefs.GetString("userEmail_tournament",string.Empty).Length < 2){
						PlayerPrefs.SetString("userEmail_tournament", userEmail);
					}
					if(openTournament){
						TournamentManager.Instance.Participate();
					}
				}

			}

		}else{
			if(openTournament){
				TournamentManager.Instance.ConnectionError();
			}
			Debug.Log("Failed to authenticate");
		}
		openLeaderBoard = false;
		openTournament = false;
	}

}

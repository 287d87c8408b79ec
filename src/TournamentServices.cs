/*
 * Sends player, score and tournament requests to a remote web service and reports each result
 * through static events. Every public method only starts a coroutine on this persistent singleton,
 * which builds a query URL, gets an authenticated request from MakeRequest, waits for it, raises
 * the matching Complete event with the body or Failed event with the error text, then disposes the
 * request. Several requests may run at once, and events carry no request identity.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class TournamentServices : MonoBehaviour {

	private const string URL_UPDATE_USER = "http://tournaments.example:8080/gamews/ws/updateUserInfo";
	private const string URL_INITIAL_LEADERBOARD = "http://tournaments.example:8080/gamews/ws/getResults?uuid=00000000000000000000000000000000&tournamentId=13&userId=g00000000000000000000&fetchSize=10";
	private const string URL_LEADERBOARD = "http://tournaments.example:8080/gamews/ws/getResults";
	private const string URL_PUSH_SCORES = "http://tournaments.example:8080/gamews/ws/pushStats";
	private const string URL_REGISTER_USER = "http://tournaments.example:8080/gamews/ws/regUser";
	private const string URL_ENDLESS_GAME = "http://tournaments.example:8080/gamews/ws/getEndlessModeTournaments";

	/// <summary>
	/// UNIQUE_UUID is the only fragment carrying '?', so it must come first after a base URL; every
	/// other fragment starts with '&amp;'.
	/// </summary>
	private const string UNIQUE_UUID = "?uuid=";
	private const string TOURNAMENT_ID = "&tournamentId=";
	private const string MOBILE_NUMBER = "&mno=";
	private const string MAIL_ADDRESS = "&emailId=";
	private const string EMAIL_ADDRESS = "&emailId=";
	private const string USER_ID = "&userId=";
	private const string USER_NAME = "&username=";
	private const string FETCH_SIZE = "&fetchSize=";
	private const string SORT_BY = "&sortBy=";
	private const string TOTAL_KILLS = "&ttlKills=";
	private const string TOTAL_HEAD_SHOTS = "&ttlHeadShots=";
	private const string TOTAL_SHOTS_FIRED = "&ttlShotsFired=";
	private const string TOTAL_HIT_ENEMY = "&ttlHitEnemy=";
	private const string LONG_SHOT = "&longestShortDist=";
	private const string TOTAL_TIME_PLAYED = "&ttlTimePlayed=";
	private const string LEVEL_NO = "&levelNo=";

	/// <summary>
	/// Each request type has its own Complete/Failed pair. The events are static, so handlers stay
	/// attached across instances and scene loads until removed with -=, and keep their target
	/// objects reachable.
	/// </summary>
	public delegate void OnUpdateUserComplete( string responce);
	public delegate void OnUpdateUserFailed( string error);
	public static event OnUpdateUserComplete updateUserComplete;
	public static event OnUpdateUserFailed updateUserFailed;

	public delegate void OnGetScoresComplete( string responce);
	public delegate void OnGetScoresFailed( string error);
	public static event OnGetScoresComplete getScoresComplete;
	public static event OnGetScoresFailed getScoresFailed;

	public delegate void OnGetScoresDummyComplete( string responce);
	public delegate void OnGetScoresDummyFailed( string error);
	public static event OnGetScoresDummyComplete getScoresDummyComplete;
	public static event OnGetScoresDummyFailed getScoresDummyFailed;

	public delegate void OnPushScoresComplete(string responce);
	public delegate void OnPushScoresFailed(string error);
	public static event OnPushScoresComplete pushScoresComplete;
	public static event OnPushScoresFailed pushScoresFailed;

	public delegate void OnRegisterUserComplete(string responce);
	public delegate void OnRegisterUserFailed(string error);
	public static event OnRegisterUserComplete registerUserComplete;
	public static event OnRegisterUserFailed registerUserFailed;

	public delegate void OnGetTournamentsComplete(string responce);
	public delegate void OnGetTournamentsFailed(string error);
	public static event OnGetTournamentsComplete getTournamentsComplete;
	public static event OnGetTournamentsFailed getTournamentsFailed;

	#region SingletinISING
	private static TournamentServices instance = null;
	/// <summary>
	/// Creates the singleton on first access; Unity's overloaded == treats a destroyed component as
	/// null, so a destroyed instance is replaced on the next access.
	/// </summary>
	public static TournamentServices Instance
	{
		get {
			if (instance == null) {
				StartTournamentServices();
				return instance;
			}
			else
				return instance;
		}
	}

	/// <summary>
	/// Each call creates another GameObject and overwrites instance, which is why Instance calls it
	/// only when instance is null. DontDestroyOnLoad keeps the object and its running coroutines
	/// alive across scene changes.
	/// </summary>
	public static void StartTournamentServices()
	{
		GameObject _go = new GameObject ();
		DontDestroyOnLoad (_go);
		instance = _go.AddComponent<TournamentServices> ();
	}
	#endregion
		
	/// <summary>
	/// Returns immediately; the outcome arrives later through updateUserComplete or
	/// updateUserFailed. The other public request methods work the same way with their own events.
	/// </summary>
	public void UpdateUser(string _userID, string _tournamentID, string _mobileNo, string _userEmail)
	{
		StartCoroutine (UpdateUserForTournament (_userID , _tournamentID , _mobileNo, _userEmail));
	}

	private IEnumerator UpdateUserForTournament(string _userID, string _tournamentID, string _mobileNo, string _userEmail)
	{
		// Mobile number, email and user ID are percent-escaped, but the device ID and
		// _tournamentID go in as given, so they must already be URL-safe. Example: _tournamentID
		// "13" and _mobileNo "+1 555" give ?uuid=<device
		// id>&tournamentId=13&mno=%2B1%20555&emailId=... after URL_UPDATE_USER.
		string url = URL_UPDATE_USER +
					 UNIQUE_UUID + 		SystemInfo.deviceUniqueIdentifier +
					 TOURNAMENT_ID + 	_tournamentID +		
					 MOBILE_NUMBER + 	System.Uri.EscapeDataString (_mobileNo) +	
					 MAIL_ADDRESS + 	System.Uri.EscapeDataString (_userEmail) +
					 USER_ID + 			System.Uri.EscapeDataString (_userID);
		Debug.Log ("UpdateUserForTournament URL" + url);
		UnityWebRequest www = MakeRequest (url, false);
		// Suspends the coroutine until the request completes or fails, so the checks below run on
		// a later frame.
		yield return www.Send ();

		// A non-empty error string routes to the Failed event with that text; anything else counts
		// as success and the response body goes to Complete.
		if (!string.IsNullOrEmpty (www.error)) {
			// Raising an event with no subscribers would throw NullReferenceException, so each
			// invocation is guarded by a null check.
			if (updateUserFailed != null) {
				updateUserFailed.Invoke (www.error);
			}
		}
		else {
			if (updateUserComplete != null) {
				updateUserComplete.Invoke (www.downloadHandler.text);
			}
			Debug.Log ("UpdateUserForTournament RESPONCE = " + www.downloadHandler.text);
		}
		// Dispose runs only after the handlers return, so they can still read the body; the string
		// they received stays valid afterwards.
		www.Dispose ();
		yield return null;
	}

	public void GetScores(string _userID, string _tournamentID, int _fetchSize, string _sortBy)
	{
		StartCoroutine (GetScoresForTournament (_userID , _tournamentID, _fetchSize , _sortBy));
	}

	//?uuid=%20[uuid%20of%20device%20or%20SIM card%20id]&tournamentId=%20[tournamentId]&userId=%20[userId]&fetchSize=%20[fetchSize]&sortBy=%20[sortBy]
	private IEnumerator GetScoresForTournament(string _userID, string _tournamentID, int _fetchSize, string _sortBy)
	{
		// Starts from the preset leaderboard URL; only a _sortBy other than string.Empty replaces
		// it with one built from the arguments.
		string url = URL_INITIAL_LEADERBOARD;

		// string.Equals is false for null against string.Empty, so a null _sortBy also takes the
		// built-URL branch and the URL ends in an empty sortBy= value.
		if(string.Equals(_sortBy,string.Empty))
		{
			Debug.Log ("DEFAULT Leaderboard");
		}
		else
		{
			// Example: tournament "13", user "a b", fetch size 10 and sort "kills" give
			// URL_LEADERBOARD plus ?uuid=<device
			// id>&tournamentId=13&userId=a%20b&fetchSize=10&sortBy=kills. Only the user ID is
			// escaped; the int becomes its decimal text.
			url = URL_LEADERBOARD 	+
				 UNIQUE_UUID 		+ GetUniqueDeviceID ()	+
				 TOURNAMENT_ID 		+ _tournamentID			+		
				 USER_ID 			+ System.Uri.EscapeDataString (_userID)	+	
				 FETCH_SIZE 		+ _fetchSize			+
				 SORT_BY 			+ _sortBy;

			Debug.Log (_sortBy + " Leaderboard");
		}


		Debug.Log ("GETSCORES URL" + url);
		UnityWebRequest www = MakeRequest (url, true);
		yield return www.Send ();

		if (!string.IsNullOrEmpty (www.error)) {
			if (getScoresFailed != null) {
				getScoresFailed.Invoke (www.error);
			}
		}
		else {
			if (getScoresComplete != null) {
				getScoresComplete.Invoke (www.downloadHandler.text);
			}
			Debug.Log ("GetScoresForTournament RESPONCE = " + www.downloadHandler.text);
		}
		www.Dispose ();
		yield return null;
	}

	public void GetScoresDummy(string _userID, string _tournamentID, int _fetchSize, string _sortBy)
	{
		StartCoroutine (GetScoresDummyForTournament (_userID , _tournamentID, _fetchSize , _sortBy));
	}
	//?uuid=%20[uuid%20of%20device%20or%20SIM card%20id]&tournamentId=%20[tournamentId]&userId=%20[userId]&fetchSize=%20[fetchSize]&sortBy=%20[sortBy]
	private IEnumerator GetScoresDummyForTournament(string _userID, string _tournamentID, int _fetchSize, string _sortBy)
	{
		// Builds exactly the same URL as GetScoresForTournament; results go to the getScoresDummy
		// events instead, so their subscribers are kept apart from getScores subscribers.
		string url = URL_INITIAL_LEADERBOARD;

		if(string.Equals(_sortBy,string.Empty))
		{
			Debug.Log ("DEFAULT Leaderboard");
		}
		else
		{
			url = URL_LEADERBOARD 	+
				UNIQUE_UUID 		+ GetUniqueDeviceID ()	+
				TOURNAMENT_ID 		+ _tournamentID			+		
				USER_ID 			+ System.Uri.EscapeDataString (_userID)	+	
				FETCH_SIZE 			+ _fetchSize			+
				SORT_BY 			+ _sortBy;

			Debug.Log (_sortBy + " Leaderboard");
		}


		Debug.Log ("GETSCORESDummy URL" + url);
		UnityWebRequest www = MakeRequest (url, true);
		yield return www.Send ();

		if (!string.IsNullOrEmpty (www.error)) {
			if (getScoresDummyFailed != null) {
				getScoresDummyFailed.Invoke (www.error);
			}
		}
		else {
			if (getScoresDummyComplete != null) {
				getScoresDummyComplete.Invoke (www.downloadHandler.text);
			}
			Debug.Log ("GetScoresDummyForTournament RESPONCE = " + www.downloadHandler.text);
		}
		www.Dispose ();
		yield return null;
	}

	//uuid=%20[uuid%20of%20device%20or%20SIM%20card%20id]&userId=%20[userId]&username=%20[username]&emailId=%20[emailId]&tournamentId=%20[tournamentId]&ttlKills=%20[ttlKills]&ttlHeadShots=%20[ttlHeadShots]&ttlShotsFired=%20[ttlShotsFired]&ttlHitEnemy=%20[ttlHitEnemy]&longestShortDist=%20[longestShortDist]&ttlTimePlayed=%20[ttlTimePlayed]&levelNo=%20[levelNo]
	//EMAIL		TOURNAMENT_ID		USER_ID		USER NAME
	public void PushScores( string _email , string _userID, string _userName, string _tournamentID, string _tKills, string _tHeadShots, string _tFired, string _tHit, string _longestShot, string _timePlayed, string _levelNO)
	{
		StartCoroutine (PushScoresForTournament (_email , _userID , _userName , _tournamentID, _tKills, _tHeadShots , _tFired , _tHit, _longestShot, _timePlayed, _levelNO));
	}

	private IEnumerator PushScoresForTournament( string _email , string _userID, string _userName, string _tournamentID, string _tKills, string _tHeadShots, string _tFired, string _tHit, string _longestShot, string _timePlayed, string _levelNO)
	{
		// Only email, user ID and user name are escaped; _tournamentID and all seven statistic
		// strings are appended as given, so they must already be URL-safe, such as plain numbers.
		// Example: _tKills "12" and _levelNO "3" add &ttlKills=12 and &levelNo=3.
		string url =	URL_PUSH_SCORES 							+
						UNIQUE_UUID 		+ GetUniqueDeviceID() 	+
						EMAIL_ADDRESS 		+ System.Uri.EscapeDataString (_email)	+
						TOURNAMENT_ID 		+ _tournamentID			+	
						TOTAL_KILLS 		+ _tKills				+
						TOTAL_HEAD_SHOTS 	+ _tHeadShots			+
						TOTAL_SHOTS_FIRED 	+ _tFired				+
						TOTAL_HIT_ENEMY 	+ _tHit					+
						LONG_SHOT 			+ _longestShot			+
						TOTAL_TIME_PLAYED 	+ _timePlayed			+
						LEVEL_NO 			+ _levelNO				+
						USER_ID 			+ System.Uri.EscapeDataString (_userID)	+
						USER_NAME 			+ System.Uri.EscapeDataString (_userName) ;
		Debug.Log ("PUSH URL: " + url);
		UnityWebRequest www = MakeRequest (url, false);
		yield return www.Send ();

		if (!string.IsNullOrEmpty (www.error)) {
			if (pushScoresFailed != null) {
				pushScoresFailed.Invoke (www.error);
			}
		}
		else {
			if (pushScoresComplete != null) {
				pushScoresComplete.Invoke (www.downloadHandler.text);
			}
			Debug.Log ("PushScoresForTournament RESPONCE = " + www.downloadHandler.text);
		}
		www.Dispose ();
		yield return null;
	}

	//uuid=%20[uuid%20of%20device%20or%20SIM%20card%20id]&userId=%20[userId]&username=%20[username]&emailId=%20[emailId]&tournamentId=%20[tournamentId]
	public void ResgisterUser( string _email , string _userID, string _userName, string _tournamentID)
	{
		StartCoroutine (ResgisterUserForTournament (_email , _userID , _userName , _tournamentID ));
	}

	private IEnumerator ResgisterUserForTournament(string _email , string _userID, string _userName, string _tournamentID)
	{
		// Same shape as the push request without statistics: device ID first, then escaped email,
		// raw tournament ID, escaped user ID and user name.
		string url =	URL_REGISTER_USER 	+
						UNIQUE_UUID 		+ GetUniqueDeviceID() +
						EMAIL_ADDRESS 		+ System.Uri.EscapeDataString (_email)+		
						TOURNAMENT_ID 		+ _tournamentID+	
						USER_ID 			+ System.Uri.EscapeDataString (_userID)+
						USER_NAME			+ System.Uri.EscapeDataString (_userName);
		UnityWebRequest www = MakeRequest (url, false);
		yield return www.Send ();

		if (!string.IsNullOrEmpty (www.error)) {
			if (registerUserFailed != null) {
				registerUserFailed.Invoke (www.error);
			}
		}
		else {
			if (registerUserComplete != null) {
				registerUserComplete.Invoke (www.downloadHandler.text);
			}
			Debug.Log ("ResgisterUserForTournament RESPONCE = " + www.downloadHandler.text);
		}
		www.Dispose ();
		yield return null;
	}

	public void GetTournaments()
	{
		StartCoroutine (GetAllTournaments ());
	}

	private IEnumerator GetAllTournaments ()
	{
		// This request takes no arguments, so the constant URL is sent unchanged.
		string url = URL_ENDLESS_GAME;
		UnityWebRequest www = MakeRequest (url, true);
		yield return www.Send ();

		if (!string.IsNullOrEmpty (www.error)) {
			if (getTournamentsFailed != null) {
				getTournamentsFailed.Invoke (www.error);
			}
		}
		else {
			if (getTournamentsComplete != null) {
				getTournamentsComplete.Invoke (www.downloadHandler.text);
			}
			Debug.Log ("GetAllTournaments RESPONCE = " + www.downloadHandler.text);
		}
		www.Dispose ();
		yield return null;
	}

	/// <summary>
	/// Builds a GET request for _url with UsernameToken authentication headers. Each call makes a
	/// fresh Created timestamp and nonce, so every request carries its own digest.
	/// </summary>
	UnityWebRequest MakeRequest(string _url, bool _isGet )
	{
		string password = "PASSWORD_PLACEHOLDER";
		string created = WSSE.MakeCreated();
		string nonceForPasswordDigest = WSSE.MakeNonceForPasswordDigest();

		// The digest covers the nonce, Created time and password in that order; the same nonce and
		// created strings go into the X-WSSE header below, so both must come from these variables
		// or the digest will not match them.
		string passwordDigest = WSSE.BuildPassDigest(nonceForPasswordDigest, created, password);

		UnityWebRequest www = UnityWebRequest.Get(_url);
		www.SetRequestHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8");
		www.SetRequestHeader("Accept-Language", "zh-cn,zh;q=0.8,en-us;q=0.5,en;q=0.3");
		www.SetRequestHeader("Accept-Encoding", "gzip, deflate");

		// Values are wrapped in double quotes; Base64 text and the timestamp format contain no
		// quote characters, so no escaping is needed.
		www.SetRequestHeader("X-WSSE", "UsernameToken Username=\"USERNAME_PLACEHOLDER\",PasswordDigest=\"" + passwordDigest + "\",Nonce=\"" + nonceForPasswordDigest + "\",Created=\"" + created + "\"");

		www.SetRequestHeader("Authorization", "WSSE realm=\"Yalghaar\",profile=\"UsernameToken\"");
		www.SetRequestHeader("X-RequestHeader", "request clientID=\"CLIENT_ID_PLACEHOLDER\"");

		www.SetRequestHeader("x-hw-portal-type", "1");
		// The device ID is sent both here, in quotes, and as the uuid query parameter.
		www.SetRequestHeader("x-hw-user-id", "\"" + GetUniqueDeviceID() + "\"");
		www.SetRequestHeader("x-hw-user-type", "0");
		www.SetRequestHeader("contenttype", "text/html;charset=UTF-8");
		return www;
	}
		
	/// <summary>
	/// Single accessor for the device ID in query strings and headers; UpdateUserForTournament
	/// reads SystemInfo.deviceUniqueIdentifier directly, which yields the same value.
	/// </summary>
	string GetUniqueDeviceID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
}

/*
 * Counts won missions in PlayerPrefs and, on every third win until Rated is set, shows a rate
 * prompt whose buttons open a store page or a prefilled feedback email. CheckAndShowPopup must run
 * once per win, since each call adds one to the saved count. RatePopupCriteria makes the same test
 * without saving. Each Show method activates exactly one of the three popups. The Image on this
 * object is switched on only by ShowEnjoyGamePopup and off whenever a popup closes.
 */
using UnityEngine;


public class RatePopUpScript : MonoBehaviour {

	public GameObject enjoyGamePopup;
	public GameObject ratePopup;
	public GameObject feedbackPopup;


	/// <summary>
	/// Tests the count the next win would reach: a stored 2 becomes 3, and 3 % 3 == 0, so this
	/// returns true unless Rated is set.
	/// </summary>
	public bool RatePopupCriteria(){
		var missionsSucceeded = PlayerPrefs.GetInt("missionsSucceeded", 0);
		missionsSucceeded = missionsSucceeded+1;
		
		if (PlayerPrefs.GetInt("Rated") == 0 && missionsSucceeded%3==0) {
			return true;
		} 
		return false;
	}
	public bool CheckAndShowPopup(){
		var missionsSucceeded = PlayerPrefs.GetInt("missionsSucceeded", 0);
		missionsSucceeded = missionsSucceeded+1;
	
		if (PlayerPrefs.GetInt("Rated") == 0 && missionsSucceeded%3==0) {
			this.ShowRatePopup ();
			PlayerPrefs.SetInt("missionsSucceeded", missionsSucceeded);
			PlayerPrefs.Save ();
			return true;
		} 
		
		// The count is saved on both paths, so a win that shows no prompt still moves toward the
		// next multiple of three.
		PlayerPrefs.SetInt("missionsSucceeded", missionsSucceeded);
		PlayerPrefs.Save();
		return false;
	}

	public void ShowEnjoyGamePopup(){
		GetComponent<UnityEngine.UI.Image> ().enabled = true;
		enjoyGamePopup.SetActive (true);
		ratePopup.SetActive (false);
		feedbackPopup.SetActive (false);
	}
	public void ShowRatePopup(){
		
		enjoyGamePopup.SetActive (false);
		ratePopup.SetActive (true);
		feedbackPopup.SetActive (false);
	}
	public void ShowFeedbackPopup(){

		enjoyGamePopup.SetActive (false);
		ratePopup.SetActive (false);
		feedbackPopup.SetActive (true);
	}

	public void RateYesPressed(){
		if (Application.platform == RuntimePlatform.Android)
			Application.OpenURL (GameState.GetInstance.googlePlayURL);
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			Application.OpenURL (GameState.GetInstance.appleAppStoreURL);
		else 
			Application.OpenURL (GameState.GetInstance.otherURL);

		ratePopup.SetActive (false);
		GetComponent<UnityEngine.UI.Image> ().enabled = false;
		PlayerPrefs.SetInt ("Rated", 1);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Rated stays unset, so the prompt returns three wins later.
	/// </summary>
	public void RateNoPressed(){
		ratePopup.SetActive (false);
		GetComponent<UnityEngine.UI.Image> ().enabled = false;
	}


	public void FeedBackYesPressed(){
		string email = GameState.GetInstance.supportEmail;
		string subject = MyEscapeURL("FEEDBACK/SUGGESTION");
		string body = MyEscapeURL("\n\n\n\n________" + "\n\n" +
				"Please Do Not Modify This\n\n" +
				"Model: " + SystemInfo.deviceModel + "\n\n" +
				"OS: "    + SystemInfo.operatingSystem + "\n\n" +
				"________");

		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);


		feedbackPopup.SetActive (false);
		GetComponent<UnityEngine.UI.Image> ().enabled = false;
		PlayerPrefs.SetInt ("Rated", 1);
		PlayerPrefs.Save();

	}
	public void FeedBackNoPressed(){
		feedbackPopup.SetActive (false);
		GetComponent<UnityEngine.UI.Image> ().enabled = false;
		PlayerPrefs.SetInt ("Rated", 1);
		PlayerPrefs.Save();

	}


	/// <summary>
	/// EscapeURL turns spaces into '+', which mail clients keep literally in a mailto link. A real
	/// '+' is already encoded as %2B, so this replace touches only spaces.
	/// </summary>
	private string MyEscapeURL (string url)
    {
		return WWW.EscapeURL(url).Replace("+","%20");
	}

}

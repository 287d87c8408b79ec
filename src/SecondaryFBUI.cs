/*
 * Holds the header, loading text, login button, profile image and welcome text references for a
 * secondary panel, and exposes the instance through a static Instance.
 */
using UnityEngine;

using UnityEngine.UI;

public class SecondaryFBUI : MonoBehaviour {

		private static SecondaryFBUI instance;

		// Canvas Groups
		public GameObject HeaderNotLoggedIn;
		public GameObject HeaderLoggedIn;

		public GameObject LoadingText;

		// Buttons
		public Button LoginButton;

		// Images
		public RawImage ProfilePic;

		// Texts
		public Text WelcomeText;
		
		public static SecondaryFBUI Instance {
				get {
						return instance;
				}
		}

		void Awake ()
		{
				// Instance is null until Awake runs, and each newly awakened copy replaces the
				// previous one.
				instance = this;
		}

		// Use this for initialization
		void Start ()
		{
		}

		// Update is called once per frame
		void Update ()
		{
		}

		public void RedrawUI ()
		{
		}

		public void OnLoginClicked ()
		{
		}

		public void OnChallengeClicked (int index)
		{
		}

		public void OnBragClicked (int index)
		{
		}

		public void Close ()
		{
				// Hides the grandparent of LoadingText, so moving LoadingText in the hierarchy
				// changes which object is hidden.
				this.LoadingText.transform.parent.parent.gameObject.SetActive (false);
		}

}

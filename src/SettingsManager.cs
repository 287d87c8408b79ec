/*
 * Applies and toggles saved player settings for sound effects, music, graphics quality, auto-fire
 * and language, keeping each pair of on/off indicator objects in step with PlayerPrefs. Start
 * turns missing values into defaults and shows the matching indicators. Each toggle flips its key,
 * swaps the indicators and notifies LevelSoundManager or QualitySettings when they are present.
 * Sound and music store 1 for on and 2 for off, while auto-fire and quality use 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class SettingsManager : MonoBehaviour
{

		public GameObject settingspanel;
		public GameObject selectlanguageButton;
		public GameObject languagespanel;
		/// <summary>
		/// Copied from GUIManager in Start, so it stays null when no GUIManager exists.
		/// </summary>
		AudioClip btnClick;
		public GameObject bgmusic;

		public GameObject miniMapOnTexture;
		public GameObject miniMapOffTexture;
		public GameObject soundOnTexture;
		public GameObject soundOffTexture;
		public GameObject musicOnTexture;
		public GameObject musicOffTexture;
		public GameObject autoFireOnTexture;
		public GameObject autoFireOffTexture;
		public GameObject graphicsLowTexture;
		public GameObject graphicsHighTexture;
		private static SettingsManager instance = null;

		public static SettingsManager Instance {   
				get {
						return instance;
				}
		}

		void Awake ()
		{
				instance = this;
		}
		// Use this for initialization
		void Start ()
		{
				if (GUIManager.Instance) {
						btnClick = GUIManager.Instance.btnClick;	
				}
		
				// Forced to 1 on every start, whatever was saved before.
				PlayerPrefs.SetInt ("minimap", 1);

				// A missing key reads as 0, so a first run defaults to on; off is stored as 2 so
				// this check leaves it alone.
				if (PlayerPrefs.GetInt ("soundfx") == 0)
						PlayerPrefs.SetInt ("soundfx", 1); 
				if (PlayerPrefs.GetInt ("soundfx") == 1) {
						soundOnTexture.SetActive (true);
						soundOffTexture.SetActive (false);
				} else {
						soundOnTexture.SetActive (false);
						soundOffTexture.SetActive (true);
				}
		
				if (PlayerPrefs.GetInt ("music") == 0)
						PlayerPrefs.SetInt ("music", 1); 
				if (PlayerPrefs.GetInt ("music") == 1) {
						musicOffTexture.SetActive (false);
						musicOnTexture.SetActive (true);
						if (this.bgmusic != null) {
								this.bgmusic.SetActive (true);
						}
				} else {
						musicOffTexture.SetActive (true);
						musicOnTexture.SetActive (false);
						if (this.bgmusic != null) {
								this.bgmusic.SetActive (false);
						}
				}

				// Quality 1 means low and selects quality level 0. Any other value, including a
				// missing key, means high and selects level 1 of the project's quality list.
				if (PlayerPrefs.GetInt ("Quality") == 1) {
						graphicsLowTexture.SetActive (true);
						graphicsHighTexture.SetActive (false);
						QualitySettings.SetQualityLevel (0);
				} else {
						graphicsLowTexture.SetActive (false);
						graphicsHighTexture.SetActive (true);
						QualitySettings.SetQualityLevel (1);
				}

				// A missing key reads as 0, so auto-fire starts off.
				if (PlayerPrefs.GetInt ("autofire") == 0) {
						autoFireOffTexture.SetActive (true);
						autoFireOnTexture.SetActive (false);
				} else {
						autoFireOffTexture.SetActive (false);
						autoFireOnTexture.SetActive (true);
				}
		}

		public void MiniMapOnOff ()
		{
		}

		public void SoundOnOff ()
		{
				// Flips 1 to 2 and any other value to 1.
				if (PlayerPrefs.GetInt ("soundfx") == 1) {
						PlayerPrefs.SetInt ("soundfx", 2);
						soundOnTexture.SetActive (false);
						soundOffTexture.SetActive (true);
						if (LevelSoundManager.Instance) {
								LevelSoundManager.Instance.SoundFxOff ();	
						}
				} else {
						PlayerPrefs.SetInt ("soundfx", 1);
						soundOnTexture.SetActive (true);
						soundOffTexture.SetActive (false);
						if (LevelSoundManager.Instance) {
								LevelSoundManager.Instance.SoundFxOn ();	
						}
				}
				// Checked after the flip, so the click sounds only when sound effects have just
				// been turned on, and only if this object has an AudioSource.
				if ((PlayerPrefs.GetInt ("soundfx") == 1) && GetComponent<AudioSource> ()) {
						GetComponent<AudioSource> ().PlayOneShot (btnClick);
				}

		}

		public void MusicOnOff ()
		{
				// Unlike SoundOnOff, the click plays before the change and depends only on sound
				// effects being on.
				if ((PlayerPrefs.GetInt ("soundfx") == 1) && GetComponent<AudioSource> ()) {
						GetComponent<AudioSource> ().PlayOneShot (btnClick);
				}
				if (PlayerPrefs.GetInt ("music") == 1) {
						PlayerPrefs.SetInt ("music", 2);
						musicOffTexture.SetActive (true);
						musicOnTexture.SetActive (false);
						if (this.bgmusic != null) {
								this.bgmusic.SetActive (false);
						}
						if (LevelSoundManager.Instance) {
								LevelSoundManager.Instance.MusicOff ();	
						}
				} else {
						PlayerPrefs.SetInt ("music", 1);
						musicOnTexture.SetActive (true);
						musicOffTexture.SetActive (false);
						if (this.bgmusic != null) {
								this.bgmusic.SetActive (true);
						}
						if (LevelSoundManager.Instance) {
								LevelSoundManager.Instance.MusicOn ();	
						}
				}

		}

		public void AutoFireOnOff ()
		{
				if ((PlayerPrefs.GetInt ("soundfx") == 1) && GetComponent<AudioSource> ()) {
						GetComponent<AudioSource> ().PlayOneShot (btnClick);
				}

				if (PlayerPrefs.GetInt ("autofire", 0) == 0) {
						PlayerPrefs.SetInt ("autofire", 1);
						autoFireOnTexture.SetActive (true);
						autoFireOffTexture.SetActive (false);
				} else {
						PlayerPrefs.SetInt ("autofire", 0);
						autoFireOffTexture.SetActive (true);
						autoFireOnTexture.SetActive (false);
				}

		}

		public void GraphicsHighLow ()
		{
				if ((PlayerPrefs.GetInt ("soundfx") == 1) && GetComponent<AudioSource> ()) {
						GetComponent<AudioSource> ().PlayOneShot (btnClick);
				}

				// A missing key reads as 0 and shows as high, so the first tap switches to low.
				if (PlayerPrefs.GetInt ("Quality") == 0) {
						PlayerPrefs.SetInt ("Quality", 1);
						graphicsLowTexture.SetActive (true);
						graphicsHighTexture.SetActive (false);
						QualitySettings.SetQualityLevel (0);
				} else {
						PlayerPrefs.SetInt ("Quality", 0);
						graphicsLowTexture.SetActive (false);
						graphicsHighTexture.SetActive (true);
						QualitySettings.SetQualityLevel (1);
				}
		}

		public void LanguagesButtonTap ()
		{		
				settingspanel.SetActive (false);
				languagespanel.SetActive (true);	
		}

		public void selectLanguage (Text language)
		{   
				// The button label's text becomes the current I2 language, so it must match a
				// language name known to LocalizationManager.
				LocalizationManager.CurrentLanguage = language.text;		
				// Only the first choice hides GUIManager's first-run language picker and its
				// blocker; setting the flag afterwards makes later choices skip this.
				if (PlayerPrefs.GetInt ("firstTimeLanguage", 0) == 0) {
						GUIManager.Instance.languageSelectionParent.SetActive (false);
						GUIManager.Instance.languageSelectionBlocker.SetActive (false);
				}
				PlayerPrefs.SetInt ("firstTimeLanguage", 1);
		}

}

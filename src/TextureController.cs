/*
 * Drives the two main menu GUITexture buttons: it swaps hover textures and, on click, switches
 * between the campaign level panel and the settings panel. PlayButton and OnMouseDown run the same
 * logic, and the GameObject's name decides whether the button acts as Play or Settings. The static
 * texturestate records which view is active (1 for play, 2 for settings), and playActive and
 * settingactive poll it every frame to highlight their buttons.
 * Compaign1Controller.compaingSelected tells the Settings branch which campaign panel to slide
 * out.
 */
using UnityEngine;

public class TextureController : MonoBehaviour
{
	public Texture2D normalTex, hoverTex;
	/// <summary>
	/// Static, so every instance shares one value. Clicks set it to 1 or 2, and each Start resets
	/// it to 1.
	/// </summary>
	public static int texturestate=1;

	public GameObject Levelloadobject;
	public GameObject Settingobject;
	public GameObject compaign1Levels, compaign2Levels, compaign3Levels;
    public AudioClip btnClick;

	// Use this for initialization
	void Start ()
	{

		texturestate = 1;

	}

	void OnMouseEnter ()
	{

		this.GetComponent<GUITexture> ().texture = hoverTex;

	}

	void OnMouseExit ()
	{

		this.GetComponent<GUITexture> ().texture = normalTex;

	}

	/// <summary>
	/// Receives the SendMessage from RemoveSetting and slides the settings panel out without
	/// touching texturestate.
	/// </summary>
	void StopSetting ()
	{
		SettingAnimationLoader objsetting = Settingobject.GetComponent<SettingAnimationLoader> ();
		objsetting.stopSettinganimation ();

	}

	/// <summary>
	/// Public twin of OnMouseDown so a UI event can trigger it. Keep the two bodies in step when
	/// changing either.
	/// </summary>
	public void PlayButton ()
	{
        // soundfx is 1 when sound effects are on and 2 when they are off, as saved by
        // soundfxController.
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(btnClick, 0.3f);

        }
		// The texturestate != 1 guard means a second Play click while the campaign view is already
		// showing does nothing.
		if (this.GetComponent <GUITexture> ().name == "PlayBtn" && texturestate != 1) {
			texturestate = 1; 
			// Records campaign 1 as shown so that a later Settings click hides the right panel.
			Compaign1Controller.compaingSelected = 1;
		
			compaign1Animation objcompaign1 = compaign1Levels.GetComponent<compaign1Animation> ();
		
			objcompaign1.loadAnimation ();

			SettingAnimationLoader objsetting = Settingobject.GetComponent<SettingAnimationLoader> ();
			objsetting.stopSettinganimation ();
		
		} 
		// Runs on every Settings click, even if settings are already open, and replays the
		// incoming animation.
		if (this.GetComponent <GUITexture> ().name == "Settings") {
			texturestate = 2;
		
			SettingAnimationLoader objsetting = Settingobject.GetComponent<SettingAnimationLoader> ();
			objsetting.loadSettingAnimation ();
		
			// Values other than 1, 2 or 3 hide no campaign panel.
			if (Compaign1Controller.compaingSelected == 1) {
			
				compaign1Animation objcompaign1 = compaign1Levels.GetComponent<compaign1Animation> ();
				objcompaign1.stopanimation ();
			
			} else if (Compaign1Controller.compaingSelected == 2) {
			
				compaign2Animation objcompaign2 = compaign2Levels.GetComponent<compaign2Animation> ();
				objcompaign2.stopanimation ();
			
			} else if (Compaign1Controller.compaingSelected == 3) {
			
				compaign3Animation objcompaign3 = compaign3Levels.GetComponent<compaign3Animation> ();
				objcompaign3.stopanimation ();
			
			}
		}
	
	}

	/// <summary>
	/// Fires when the mouse is pressed over this object's GUITexture.
	/// </summary>
	void OnMouseDown ()
	{
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(btnClick, 0.3f);

        }
        if (this.GetComponent <GUITexture> ().name == "PlayBtn" && texturestate != 1) {
			texturestate = 1; 
			Compaign1Controller.compaingSelected = 1;
		
			compaign1Animation objcompaign1 = compaign1Levels.GetComponent<compaign1Animation> ();
		
			objcompaign1.loadAnimation ();

			SettingAnimationLoader objsetting = Settingobject.GetComponent<SettingAnimationLoader> ();
			objsetting.stopSettinganimation ();
		} 
		if (this.GetComponent <GUITexture> ().name == "Settings") {
			texturestate = 2;
		
			SettingAnimationLoader objsetting = Settingobject.GetComponent<SettingAnimationLoader> ();
			objsetting.loadSettingAnimation ();
		
			if (Compaign1Controller.compaingSelected == 1) {
			
				compaign1Animation objcompaign1 = compaign1Levels.GetComponent<compaign1Animation> ();
				objcompaign1.stopanimation ();
			
			} else if (Compaign1Controller.compaingSelected == 2) {
			
				compaign2Animation objcompaign2 = compaign2Levels.GetComponent<compaign2Animation> ();
				objcompaign2.stopanimation ();
			
			} else if (Compaign1Controller.compaingSelected == 3) {
			
				compaign3Animation objcompaign3 = compaign3Levels.GetComponent<compaign3Animation> ();
				objcompaign3.stopanimation ();
			
			}
		}
	}
}

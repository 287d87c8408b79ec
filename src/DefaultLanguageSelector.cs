/*
 * Sets the localization language from the device's system language, choosing from ten supported
 * languages and using English for any other. Because it runs in Awake, the language is set before
 * other scripts' Start methods read it.
 */
using UnityEngine;

public class DefaultLanguageSelector : MonoBehaviour {

	// Use this for initialization
	void Awake () {

	
		// The value given is the enum's name, such as "Arabic" or "French", so the localization
		// data must have languages with exactly those names.
		if(Application.systemLanguage == SystemLanguage.Arabic){
			I2.Loc.LocalizationManager.CurrentLanguage = SystemLanguage.Arabic.ToString();
		}else if(Application.systemLanguage == SystemLanguage.English){
			I2.Loc.LocalizationManager.CurrentLanguage = SystemLanguage.English.ToString();
		}else if(Application.systemLanguage == SystemLanguage.French){
			I2.Loc.LocalizationManager.CurrentLanguage = SystemLanguage.French.ToString();
		}else if(Application.systemLanguage == SystemLanguage.German){
			I2.Loc.LocalizationManager.CurrentLanguage = SystemLanguage.German.ToString();
		}else if(Application.systemLanguage == SystemLanguage.Japanese){
			I2.Loc.LocalizationManager.CurrentLanguage = SystemLanguage.Japanese.ToString();
		}else if(Application.systemLanguage == SystemLanguage.Chinese){
			I2.Loc.LocalizationManager.CurrentLanguage = SystemLanguage.Chinese.ToString();
		}else if(Application.systemLanguage == SystemLanguage.Portuguese){
			I2.Loc.LocalizationManager.CurrentLanguage = SystemLanguage.Portuguese.ToString();
		}else if(Application.systemLanguage == SystemLanguage.Spanish){
			I2.Loc.LocalizationManager.CurrentLanguage = SystemLanguage.Spanish.ToString();
		}else if(Application.systemLanguage == SystemLanguage.Turkish){
			I2.Loc.LocalizationManager.CurrentLanguage = SystemLanguage.Turkish.ToString();
		}else if(Application.systemLanguage == SystemLanguage.Russian){
			// Russian is the last supported case; every system language after it in this chain
			// falls through to English.
			I2.Loc.LocalizationManager.CurrentLanguage = SystemLanguage.Russian.ToString();
		}else{
			// Unknown or unsupported system languages, including Unknown, end up here as English.
			I2.Loc.LocalizationManager.CurrentLanguage = SystemLanguage.English.ToString();
		} 
	
	}
	

	void Update () {
	
	}
}

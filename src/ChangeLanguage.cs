/*
 * Goes through every child language panel and picks which of its two images to show, by testing
 * whether the current localization language name contains the panel's language text.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class ChangeLanguage : MonoBehaviour {
	void Start () {
		UpdateLanguage();
	}

	public void UpdateLanguage(){

		Language[] languagePanels = GetComponentsInChildren<Language>();
		
		foreach(Language item in languagePanels){
			// This is a substring test: a panel whose text is found inside the current language
			// name counts as a match.
			if(LocalizationManager.CurrentLanguage.Contains(item.LanguageName.text)){ 
				// On a match, unselectedImage is shown and selectedImage hidden; every other panel
				// gets the opposite.
				item.selectedImage.gameObject.SetActive(false);
				item.unselectedImage.gameObject.SetActive(true);

			}else{
				item.selectedImage.gameObject.SetActive(true);
				item.unselectedImage.gameObject.SetActive(false);
				
			}
			
		}

	}
}

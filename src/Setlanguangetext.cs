/*
 * Puts the name of I2 Localization's current language into this object's Text whenever Onlocalize
 * is called.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
public class Setlanguangetext : MonoBehaviour {
	
	
	public void Onlocalize()
	{
		GetComponent<Text>().text = LocalizationManager.CurrentLanguage; 
	}
}

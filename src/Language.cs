/*
 * One entry of the language list: its name label, which ChangeLanguage matches against the current
 * localization language, and the two images it shows for the picked language and the others.
 */
using UnityEngine;
using UnityEngine.UI;

public class Language : MonoBehaviour
{
	public Text LanguageName;
	public Image selectedImage;
	public Image unselectedImage;
}

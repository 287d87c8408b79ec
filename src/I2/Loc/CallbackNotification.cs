/*
 * Replaces {PLAYER_COLOR} in Localize.MainTranslation with the Color/Red translation, skipping
 * empty translations.
 */
using UnityEngine;

namespace I2.Loc
{
    public class CallbackNotification : MonoBehaviour 
	{
		public void OnModifyLocalization()
		{
			if (string.IsNullOrEmpty(Localize.MainTranslation)) return;

			string Color = LocalizationManager.GetTranslation("Color/Red");
			Localize.MainTranslation = Localize.MainTranslation.Replace("{PLAYER_COLOR}", Color);
		}
	}
}

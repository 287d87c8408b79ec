/*
 * Cycles through every language, switching every three seconds after a three-second start delay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class ToggleLanguage : MonoBehaviour
	{
		void Start()
		{
			Invoke("test", 3);
		}

		void test()
		{
			var Languages = LocalizationManager.GetAllLanguages();
			int Index = Languages.IndexOf( LocalizationManager.CurrentLanguage );
			// Wraps at the end: with 3 languages, index 2 becomes 0; an unknown current language
			// restarts at 0.
			if (Index<0) Index = 0; else Index = (Index+1)%Languages.Count;
			LocalizationManager.CurrentLanguage = Languages[Index];
			Invoke("test", 3);
		}
	}
}

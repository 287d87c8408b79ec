// Stand-in for the localization plug-in's Localize component (I2.Loc): puts its term's translation into
// the Text beside it when enabled and whenever LocalizationManager.CurrentLanguage changes.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		// With no term set, the Text's own text is the term.
		public string Term;

		// The translation being applied; LocalizeCallBack's target may change it before it is shown.
		public static string MainTranslation;

		public EventCallback LocalizeCallBack = new EventCallback();

		void OnEnable()
		{
			OnLocalize();
		}

		public void OnLocalize()
		{
			Text target = GetComponent<Text>();
			if (string.IsNullOrEmpty(Term) && target != null)
				Term = target.text;
			if (string.IsNullOrEmpty(Term))
				return;
			MainTranslation = LocalizationManager.GetTranslation(Term) ?? Term;
			LocalizeCallBack.Execute(this);
			if (target != null)
				target.text = MainTranslation;
		}
	}
}

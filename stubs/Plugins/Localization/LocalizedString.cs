// Stand-in for the localization plug-in's LocalizedString (I2.Loc): a term that reads as its translation.
namespace I2.Loc
{
	[System.Serializable]
	public struct LocalizedString
	{
		public string mTerm;

		public static implicit operator LocalizedString(string term)
		{
			LocalizedString localized = new LocalizedString();
			localized.mTerm = term;
			return localized;
		}

		public static implicit operator string(LocalizedString localized)
		{
			return localized.ToString();
		}

		// The translation in the current language, else the term itself.
		public override string ToString()
		{
			return LocalizationManager.GetTranslation(mTerm) ?? mTerm;
		}
	}
}

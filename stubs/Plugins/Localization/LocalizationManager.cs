// Stand-in for the localization plug-in's core (I2.Loc): the terms and languages, read from the CSV
// src/Resources/Localization.csv in the column layout LocalizationCSVGenerator writes
// (English … Turkish, then Term).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		const string SourceFile = "Localization";
		// The chosen language is kept across runs, as the plug-in does.
		const string LanguagePref = "CurrentLanguage";

		// The enabled components that give the values of parameters ("{[NAME]}") in translations.
		public static readonly List<RegisterGlobalParameters> ParamManagers = new List<RegisterGlobalParameters>();

		static List<string> languages;
		static Dictionary<string, TermData> terms;
		static string currentLanguage;

		// The first language of the file until one is chosen; a name the file doesn't list is ignored.
		// Every Localize component in the scene is refreshed when the language changes.
		public static string CurrentLanguage
		{
			get
			{
				Load();
				if (currentLanguage == null)
				{
					string saved = PlayerPrefs.GetString(LanguagePref, string.Empty);
					currentLanguage = HasLanguage(saved) ? saved : (languages.Count > 0 ? languages[0] : string.Empty);
				}
				return currentLanguage;
			}
			set
			{
				if (!HasLanguage(value) || value == CurrentLanguage)
					return;
				currentLanguage = value;
				PlayerPrefs.SetString(LanguagePref, value);
				PlayerPrefs.Save();
				foreach (Localize localize in Object.FindObjectsOfType<Localize>())
					localize.OnLocalize();
			}
		}

		public static List<string> GetAllLanguages()
		{
			Load();
			return new List<string>(languages);
		}

		public static bool HasLanguage(string language)
		{
			Load();
			return !string.IsNullOrEmpty(language) && languages.Contains(language);
		}

		public static TermData GetTermData(string term)
		{
			Load();
			TermData data;
			return term != null && terms.TryGetValue(term, out data) ? data : null;
		}

		// The term's text in the current language with its parameters' values (a parameter no component gives stays as
		// written), or null when the term or that text is missing.
		public static string GetTranslation(string term)
		{
			TermData data = GetTermData(term);
			int index = languages.IndexOf(CurrentLanguage);
			if (data == null || index < 0 || string.IsNullOrEmpty(data.Languages[index]))
				return null;
			return Regex.Replace(data.Languages[index], @"\{\[(.+?)\]\}",
				p => ParamManagers.Select(m => m.GetParameterValue(p.Groups[1].Value)).FirstOrDefault(v => v != null) ?? p.Value);
		}

		public static bool IsPlaying()
		{
			return Application.isPlaying;
		}

		static void Load()
		{
			if (terms != null)
				return;
			languages = new List<string>();
			terms = new Dictionary<string, TermData>();
			TextAsset source = Resources.Load(SourceFile, typeof(TextAsset)) as TextAsset;
			if (source == null)
			{
				Debug.LogError("Localization source missing: Resources/" + SourceFile);
				return;
			}
			List<List<string>> rows = ReadCsv(source.text);
			if (rows.Count == 0)
				return;
			List<string> header = rows[0];
			int termColumn = header.IndexOf("Term");
			if (termColumn < 0)
				termColumn = header.Count - 1;
			for (int i = 0; i < termColumn; i++)
				languages.Add(header[i]);
			for (int r = 1; r < rows.Count; r++)
			{
				List<string> row = rows[r];
				if (row.Count <= termColumn || string.IsNullOrEmpty(row[termColumn]))
					continue;
				TermData data = new TermData();
				data.Term = row[termColumn];
				data.Languages = new string[languages.Count];
				data.Languages_Touch = new string[languages.Count];
				for (int i = 0; i < languages.Count; i++)
					data.Languages[i] = row[i];
				terms[data.Term] = data;
			}
		}

		// A plain CSV reader: commas between fields, a field in double quotes may hold commas,
		// line breaks and doubled quotes; blank lines are skipped.
		static List<List<string>> ReadCsv(string text)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i <= text.Length; i++)
			{
				char c = i < text.Length ? text[i] : '\n';
				if (quoted)
				{
					if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else if (c == '"')
						quoted = false;
					else
						field.Append(c);
				}
				else if (c == '"')
					quoted = true;
				else if (c == ',')
				{
					row.Add(field.ToString());
					field.Length = 0;
				}
				else if (c == '\n')
				{
					row.Add(field.ToString());
					field.Length = 0;
					if (row.Count > 1 || row[0].Length > 0)
						rows.Add(row);
					row = new List<string>();
				}
				else if (c != '\r')
					field.Append(c);
			}
			return rows;
		}
	}

	public class TermData
	{
		public string Term;
		// The text of each language, in the order of GetAllLanguages.
		public string[] Languages;
		// Per-language overrides; none here, so LocalizationCSVGenerator writes Languages.
		public string[] Languages_Touch;
	}
}

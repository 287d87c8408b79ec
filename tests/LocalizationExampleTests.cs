// The localization plug-in's example scene (issue 19), opened with the host's load: its jobs run there.
using System.IO;
using System.Linq;
using Xunit;

public class LocalizationExampleTests
{
	[Fact]
	public void TheExamplesChangeToggleAndShowTheLanguageAndExportItsTerms()
	{
		string data = Play.NewDataFolder();
		string output = Play.RunIn(data, "load LocalizationExamples", "wait 0.1", "screen", "click FrenchButton", "screen", "wait 3.5", "prefs");
		string[] s = Play.Screens(output);
		// The LocalizedString's two terms logged; a term, its global parameters and the callback's colour on screen.
		Assert.Contains("Term 1\nTerm 2\n", output);
		Assert.Contains("Term1Text: Term 1\nWinnerText: Alex won against 5 players\nTeamText: Your team is Red", s[0]);
		Assert.Contains("Term1Text: Terme 1\nWinnerText: Alex a gagné contre 5 joueurs\nTeamText: Votre équipe est Rouge", s[1]);
		// The toggle moves on to the next language (French to Russian) every 3 s.
		Assert.Contains("CurrentLanguage = Russian\n", output);
		// The export: the scene's terms with each language's text, in the data folder's Assets/Resources.
		string[] csv = File.ReadAllLines(Directory.GetFiles(Path.Combine(data, "Assets", "Resources"), "*.csv").Single());
		Assert.Equal("English,Arabic,French,Russian,Chinese,Japanese,Persian,Spanish,Portuguese,German,Turkish,Term", csv[0]);
		Assert.Equal(new[] { "Term1", "Winner", "Team Color" }, csv.Skip(1).Where(l => l.Length > 0).Select(l => l.Split(',').Last()));
	}
}

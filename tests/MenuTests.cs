// The boot and the main menu's jobs (issue 4), typed into the start command, and the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
	// A player who has picked a language and had the first-run grant before.
	static readonly string[] Returning = { "firstTimeLanguage = 1", "firstTimeLoaded = 1" };

	// A data folder as earlier runs left it: saved PlayerPrefs ("key = int").
	static string Saved(params string[] prefs)
	{
		// The returning player's prefs come first, then the test's own.
		return Play.Saved(Returning.Concat(prefs).ToArray());
	}

	[Fact]
	public void StartRunsSplashVideoAndMenuWithTheLanguagePickerOnFirstRunOnly()
	{
		// A new, empty folder is a first run. The three screens, after 2, 2.5 and 3.5 s, catch the
		// splash, the video and then the menu with the language picker. The second run on the same
		// folder, after English was picked, goes straight to the menu without the picker.
		string data = Play.NewDataFolder();
		string output = Play.RunIn(data, "wait 2", "screen", "wait 0.5", "screen", "wait 1", "screen", "click SettingsManager.selectLanguage EnglishName", "quit");
		string[] s = Play.Screens(output);
		Assert.StartsWith("SplashScene", s[0]);
		Assert.StartsWith("VideoScene", s[1]);
		Assert.StartsWith("Menu 1", s[2]);
		Assert.Contains("EnglishName: English", s[2]);
		// The managers are made once, though the menu has its own ManagersDontDestroyOnLoad.
		Assert.Single(output.Split('\n'), l => l.Trim() == "FireBase");
		string second = Play.RunIn(data, "wait 4", "screen", "quit");
		Assert.Contains("scene: Menu 1", second);
		Assert.DoesNotContain("EnglishName", second);
	}

	[Fact]
	public void PanelsOpenAndCloseAndTheBackKeyAsksToQuit()
	{
		// Medals 12, cash 345 shown as starsText, and 3 stars from rewardsHeroic1, shown as 3/72.
		// The screens in order are: s[0] menu, s[1] stats, s[2] after Escape, s[3] settings, s[4]
		// mission map, s[5] achievements, s[6] after Escape, s[7] quit prompt from Escape on the
		// bare menu, s[8] after Escape on that prompt.
		string output = Play.RunIn(Saved("StatstotalMedals = 12", "StatstotalCash = 345", "rewardsHeroic1 = 3"), "wait 4", "screen",
			"click GUIManager.ShowStatsGui", "screen", "key Escape", "screen",
			"click GUIManager.ShowSetting", "screen", "key Escape", "click GUIManager.ShowMapGui", "wait 1", "screen", "key Escape", "key Escape",
			"click GUIManager.ShowAchievements", "screen", "key Escape", "screen", "key Escape", "screen", "key Escape", "screen", "click GUIManager.QuitApplication");
		string[] s = Play.Screens(output);
		Assert.Contains("MainMenuMedals: 12\n", s[0]);
		Assert.Contains("starsText: 345\n", s[0]);
		Assert.Contains("starsTextReal: 3/72\n", s[0]);
		Assert.Contains("totalKillStats: 0", s[1]);
		Assert.DoesNotContain("totalKillStats", s[2]);
		Assert.Contains("SoundOnLabel: Sound on", s[3]);
		Assert.Contains("titleText: SELECT MISSION", s[4]);
		Assert.DoesNotContain("SoundOnLabel", s[4]);
		Assert.Contains("medals: 12", s[5]);
		Assert.DoesNotContain("medals: 12", s[6]);
		Assert.DoesNotContain("titleText", s[6]);
		Assert.DoesNotContain("QuitLabel", s[6]);
		Assert.Contains("QuitLabel: Quit the game?", s[7]);
		Assert.DoesNotContain("QuitLabel", s[8]);
		Assert.Contains("Application.Quit", s[8]);
	}

	[Fact]
	public void SettingsChangePersistAndTextsChangeLanguage()
	{
		string data = Play.NewDataFolder();
		// The first run picks English, flips sound, music, autofire and graphics, saves a
		// sensitivity of 0.5 and picks French. The second run on the same folder must read all of
		// it back: the off and low labels, the French kills label, and the saved prefs.
		Play.RunIn(data, "wait 4", "click SettingsManager.selectLanguage EnglishName", "click GUIManager.ShowSetting",
			"click SettingsManager.SoundOnOff", "click SettingsManager.MusicOnOff", "click SettingsManager.AutoFireOnOff", "click SettingsManager.GraphicsHighLow",
			"click senSlider.set_value 0.5", "click SensitivityManager.saveSensitivity",
			"click SettingsManager.LanguagesButtonTap", "click SettingsManager.selectLanguage SettingsFrenchName", "quit");
		string output = Play.RunIn(data, "wait 4", "click GUIManager.ShowSetting", "screen", "key Escape", "click GUIManager.ShowStatsGui", "screen", "prefs");
		string[] s = Play.Screens(output);
		Assert.Contains("SoundOffLabel: Sound off", s[0]);
		Assert.Contains("MusicOffLabel: Music off", s[0]);
		Assert.Contains("AutoFireOffLabel: Auto fire off", s[0]);
		Assert.Contains("GraphicsLowLabel: Graphics low", s[0]);
		Assert.Contains("KillsLabel: Total des éliminations", s[1]);
		Assert.Contains("Sensitivity = 0.5", output);
		Assert.Contains("CurrentLanguage = French", output);
	}

	[Fact]
	public void LegendaryIsRefusedUntilTheHeroicMissionsAreDone()
	{
		// The same commands run on two folders that differ only in MissionsCompleted. At 23 the
		// mode error shows, the mode stays Heroic and stats show the 10 heroic kills. At 24 the
		// mode becomes Legendary, stats show the 3 legendary kills, and the mode is saved.
		string[] commands = { "wait 4", "click GUIManager.ShowSetting", "click GUIManager.LegendaryModeSelected", "key Escape", "click GUIManager.ShowStatsGui", "screen", "prefs" };
		string refused = Play.Screens(Play.RunIn(Saved("MissionsCompleted = 23", "StatstotalKills = 10", "StatstotalKillsLegendary = 3"), commands))[0];
		Assert.Contains("ModeErrorLabel", refused);
		Assert.Contains("gameModeText: Heroic", refused);
		Assert.Contains("totalKillStats: 10", refused);
		string done = Play.Screens(Play.RunIn(Saved("MissionsCompleted = 24", "StatstotalKills = 10", "StatstotalKillsLegendary = 3"), commands))[0];
		Assert.DoesNotContain("ModeErrorLabel", done);
		Assert.Contains("gameModeText: Legendary", done);
		Assert.Contains("totalKillStats: 3", done);
		Assert.Contains("BattleField_GameMode = Legendary\n", done);
	}

	[Fact]
	public void MissionsAndChaptersShowSavedLocksAndAStarGap()
	{
		// The stars add up as 3 + 3 + 1 = 7 of 72. The screens are: s[0] mission map, s[1] chapter
		// list after Escape (chapters 2 and 3 show 7 against 30 and 45), s[2] chapter 1's cards,
		// s[3] after a mission card's play.
		string output = Play.RunIn(Saved("MissionsCompleted = 2", "rewardsHeroic1 = 3", "rewardsHeroic2 = 3", "rewardsHeroic3 = 1"),
			"wait 4", "click GUIManager.ShowMapGui", "wait 1", "screen", "key Escape", "screen",
			"click LevelManager.SelectChapter 1", "screen", "click MissionCard(Clone).PlayMission", "screen");
		string[] s = Play.Screens(output);
		// Unlocked cards show their description, locked ones only their title.
		Assert.Contains("missionTitle: Silent Night\nmissionDescription: Take out the guard", s[0]);
		Assert.Contains("missionTitle: Overwatch\nmissionTitle: Getaway", s[0]);
		Assert.Contains("starsTextReal: 7/72", s[0]);
		Assert.Contains("titleText: SELECT CHAPTER", s[1]);
		Assert.Contains("Chapter2Stars: 7/30", s[1]);
		Assert.Contains("Chapter3Stars: 7/45", s[1]);
		Assert.DoesNotContain("Chapter1Stars", s[1]);
		Assert.Contains("chapterLockText: 7 / 30", s[2]);
		Assert.Contains("missionTitle: Shipments\nmissionTitle", s[2]);
		// 7 of 30 stars is 23.3%, shown as 23%.
		Assert.Contains("percentageText: 23%", s[3]);
		Assert.Contains("fractionText: 7/30", s[3]);
	}

	[Fact]
	public void AMissionClickPlaysTheClickAndRunsTheIntroIntoTheMission()
	{
		// A mission that isn't downloaded is refused first; the next click still starts.
		string output = Play.RunIn(Saved(), "wait 4", "click GUIManager.ShowMapGui", "click LevelManager.OpenMissionStatement 25",
			"click MissionCard(Clone).PlayMission", "wait 1.5", "screen", "wait 12", "screen", "prefs");
		string[] s = Play.Screens(output);
		// Two msnSelect sounds, one for each click: the refused mission 25 and the mission that
		// then starts.
		Assert.Equal(2, output.Split('\n').Count(l => l.Trim() == "Sound: msnSelect"));
		Assert.StartsWith("GameIntro", s[0]);
		Assert.StartsWith("GamePlay4", s[1]);
		Assert.Contains("currentLevel = 1\n", output);
		Assert.Contains("IntroWatched = 1", output);
	}

	[Fact]
	public void TheRatePromptComesOnTheSixthStartAndTheLinksOpen()
	{
		// At 4 the first run shows no prompt. The next start on the same folder shows it, so the
		// saved counter has moved on between the runs. Rate then closes the prompt (s[1]), and the
		// e-mail and store buttons open their links.
		string data = Saved("rateCounter = 4");
		Assert.DoesNotContain("RateLabel", Play.RunIn(data, "wait 4", "screen"));
		string output = Play.RunIn(data, "wait 4", "screen", "click RateScript.Rate", "screen", "click GUIManager.EmailClicked", "click GUIManager.NMA");
		string[] s = Play.Screens(output);
		Assert.Contains("RateLabel: Rate\nLaterLabel: Later\nNeverLabel: Never", s[0]);
		Assert.DoesNotContain("RateLabel", s[1]);
		Assert.Contains("OpenURL: https://play.example.com/store/apps/details?id=com.example.game", output);
		Assert.Contains("OpenURL: mailto:support@example.com?subject=FEEDBACK", output);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.app", output);
	}

	// Rules the jobs rest on.

	[Fact]
	public void TheBackKeyOnTheRatePromptMeansLaterAndStopsIt()
	{
		// At 5 the prompt shows on the first start and Escape answers it. The next run's prefs
		// show it marked complete and the counter back at 0.
		string data = Saved("rateCounter = 5");
		Assert.Contains("RateLabel", Play.RunIn(data, "wait 4", "screen", "key Escape", "prefs"));
		string later = Play.RunIn(data, "wait 4", "prefs");
		Assert.Contains("rateComplete = 1", later);
		Assert.Contains("rateCounter = 0", later);
	}

	[Fact]
	public void SkipOnTheMissionIntroLoadsTheMission()
	{
		// Two completed missions let mission 3 open. With soundfx at 2 the test expects no
		// msnSelect sound, and Skip goes straight from the intro to GamePlay1.
		string output = Play.RunIn(Saved("MissionsCompleted = 2", "soundfx = 2"), "wait 4", "click LevelManager.OpenMissionStatement 3", "wait 1.4", "screen",
			"click MissionIntroManager.SkipPressed", "screen");
		string[] s = Play.Screens(output);
		Assert.StartsWith("MissionIntro", s[0]);
		Assert.DoesNotContain("Exception", s[0]);
		Assert.StartsWith("GamePlay1", s[1]);
		Assert.DoesNotContain("Sound: msnSelect", output);
	}

	// Legendary counts its own stars: the heroic ones that open chapter 2 leave it locked there.
	[Fact]
	public void LegendaryCountsItsOwnStars()
	{
		// Ten heroic missions at 3 stars each give 30/72 in Heroic. After the switch to Legendary
		// both the total and chapter 2 read 0.
		string[] prefs = Enumerable.Range(1, 10).Select(n => "rewardsHeroic" + n + " = 3").Append("MissionsCompleted = 24").ToArray();
		string[] s = Play.Screens(Play.RunIn(Saved(prefs), "wait 4", "screen", "click GUIManager.ShowSetting", "click GUIManager.LegendaryModeSelected",
			"key Escape", "click GUIManager.ShowMapGui", "wait 1", "key Escape", "screen"));
		Assert.Contains("starsTextReal: 30/72", s[0]);
		Assert.Contains("starsTextReal: 0/72", s[1]);
		Assert.Contains("Chapter2Stars: 0/30", s[1]);
	}

	// The debug keys answer only in debug mode: Shift+R keeps the saved progress.
	[Fact]
	public void ShiftRWipesNothingOutsideDebugMode()
	{
		Game game = Boot("MissionsCompleted = 5");
		try
		{
			// R is pressed, and Shift only 0.03 s later; the saved count must still be 5.
			Input.Press(KeyCode.R);
			game.Do("wait 0.03");
			Input.Press(KeyCode.LeftShift);
			game.Do("wait 0.1");
			Assert.Equal(5, PlayerPrefs.GetInt("MissionsCompleted"));
		}
		finally
		{
			game.Do("quit");
		}
	}

	[Fact]
	public void GameCompleteRunsItsPicturesAndStartsOver()
	{
		Game game = Boot();
		try
		{
			// The pictures still run at 7 s; by 12 s the splash has started again, and by 16 s the
			// menu is back with a single GameStatisticsManager.
			SceneManager.LoadScene("GameComplete");
			game.Do("wait 7");
			Assert.Equal("GameComplete", SceneManager.GetActiveScene().name);
			game.Do("wait 5");
			Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
			game.Do("wait 4");
			Assert.Equal("Menu 1", SceneManager.GetActiveScene().name);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<GameStatisticsManager>());
		}
		finally
		{
			game.Do("quit");
		}
	}

	// The start, in this process, run up to the menu.
	static Game Boot(params string[] prefs)
	{
		// The Table text files are sorted by ordinal name, so the order the game gets them in
		// doesn't depend on the file system. The caller must quit the game, as both tests do in
		// their finally blocks.
		Game game = new Game(Saved(prefs), Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Table"), "*.txt").OrderBy(f => f, StringComparer.Ordinal).ToArray());
		game.Start();
		game.Do("wait 4");
		return game;
	}
}

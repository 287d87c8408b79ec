/*
 * Checks the game's data through its own readers: the mission and chapter lists, each level's
 * enemy waves against the difficulty presets, the endless data and localized strings. The static
 * constructor sets the data path to a new folder before any test reaches the GameState or
 * MissionDetails singletons.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's data as its own classes read it (issue 3).
public class DataTests
{
	static DataTests()
	{
		Application.persistentDataPath = Play.NewDataFolder();
	}

	[Fact]
	public void MissionDetailsListsMissionsAndChaptersFromTheData()
	{
		MissionDetails details = MissionDetails.GetInstance;
		Assert.Equal(40, details.missionsList.Count);
		// The chapter sizes add up to the 40 missions.
		Assert.Equal(new[] { 24, 12, 4 }, details.chaptersList.Select(c => c.Count));
		Assert.Equal(new[] { 0, 30, 45 }, details.starsQualificationsList);
		// A mission's enum value is its place in the list, the number LevelManager and GameController count with.
		Assert.All(details.missionsList, m => Assert.Equal(m.missionIndex + 1, (int)m.enumValue));
		Assert.Equal(37, details.GetMissionNumberFromEnum(GameState.AllMissions.k_JungleDay_Endless));
		Assert.Equal(new Vector2(1, 2), details.GetMissionChapterAndIndex(26));
	}

	[Fact]
	public void LevelDataGivesTheWavesGameControllerSpawns()
	{
		Hashtable presets = GameState.GetInstance.allGamesConfiguration["TerroristsProperties"] as Hashtable;
		// Enum values from 37 up are endless missions, checked through GetEndlessData below
		// instead.
		foreach (MissionDetails.Mission m in MissionDetails.GetInstance.missionsList.Where(m => (int)m.enumValue < 37))
		{
			ArrayList waves = GameState.GetInstance.GetLevelData(m.enumValue.ToString())["Terrorists"] as ArrayList;
			Assert.True(waves.Count >= 2, m.enumValue + " has fewer than two waves");
			foreach (Hashtable enemy in waves.Cast<ArrayList>().SelectMany(w => w.Cast<Hashtable>()))
			{
				// An enemy whose difficulty names no preset leaves preset null and fails the test
				// here.
				Hashtable preset = presets[(string)enemy["difficulty"]] as Hashtable;
				Assert.True(int.Parse((string)((Hashtable)preset["Damage"])["HP"]) > 0);
				// The parsed position is discarded; only a parse without exception is checked.
				GameState.GetInstance.ParseVector3((string)enemy["position"]);
			}
		}
		Assert.True(GameState.GetInstance.GetEndlessData("k_SeaPort_Endless").Count > 1);
	}

	[Fact]
	public void LocalizedStringTranslatesATermInTwoLanguages()
	{
		Assert.Equal("Kills", GameState.GetInstance.GetLocalizedString("Kills", "English"));
		Assert.Equal("Éliminations", GameState.GetInstance.GetLocalizedString("Kills", "French"));
		// A term with no translation comes back unchanged.
		Assert.Equal("No such term", GameState.GetInstance.GetLocalizedString("No such term", "French"));
	}
}

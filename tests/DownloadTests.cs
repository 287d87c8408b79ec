using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Mission download and loading a downloaded mission from its saved bundles (issue 9).
public class DownloadTests
{
	const string Seaport = "click Canvas/mapGui/missionsCanvas/Chapter2Missions/MissionCard(Clone).PlayMission";
	static readonly string[] Menu = { "wait 4", "click GUIManager.ShowMapGui", "click LevelManager.SelectChapter 1" };

	static int Count(string output, string text)
	{
		return output.Split('\n').Count(l => l.StartsWith(text));
	}

	// A player with the 30 stars that open chapter 2 clicks its first mission, which isn't downloaded: with the server
	// down the panel shows the error, and a second try asks again; with the server up the panel shows the progress,
	// both bundles are saved and the mission starts from them; the next time it starts without a download.
	[Fact]
	public void AMissionThatIsntDownloadedDownloadsAndStartsFromItsBundles()
	{
		string data = Play.NewDataFolder();
		File.WriteAllLines(Path.Combine(data, "PlayerPrefs.txt"), new[] { "firstTimeLanguage", "firstTimeLoaded" }
			.Concat(Enumerable.Range(1, 10).Select(n => "rewardsHeroic" + n)).Select(k => k + "\tint\t" + (k.StartsWith("first") ? 1 : 3)));
		string down = Play.RunIn(data, Menu.Concat(new[] { Seaport, "screen", "click LevelManager.CloseDownloadPanelButton", Seaport, "screen" }).ToArray());
		Assert.Equal(2, Count(down, "downloadErrorText: Download Error: "));
		Assert.Equal(2, Count(down, "JSON QUERY PARAMETERS = Android/gameplay7scene.unity3d"));
		Assert.DoesNotContain("downloadText:", down);
		using (new Server())
		{
			string first = Play.RunIn(data, Menu.Concat(new[] { Seaport, "screen", "wait 4", "screen" }).ToArray());
			Assert.Contains("downloadTextHeading: Downloading the mission\ndownloadText: 100% Done\n", first);
			Assert.True(File.Exists(Path.Combine(data, "gameplay7scene.unity3d")) && File.Exists(Path.Combine(data, "gameplay7resources.unity3d")));
			Assert.Contains("Success:gameplay7resources.unity3d", first);
			Assert.Contains("Scene Name = GamePlay7\n", first);
			Assert.Contains("scene: GamePlay7\n", first);
			string second = Play.RunIn(data, Menu.Concat(new[] { Seaport, "wait 4", "screen" }).ToArray());
			Assert.DoesNotContain("JSON QUERY PARAMETERS", second);
			Assert.Contains("Success:gameplay7scene.unity3d", second);
			Assert.Contains("scene: GamePlay7\n", second);
		}
	}

	// The seaport's scene counts as downloaded once both its bundles are saved. MissionIntro can't load it by name until
	// they are loaded: its loading screen loads them through LoadLocalGame, which fails on a bundle it can't read, and
	// then opens the scene they hold.
	[Fact]
	public void MissionIntroLoadsADownloadedMissionFromItsBundles()
	{
		string data = Play.NewDataFolder();
		Game game = new Game(data, Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Table"), "*.txt").OrderBy(f => f, StringComparer.Ordinal).ToArray());
		GameState state = GameState.GetInstance;
		int seaport = (int)GameState.AllMissions.k_SeaPortFirst;
		File.WriteAllText(Path.Combine(data, "gameplay7scene.unity3d"), "scene Assets/Levels/GamePlay7.unity\n");
		Assert.False(state.CheckIsGameDownloaded(seaport));
		File.WriteAllText(Path.Combine(data, "gameplay7resources.unity3d"), "not a bundle");
		Assert.True(state.CheckIsGameDownloaded(seaport));

		state.currentMission = GameState.AllMissions.k_SeaPortFirst;
		game.Do("load MissionIntro");
		game.Do("wait 2");
		Assert.Equal("MissionIntro", SceneManager.GetActiveScene().name);
		Assert.Null(LoadLocalGame.GetCurrentlyLoadedGameBundle());
		// Back in the menu, which unloads the game's bundles, the player starts it again.
		LoadLocalGame.UnLoadCurrentGame();
		File.WriteAllText(Path.Combine(data, "gameplay7resources.unity3d"), "asset Assets/Levels/GamePlay7/GamePlay7Resources.asset\n");
		game.Do("load MissionIntro");
		game.Do("wait 2");
		Assert.Equal("GamePlay7", SceneManager.GetActiveScene().name);
		Assert.NotNull(LoadLocalGame.getAssetAccordingToAvailableResource("Levels/GamePlay7Resources"));

		state.currentMission = GameState.AllMissions.k_None;
		game.Do("quit");
	}
}

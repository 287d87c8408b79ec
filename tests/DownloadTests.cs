using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Mission download and loading a downloaded mission from its saved bundles (issue 9).
public class DownloadTests
{
	// The seaport's scene is downloaded once both its bundles are saved; the loading screen then loads it through
	// LoadLocalGame, which fails on a bundle it can't read; a scene in the build loads directly.
	[Fact]
	public void LoadingScreenLoadsADownloadedMissionFromItsBundles()
	{
		string data = Play.NewDataFolder();
		Game game = new Game(data, Path.Combine("data", "Download.txt"));
		game.Start();
		GameState state = GameState.GetInstance;
		int seaport = (int)GameState.AllMissions.k_SeaPortFirst;
		File.WriteAllText(Path.Combine(data, "gameplay7scene.unity3d"), "scene Assets/Levels/GamePlay7.unity\n");
		Assert.False(state.CheckIsGameDownloaded(seaport));
		File.WriteAllText(Path.Combine(data, "gameplay7resources.unity3d"), "not a bundle");
		Assert.True(state.CheckIsGameDownloaded(seaport));

		state.currentMission = GameState.AllMissions.k_SeaPortFirst;
		SceneManager.LoadScene("MissionIntro");
		game.Do("wait 2");
		Assert.Equal("MissionIntro", SceneManager.GetActiveScene().name);
		Assert.Null(LoadLocalGame.GetCurrentlyLoadedGameBundle());
		// Back in the menu, which unloads the game's bundles, the player starts it again.
		LoadLocalGame.UnLoadCurrentGame();
		File.WriteAllText(Path.Combine(data, "gameplay7resources.unity3d"), "asset Assets/Levels/GamePlay7/GamePlay7Resources.asset\n");
		SceneManager.LoadScene("MissionIntro");
		game.Do("wait 2");
		Assert.Equal("GamePlay7", SceneManager.GetActiveScene().name);
		Assert.NotNull(LoadLocalGame.getAssetAccordingToAvailableResource("Levels/GamePlay7Resources"));

		state.currentMission = GameState.AllMissions.k_JungleNight_First;
		SceneManager.LoadScene("MissionIntro");
		game.Do("wait 0.2");
		Assert.Equal("GamePlay1", SceneManager.GetActiveScene().name);
		state.currentMission = GameState.AllMissions.k_None;
		game.Do("quit");
	}
}

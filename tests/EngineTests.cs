using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EngineTests
{
	[Fact]
	public void GameComponentsRunInHostScenes()
	{
		Game game = new Game(Play.NewDataFolder(), Path.Combine("data", "Engine.txt"));
		game.Start();
		game.Do("wait 0.5");
		// Rotate's Start took the angles and its Update turned the object 100 degrees a second.
		Assert.InRange(GameObject.Find("Spinner").transform.eulerAngles.y, 48f, 52f);
		game.Do("wait 7");
		// DeActivate's Invoke fired after 7 s and deactivated its object.
		Assert.Null(GameObject.Find("Timed"));
		SceneManager.LoadScene("VideoScene");
		game.Do("wait 1.1");
		// ShowVideo's coroutine marked the intro as seen and, a second later, loaded the menu.
		Assert.Equal("Menu 1", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt("AlreadySeen"));
		game.Do("quit");
	}

	[Fact]
	public void StartLoadsSplashSceneAndAnswersCommands()
	{
		string output = Play.Run("screen", "prefs", "wait 1", "quit");
		Assert.Contains("scene: SplashScene", output);
		Assert.Contains("Application.Quit", output);
	}
}

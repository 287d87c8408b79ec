using System.IO;
using System.Linq;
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

	// A player with the 30 stars that open chapter 2.
	static string WithTheStarsOfChapter2()
	{
		return Play.Saved(new[] { "firstTimeLanguage = 1", "firstTimeLoaded = 1" }.Concat(Enumerable.Range(1, 10).Select(n => "rewardsHeroic" + n + " = 3")).ToArray());
	}

	// A player with the 30 stars that open chapter 2 clicks its first mission, which isn't downloaded: with the server
	// down the panel shows the error, and a second try asks again; with the server up the panel shows the progress,
	// both bundles are saved and the mission starts from them; the next time it starts without a download.
	[Fact]
	public void AMissionThatIsntDownloadedDownloadsAndStartsFromItsBundles()
	{
		string data = WithTheStarsOfChapter2();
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

	// A downloaded mission whose saved resource bundle can't be read: the intro's loading screen loads the scene's bundle,
	// fails on the other and stays; the mission doesn't open.
	[Fact]
	public void ADownloadedMissionWithAnUnreadableBundleDoesntOpen()
	{
		string data = WithTheStarsOfChapter2();
		File.WriteAllText(Path.Combine(data, "gameplay7scene.unity3d"), "scene Assets/Levels/GamePlay7.unity\n");
		File.WriteAllText(Path.Combine(data, "gameplay7resources.unity3d"), "not a bundle");
		string output = Play.RunIn(data, Menu.Concat(new[] { Seaport, "wait 4", "screen" }).ToArray());
		Assert.DoesNotContain("JSON QUERY PARAMETERS", output);
		Assert.Contains("Fail:gameplay7resources.unity3d", output);
		Assert.Contains("scene: MissionIntro\n", output);
		// A saved bundle whose file is gone (a link left to it) fails the same way.
		File.Delete(Path.Combine(data, "gameplay7resources.unity3d"));
		File.CreateSymbolicLink(Path.Combine(data, "gameplay7resources.unity3d"), Path.Combine(data, "gone.unity3d"));
		output = Play.RunIn(data, Menu.Concat(new[] { Seaport, "wait 4", "screen" }).ToArray());
		Assert.Contains("Fail:gameplay7resources.unity3d", output);
		Assert.Contains("scene: MissionIntro\n", output);
	}
}

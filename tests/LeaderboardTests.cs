// The leaderboard's and the tournaments' jobs (issue 7), typed into the start command with the stand-in servers
// running, and the rules they rest on.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LeaderboardTests
{
	// A data folder as earlier runs left it: a returning player's saved PlayerPrefs ("key = 1", "key = \"text\"").
	static string Saved(params string[] prefs)
	{
		return Play.Saved(new[] { "firstTimeLanguage = 1", "firstTimeLoaded = 1", "StatstotalMedals = 40" }.Concat(prefs).ToArray());
	}

	// The server's data with tournament 13 over (top 3 rewarded 500, 300, 100): this device's player Ace is 3rd by
	// kills, 4th by time played and 2nd by points.
	static string FinishedTournament()
	{
		string dir = Play.NewDataFolder();
		foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Data")))
			File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		string players = string.Join(",", new[] { "r1 Viper 14 5 1260", "r2 Hawk 6 2 2400", "r3 Ghost 9 1 3000", "Ace" + SystemInfo.deviceUniqueIdentifier + " Ace 8 6 900" }
			.Select(p => p.Split(' ')).Select(p => "{\"userId\":\"" + p[0] + "\",\"name\":\"" + p[1] + "\",\"total_kills\":" + p[2] + ",\"total_head_shots\":" + p[3] + ",\"total_time_played\":" + p[4] + "}"));
		File.WriteAllText(Path.Combine(dir, "tournaments.json"), "{\"tournaments\":[{\"seqid\":13,\"start\":-604800,\"end\":-60,\"name\":\"Endless Strike Week\",\"detail\":\"\",\"rules\":\"\",\"citeria\":\"10,3\",\"reward\":\"500,300,100\",\"players\":[" + players + "]}]}");
		return dir;
	}

	[Fact]
	public void GlobalLeaderboardShowsEachListInBothModesAndAWonMissionsStats()
	{
		using (new Server())
		{
			// Past the training, with the M4 bought and chosen and autofire on.
			string[] s = Play.Screens(Play.RunIn(Saved("ShopTutorial = 1", "TrainingDone = 1", "TutorialComplete = 1", "IntroWatched = 1", "autofire = 1",
				"WeaponPurchasedM4 = 1", "WeaponLevelM4 = 1", "primaryWeaponGun = 5"), "wait 4", "click GUIManager.LeaderBoardButton", "screen",
				"click leaderboardNameField.set_text Ace", "click GooglePlayServicesManager.LoginLeaderboardPressedFromMenu", "wait 1", "screen",
				"click GetLeaderboardWebService.SwitchList 1", "wait 1", "screen", "click GetLeaderboardWebService.SwitchList 2", "wait 1", "screen",
				"click GetLeaderboardWebService.SwitchList 3", "wait 1", "screen", "click GetLeaderboardWebService.SwitchList 4", "wait 1", "screen",
				"click GetLeaderboardWebService.SwitchList 5", "wait 1", "screen", "click GetLeaderboardWebService.LegendaryClicked", "wait 1", "screen",
				// The first mission, won; back in the menu, the board again.
				"click GUIManager.LeaderBoardBack", "click GUIManager.ShowMapGui", "click MissionCard(Clone).PlayMission", "wait 18",
				"aim EnemySoldier(Clone)", "wait 1", "aim EnemySoldier(Clone)", "wait 6",
				"click GUIManagerInGame.Menu", "wait 2", "click GUIManager.LeaderBoardButton", "wait 1", "click GetLeaderboardWebService.SwitchList 5", "wait 1", "screen"));
			Assert.Contains("LeaderboardLoginLabel: Enter your name", s[0]);
			Assert.Contains("boardTitle: High Score", s[1]);
			Assert.Contains("rankText: 1\nnameText: Viper\nscoreText: 6900\nrankText: 2\nnameText: Hawk\nscoreText: 5775\nrankText: 3\nnameText: Ghost", s[1]);
			Assert.Contains("boardTitle: Time Played", s[2]);
			Assert.Contains("rankText: 1\nnameText: Ghost\nscoreText: 02:45:00", s[2]);
			Assert.Contains("rankText: 1\nnameText: Hawk\nscoreText: 80%\nrankText: 2\nnameText: Viper\nscoreText: 65%", s[3]);
			Assert.Contains("rankText: 1\nnameText: Hawk\nscoreText: 400\nrankText: 2\nnameText: Viper\nscoreText: 300", s[4]);
			Assert.Contains("rankText: 1\nnameText: Hawk\nscoreText: 81", s[5]);
			Assert.Contains("rankText: 1\nnameText: Viper\nscoreText: 212", s[6]);
			// Legendary shows its own players.
			Assert.Contains("rankText: 1\nnameText: Hawk\nscoreText: 58\nrankText: 2\nnameText: Viper\nscoreText: 40\n", s[7]);
			Assert.DoesNotContain("ownRank", s[7]);
			// The win pushed the totals (PushStatsWebService); now the player ranks by them.
			Assert.Contains("Success Push Stats = {\"status\":\"saved\"}", s[7]);
			Assert.Contains("ownRank: 4\nownName: Ace\nownScore: 3\n", s[8]);
			Assert.Contains("rankText: 3\nnameText: Ghost\nscoreText: 96\nrankText: 4\nnameText: Ace\nscoreText: 3\n", s[8]);
		}
	}

	[Fact]
	public void TournamentRunsFromTheMenuButtonToTheBoardAndAFinishedOnePaysTheTopPlayersOnce()
	{
		string data = Saved();
		using (new Server())
		{
			string[] s = Play.Screens(Play.RunIn(data, "wait 4", "screen", "click TournamentManager.OpenTournamentPopup", "wait 10", "screen",
				"click TournamentManager.Participate", "screen", "click tournamentNameField.set_text Ace", "click GooglePlayServicesManager.LoginTournamentPressedFromMenu", "wait 1", "screen",
				"click TournamentManager.SwitchList 1", "wait 1", "screen", "click TournamentManager.SwitchList 2", "wait 1", "screen"));
			// (a week from the server's start, in whole seconds: all of it when the menu asks within that second)
			Assert.Matches("tournamentButtonTitle: Endless Strike Week\ntournamentButtonTimer: (06:23:\\d\\d:\\d\\d|07:00:00:00)\n", s[0]);
			// The countdown runs while the popup is open.
			Func<string, string, TimeSpan> timer = (text, name) => TimeSpan.ParseExact(Regex.Match(text, name + ": (\\S+)").Groups[1].Value, "dd\\:hh\\:mm\\:ss", CultureInfo.InvariantCulture);
			Assert.Matches("tournamentPanelTitle: Endless Strike Week\ntournamentPanelTimer: 06:23:\\d\\d:\\d\\d\ntournamentRewards: 500,300,100\nParticipateLabel: Participate", s[1]);
			// (the server counts in wall-clock time, the game in game time: only the direction is certain)
			Assert.True(timer(s[1], "tournamentPanelTimer") < timer(s[0], "tournamentButtonTimer"));
			Assert.Contains("TournamentLoginLabel: Enter your name", s[2]);
			// Registered, pushed and shown by kills, time played and points.
			Assert.Contains("ResgisterUserForTournament RESPONCE = {\"status\":\"registered\"}", s[2]);
			Assert.Contains("&userId=Ace" + SystemInfo.deviceUniqueIdentifier + "&username=Ace\n", s[2]);
			Assert.Contains("PushScoresForTournament RESPONCE = {\"status\":\"saved\"}", s[2]);
			Assert.Contains("headingText: Tournament Rankings", s[3]);
			Assert.Contains("myRank: 3\nmyName: Ace\nmyScore: 0\n", s[3]);
			Assert.Contains("rankText: 1\nnameText: Viper\nscoreText: 14\nrankText: 2\nnameText: Hawk\nscoreText: 6\nrankText: 3\nnameText: Ace\n", s[3]);
			Assert.Contains("rankText: 1\nnameText: Hawk\nscoreText: 00:40:00\nrankText: 2\nnameText: Viper\nscoreText: 00:21:00\n", s[4]);
			Assert.Contains("rankText: 1\nnameText: Viper\nscoreText: 475\n", s[5]);
			// Next time the popup opens the board: no name is asked again.
			string again = Play.Screens(Play.RunIn(data, "wait 4", "click TournamentManager.OpenTournamentPopup", "wait 1", "screen"))[0];
			Assert.Contains("myRank: 3\nmyName: Ace", again);
			Assert.DoesNotContain("TournamentLoginLabel", again);
		}
		using (new Server(FinishedTournament()))
		{
			string output = Play.RunIn(data, "wait 4", "screen", "click TournamentManager.OpenTournamentPopup", "wait 1", "screen",
				"click tournamentUserEntry.Claim", "screen", "click TournamentManager.Claim", "wait 4", "click TournamentManager.FetchScores", "wait 1", "screen",
				"click TournamentManager.OpenRewardPopup", "click mobileNumberField.set_text 0100555123", "click TournamentManager.SubmitPhone", "wait 1", "prefs");
			string[] s = Play.Screens(output);
			Assert.Contains("tournamentButtonTitle: Endless Strike Week\nrewardNotificationTournament: 1\n", s[0]);
			Assert.DoesNotContain("tournamentButtonTimer", s[0]);
			Assert.Contains("headingText: Congratulations Winners", s[1]);
			Assert.Contains("myRank: 3\nmyName: Ace\nmyScore: 8\nClaimLabel: Claim", s[1]);
			// The third reward, once.
			Assert.Contains("rewardText: Medals +100", s[2]);
			Assert.Contains("MainMenuMedals: 140", s[2]);
			Assert.DoesNotContain("ClaimLabel", s[3]);
			Assert.Contains("StatstotalMedals = 140\n", output);
			Assert.Contains("updateUserInfo?uuid=" + SystemInfo.deviceUniqueIdentifier + "&tournamentId=13&mno=0100555123", output);
			Assert.Contains("UpdateUserForTournament RESPONCE = {\"status\":\"updated\"}", output);
		}
	}

	[Fact]
	public void ATournamentLoginAfterTheBoardsLoginRegistersAndANameKeepsItsSigns()
	{
		using (new Server())
		{
			// The tournament asks for a name; meanwhile the board's login stores one; then the tournament's login.
			string output = Play.RunIn(Saved(), "wait 4", "click TournamentManager.OpenTournamentPopup", "wait 1", "click TournamentManager.Participate",
				"click GUIManager.LeaderBoardButton", "click leaderboardNameField.set_text Rock & Roll+1", "click GooglePlayServicesManager.LoginLeaderboardPressedFromMenu", "wait 1",
				"click GUIManager.LeaderBoardBack", "click tournamentNameField.set_text Rock & Roll+1", "click GooglePlayServicesManager.LoginTournamentPressedFromMenu", "wait 2", "screen");
			Assert.Contains("ResgisterUserForTournament RESPONCE = {\"status\":\"registered\"}", output);
			Assert.Contains("myName: Rock & Roll+1\n", Play.Screens(output)[0]);
		}
	}

	[Fact]
	public void WithTheServerDownTheBoardStillSwitchesLists()
	{
		string[] s = Play.Screens(Play.RunIn(Saved(), "wait 4", "click GUIManager.LeaderBoardButton", "click leaderboardNameField.set_text Ace",
			"click GooglePlayServicesManager.LoginLeaderboardPressedFromMenu", "wait 1", "click GetLeaderboardWebService.SwitchList 1", "wait 1", "screen"));
		Assert.Contains("boardTitle: Time Played", s[0]);
	}

	// Rules the jobs rest on.

	[Fact]
	public void ThePasswordDigestIsTheBase64OfTheSha1OfNonceCreatedAndPassword()
	{
		string nonce = Convert.ToBase64String(new byte[] { 1, 2, 3, 4 });
		byte[] joined = new byte[] { 1, 2, 3, 4 }.Concat(System.Text.Encoding.UTF8.GetBytes("2026-01-02T03:04:05Zsecret")).ToArray();
		Assert.Equal(Convert.ToBase64String(System.Security.Cryptography.SHA1.HashData(joined)), WSSE.BuildPassDigest(nonce, "2026-01-02T03:04:05Z", "secret"));
	}

	[Fact]
	public void ClaimIsOfferedToTheTopNOfEachListUntilClaimedAndAReloadedMenuAnswersOnce()
	{
		using (new Server(FinishedTournament()))
		{
			Game game = new Game(Saved("TournamentID = \"13\"", "userID_tournament = \"Ace" + SystemInfo.deviceUniqueIdentifier + "\"", "userName_tournament = \"Ace\"",
				"numberOfPeopleToReward_tournament13 = 3", "numberOfPeopleToShowInLeaderboard_tournament13 = 10", "rewardText_tournament13 = \"500,300,100\""),
				Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Table"), "*.txt").OrderBy(f => f, StringComparer.Ordinal).ToArray());
			Environment.SetEnvironmentVariable("SERVER_MAP", Server.Map);
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			try
			{
				game.Start();
				game.Do("wait 4");
				TournamentManager t = TournamentManager.Instance;
				t.OpenTournamentPopup();
				game.Do("wait 1");
				// 3rd by kills of the 3 rewarded: the third reward; 4th by time: none.
				Assert.True(t.userEntry.claimButton.activeSelf);
				Assert.Equal(100, t.rewardValue);
				t.SwitchList(1);
				game.Do("wait 1");
				Assert.False(t.userEntry.claimButton.activeSelf);
				t.SwitchList(2);
				game.Do("wait 1");
				Assert.True(t.userEntry.claimButton.activeSelf);
				// The prize form sent for a list claims that list.
				t.mobileNumberField.text = "0100555123";
				t.SubmitPhone();
				game.Do("wait 1");
				t.FetchScores();
				game.Do("wait 1");
				Assert.False(t.userEntry.claimButton.activeSelf);
				// Back from a mission the menu loads again: only the new one answers the results it asks for.
				Console.SetOut(log);
				SceneManager.LoadScene("Menu 1");
				game.Do("wait 2");
			}
			finally
			{
				Console.SetOut(console);
				Environment.SetEnvironmentVariable("SERVER_MAP", null);
				game.Do("quit");
			}
			Assert.Equal(2, Regex.Matches(log.ToString(), "RankRCVD").Count);
		}
	}
}

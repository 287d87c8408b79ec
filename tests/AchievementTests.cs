using System.Linq;
using System.Text.RegularExpressions;
using Achievements;
using UnityEngine;
using Xunit;

// Achievements and push notifications (issue 13).
public class AchievementTests
{
	static AchievementTests()
	{
		Application.persistentDataPath = Play.NewDataFolder();
	}

	static AchievementsManager Manager
	{
		get { return AchievementsManager.GetInstance; }
	}

	// The first mission played from the menu with the pistol the shop tutorial bought, and won (autofire kills the
	// soldier ahead once the player has walked up into the pistol's range, then each of the other two while the player
	// keeps turning to him, stepping closer now and then): back in the menu, the medals waiting are counted, the
	// achievements screen lists them (the kill and the win done, others with progress), and a claim adds its medals once.
	[Fact]
	public void PlayAdvancesAchievementsThatTheMenuListsAndClaims()
	{
		string[] fight = Enumerable.Repeat(new[] { "aim EnemySoldier(Clone)", "axis Vertical 1", "wait 1", "axis Vertical 0" }
			.Concat(Enumerable.Repeat(new[] { "aim EnemySoldier(Clone)", "wait 0.5" }, 4).SelectMany(c => c)), 3).SelectMany(c => c).ToArray();
		string output = Play.RunIn(Play.Saved("firstTimeLanguage = 1", "firstTimeLoaded = 1", "ShopTutorial = 1",
			"TrainingDone = 1", "TutorialComplete = 1", "IntroWatched = 1", "autofire = 1", "WeaponPurchasedM1911 = 1",
			"WeaponPurchasedShotgun = 1", "primaryWeaponGun = 1", "secWeaponGun = 4"),
			new[] { "wait 4", "screen", "click GUIManager.ShowMapGui", "wait 1", "click MissionCard(Clone).PlayMission", "wait 16",
			"axis Vertical 1", "wait 3", "axis Vertical 0", "wait 1.5" }.Concat(fight).Concat(new[] { "wait 5.5", "click GUIManagerInGame.Menu",
			"wait 2", "screen", "click GUIManager.ShowAchievements", "screen", "click IndividualAchievement.ClaimReward", "wait 1.5", "click AchievementsUI.Back",
			"screen", "prefs", "quit" }).ToArray());
		string[] s = Play.Screens(output);
		Assert.Contains("questsText: 00", s[0]);
		Assert.Contains("questsText: 12", s[1]);
		Assert.Contains("description: Kill 1 Enemies\nrewardValue: + 06\ndescription: Clear Mission 1\nrewardValue", s[2]);
		Assert.Contains("description: Kill 25 Enemies\nprogressText: 12 %", s[2]);
		Assert.Contains("questsText: 06", s[3]);
		Assert.Contains("ACHIEVEMENT_DB_totalKills = 3", s[3]);
		Assert.Single(Regex.Matches(output, @"ACHIEVEMENT_CLAIMED_\S+ = 1"));
		int[] medals = Regex.Matches(output, @"MainMenuMedals: (\d+)").Select(x => int.Parse(x.Groups[1].Value)).ToArray();
		Assert.Equal(6, medals.Last() - medals.First());
	}

	// On start the device registers (its user id saved) and is tagged; an opened notification opens its URL, one
	// without a URL opens nothing.
	[Fact]
	public void PushRegistersTheDeviceAndOpensANotificationsURL()
	{
		string output = Play.Run("wait 1", "send OneSignal Open {\"URL\":\"http://example.com/news\"}", "send OneSignal Open {\"id\":2}", "prefs", "quit");
		Assert.Matches(@"OnesignleUserId = [0-9a-f-]{36}", output);
		Assert.Contains("OneSignal: tag Platform = Android", output);
		Assert.Single(Regex.Matches(output, "OpenURL: "));
		Assert.Contains("OpenURL: http://example.com/news", output);
	}

	// An achievement completes when the counter reaches its condition, once: one more completed, its reward (60%
	// of the given one, rounded up) waits to be claimed.
	[Fact]
	public void AnAchievementCompletesOnceAtItsCondition()
	{
		int kills = Manager.totalKills;
		Achievement a = new Achievement("k_totalKills", 7, "" + (kills + 2));
		Assert.Equal(5, a.reward);
		int completed = Manager.completedAchievements, medals = Manager.unclaimedMedals;
		a.UpdateList("" + (kills + 1), a.reward);
		Assert.Equal(0, a.completed);
		a.UpdateList("" + (kills + 2), a.reward);
		a.UpdateList("" + (kills + 3), a.reward);
		Assert.Equal(1, a.completed);
		Assert.Equal(completed + 1, Manager.completedAchievements);
		Assert.Equal(medals + 5, Manager.unclaimedMedals);
	}

	// A shot advances the distance bands it reaches and no other; the counts are saved.
	[Fact]
	public void ALongShotAdvancesTheBandsItReaches()
	{
		int b50 = Manager.k_longest_50, b60 = Manager.k_longest_60;
		Manager.UpdateLongestDistanceShot(55f);
		Manager.UpdateLongestDistanceShot(29f);
		Assert.Equal(b50 + 1, Manager.k_longest_50);
		Assert.Equal(b60, Manager.k_longest_60);
		Assert.Equal(b50 + 1, PlayerPrefs.GetInt("ACHIEVEMENT_DB_k_longest_50"));
	}

	// A claim is saved: the achievement built again is claimed, counts as claimed and adds no medals to claim.
	[Fact]
	public void AClaimIsKeptAndCountedOnce()
	{
		Achievement a = new Achievement("k_mission", 10, "0");
		int unclaimed = Manager.GetUnclaimedAchievements(), medals = Manager.unclaimedMedals;
		a.Claim();
		Assert.Equal(unclaimed - 1, Manager.GetUnclaimedAchievements());
		Assert.Equal(medals - 6, Manager.unclaimedMedals);
		Achievement again = new Achievement("k_mission", 10, "0");
		Assert.Equal(1, again.claimed);
		Assert.Equal(medals - 6, Manager.unclaimedMedals);
	}
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static MissionTests;

// Ads and in-app purchases (issue 6).
public class AdsTests
{
	// In the bomb mission played from the menu, the HUD's ad button offers what runs low and gives it to the running
	// mission: health as the soldier's fire wears the player down, then an armor, and time as the bomb's countdown runs low.
	[Fact]
	public void TheMissionsAdButtonOffersWhatRunsLowAndGivesItToTheRunningMission()
	{
		using (MissionTests.Mission m = MissionTests.Mission.FromMenu(7, "firstTimeLanguage=1", "ShopTutorial=1", "TrainingDone=1", "TutorialComplete=1", "MissionsCompleted=6", "Grenades=1"))
		{
			FPSPlayer player = One<FPSPlayer>();
			BombScript bomb = Named("Bomb1").GetComponent<BombScript>();
			// The player turns to the soldier and walks up until its fire reaches him; below 30% health: a quarter of the
			// mission's player health.
			m.Do("aim EnemySoldier(Clone)", "axis Vertical 1");
			m.Until(() => player.hitPoints < 100f);
			string low = m.Do("axis Vertical 0") + m.Until(() => Named("HealthAd").activeSelf) + m.Do("screen");
			Assert.True(player.hitPoints < 30f);
			Assert.Contains("HealthAdQuantity: +25%", low);
			float health = player.hitPoints;
			Assert.Contains("rewardText: Health +25%", m.Do("click HealthAd.WatchAd", "screen"));
			// (the soldier's rounds may land meanwhile: one burst at most)
			Assert.InRange(player.hitPoints, health + 13f, health + 25f);
			// Nothing low any more: an armor (bought, not put on) or two grenades, drawn at random.
			string offer = m.Do("click AdRewardPopup.HidePopup", "wait 0.1", "screen");
			string kind = offer.Contains("ArmorAdQuantity: +2") ? "Armor" : "Grenade";
			Assert.Contains(kind + "AdQuantity: +2", offer);
			string bought = m.Do("click " + kind + "Ad.WatchAd", "screen", "click AdRewardPopup.HidePopup", "prefs");
			Assert.Contains("rewardText: " + kind + " +2", bought);
			Assert.Contains(kind == "Armor" ? "HasArmor = 2" : "Grenades = 3", bought);
			// A grenade kills the wave's soldier; under fifteen seconds left on the bomb, the time ad adds its 15 s, once.
			m.Do("click InputControl.GrenadeThrow");
			m.Until(() => Named("TimeAd").activeSelf);
			float left = bomb.timerValue;
			string time = m.Do("screen", "click TimeAd.WatchAd", "screen", "click AdRewardPopup.HidePopup");
			Assert.Contains("TimeAdQuantity: +15s", time);
			Assert.Contains("rewardText: Time +15", time);
			Assert.InRange(bomb.timerValue, left + 14.8f, left + 15f);
			Assert.True(AdButton.timerAdWatched);
		}
	}

	// A returning player's data folder with saved PlayerPrefs ("key = int").
	static string Saved(params string[] prefs)
	{
		return Play.Saved(new[] { "firstTimeLanguage = 1", "firstTimeLoaded = 1", "StatstotalMedals = 10", "StatstotalCash = 100" }.Concat(prefs).ToArray());
	}

	[Fact]
	public void RewardedAdsInTheMenuGiveMedalsCashAndTheNextMission()
	{
		string output = Play.RunIn(Saved(), "wait 4", "click IAP.ShowIAPMenu", "screen", "click FreeMedals.WatchAd", "screen", "wait 3.1", "screen",
			"click FreeCash.WatchAd", "wait 3.1", "key Escape", "click GUIManager.ShowMapGui", "wait 1", "click LevelManager.SelectChapter 0", "screen",
			"click GUIManager.WatchVideoForMission", "wait 1", "screen", "prefs");
		string[] s = Play.Screens(output);
		Assert.Contains("FreeMedalsQuantity: +5", s[0]);
		Assert.Contains("FreeCashQuantity: +250", s[0]);
		Assert.Contains("rewardText: Medals +5", s[1]);
		// The popup hides itself after 3 s.
		Assert.DoesNotContain("rewardText", s[2]);
		Assert.Contains("medalLabel: 15", s[2]);
		Assert.Contains("WatchVideoLabel: Watch a video to unlock the next mission", s[3]);
		Assert.Contains("missionTitle: Captives\nmissionTitle", s[3]);
		Assert.Contains("missionTitle: Captives\nmissionDescription", s[4]);
		Assert.Contains("StatstotalMedals = 15", output);
		Assert.Contains("StatstotalCash = 350", output);
		Assert.Contains("MissionsCompleted = 1", output);
	}

	// A mission started as the menu leaves it: the mission and the gun chosen, its scene loaded.
	static string[] Mission(params string[] commands)
	{
		return new[] { "set GameState.currentMission k_JungleDay_Easy", "set GameState.primaryWeapon M4", "load GamePlay4" }.Concat(commands).ToArray();
	}

	[Fact]
	public void RewardedAdsInAMissionRefillAndArmThePlayerWhilePlayWaits()
	{
		string output = Play.RunIn(Saved("currentLevel = 1", "autofire = 0"), Mission("wait 4", "screen", "click AmmoAd.WatchAd", "screen", "wait 2", "screen",
			"wait 3", "screen", "click AdRewardPopup.HidePopup", "click armorHUDAdButton.WatchAd", "wait 0.5", "screen", "prefs"));
		string[] s = Play.Screens(output);
		// The HUD offers ammo first, and an armor while none is owned.
		Assert.Contains("ammoCounter: 30 / 120", s[0]);
		Assert.Contains("AmmoAdQuantity: +25", s[0]);
		Assert.Contains("ArmorHUDAdQuantity: +1", s[0]);
		// The popup stops the game for 3 s (or until the player closes it), then hides itself and play goes on.
		string paused = s[1].Split('\n').First(l => l.StartsWith("levelTimeText")) + "\n";
		Assert.Contains("rewardText: Ammo +25\n", s[1]);
		Assert.Contains(paused, s[2]);
		Assert.Contains("rewardText: Ammo +25\n", s[2]);
		Assert.DoesNotContain("rewardText", s[3]);
		Assert.DoesNotContain(paused, s[3]);
		Assert.Contains("ammoCounter: 30 / 145", s[4]);
		Assert.DoesNotContain("rewardText", s[4]);
		// The armor is put on at once.
		Assert.DoesNotContain("ArmorHUDAdQuantity", s[4]);
		Assert.Contains("HasArmor = 0", s[4]);
	}

	[Fact]
	public void AWinShowsAnInterstitialUnlessAdsAreRemovedAndOffersExtraCash()
	{
		string output = Play.RunIn(Saved("currentLevel = 1", "MissionsCompleted = 3", "autofire = 1"), Mission("wait 4", "aim EnemySoldier(Clone)", "wait 1", "aim EnemySoldier(Clone)", "wait 7", "click ExtraCashAd.WatchAd", "screen", "wait 3.1", "screen", "prefs"));
		string[] s = Play.Screens(output);
		Assert.Contains("Ad played: video", output);
		// Half the mission's 65 cash again.
		Assert.Contains("ExtraCashAdQuantity: +50%", s[0]);
		Assert.Contains("rewardText: Cash +32", s[0]);
		Assert.Contains("totalCahsOnSuccessText: 97", s[0]);
		Assert.DoesNotContain("rewardText", s[1]);
		Assert.Contains("StatstotalCash = 197", s[1]);
		string noAds = Play.RunIn(Saved("currentLevel = 1", "MissionsCompleted = 3", "autofire = 1", "NoAds = 1"), Mission("wait 4", "aim EnemySoldier(Clone)", "wait 1", "aim EnemySoldier(Clone)", "wait 7", "prefs"));
		Assert.Contains("missionsSucceeded = 1", noAds);
		Assert.DoesNotContain("Ad played", noAds);
	}

	[Fact]
	public void StoreListsProductsAndOwnedFlagsAndAnswersAPurchaseUnpaid()
	{
		// The store's answer reaches the menu as it is after a reload (the store was set up by the first one).
		string output = Play.RunIn(Saved("NoAds = 1", "MissionsCompletedLegendary = 7"), "wait 4", "click IAP.ShowIAPMenu", "screen", "load Menu 1", "wait 1", "click IAP.ShowIAPMenu",
			"click IAP.PurchaseItemButton com.dorradexgames.battlefield.noads", "click IAP.PurchaseItemButton com.dorradex.games.starterpack", "screen", "prefs");
		string[] s = Play.Screens(output);
		Assert.Contains("MedalsSmall: 45 Medals", s[0]);
		Assert.Contains("starterPackBtn: Starter Pack", s[0]);
		Assert.Contains("missionsPurchased: Owned", s[0]);
		Assert.Contains("adsPurchased: Owned", s[0]);
		Assert.DoesNotContain("Purchase failed", s[0]);
		// Ads already removed: no second purchase. The starter pack's payment is declined.
		Assert.DoesNotContain("'com.dorradexgames.battlefield.noads'", output);
		Assert.Contains("Product: 'com.dorradex.games.starterpack', PurchaseFailureReason: PaymentDeclined", output);
		Assert.Contains("purchaseFailedObj: Purchase failed", s[1]);
		Assert.DoesNotContain("StarterPack", s[1]);
		Assert.Contains("StatstotalMedals = 10", s[1]);
	}

	[Fact]
	public void PaidPurchaseRunsProcessPurchaseAndTheReceiptCheckRefusesIt()
	{
		// The store an earlier IAP set up outlives it (a static); this run sets up its own.
		typeof(IAP).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Game game = new Game(Saved("Grenades = 2"), Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Table"), "*.txt").OrderBy(f => f, StringComparer.Ordinal).ToArray());
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		StandardPurchasingModule.Paid = id => true;
		try
		{
			game.Start();
			foreach (string c in new[] { "wait 4", "click IAP.ShowIAPMenu", "click IAP.PurchaseItemButton com.dorradex.games.starterpack", "screen", "prefs", "quit" })
				game.Do(c);
		}
		finally
		{
			StandardPurchasingModule.Paid = null;
			Console.SetOut(stdout);
		}
		string output = log.ToString();
		Assert.Contains("Invalid receipt, not unlocking content", output);
		Assert.Contains("purchaseFailedObj: Purchase failed", output);
		Assert.DoesNotContain("Purchase successful", output);
		Assert.DoesNotContain("StarterPack", output);
		Assert.Contains("StatstotalMedals = 10", output);
		Assert.Contains("Grenades = 2", output);
	}
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Ads and in-app purchases (issue 6).
public class AdsTests : IDisposable
{
	public AdsTests()
	{
		// A fresh data folder and a table with nothing in it.
		new Game(Play.NewDataFolder());
	}

	public void Dispose()
	{
		Loop.Reset();
		Time.timeScale = 1f;
		GameState.GetInstance.currentMission = GameState.AllMissions.nothing;
		AdButton.timerAdWatched = false;
	}

	// An object made as a scene would hold it: its serialized fields wired before it wakes.
	static GameObject Make(string name, params Type[] components)
	{
		GameObject go = null;
		Loop.Build(false, () =>
		{
			go = new GameObject(name);
			foreach (Type t in components)
				go.AddComponent(t);
		});
		return go;
	}

	static void Watch(GameState.AdRewardType type, int quantity)
	{
		AdsManagerRG.Instance.UnityShowRewardedAd(type, "rewardedVideo", quantity);
		Loop.Step();
	}

	// The rewards the missions' HUD buttons give that the start command's tests don't reach (the hostage and bomb
	// missions' timers come with their issue): through AdsManagerRG's grant path, in a mission's objects made here.
	[Fact]
	public void InGameRewardsGoToTheRunningMission()
	{
		GameState.GetInstance.currentMission = GameState.AllMissions.k_JungleNight_First;
		Make("Managers", typeof(GameStatisticsManager), typeof(AdsManagerRG));
		AdRewardPopup popup = Make("AdRewardPopup", typeof(AudioSource), typeof(AdRewardPopup)).GetComponent<AdRewardPopup>();
		GUIManagerInGame gui = Make("GUIManagerInGame", typeof(AudioSource), typeof(GUIManagerInGame)).GetComponent<GUIManagerInGame>();
		gui.enabled = false;
		GameObject player = Make("Player", typeof(FPSPlayer));
		player.tag = "Player";
		gui.playerObj = player;
		FPSPlayer fps = player.GetComponent<FPSPlayer>();
		Loop.Step();
		int grenades = PlayerPrefs.GetInt("Grenades"), armor = PlayerPrefs.GetInt("HasArmor");

		Watch(GameState.AdRewardType.grenade_buy, 2);
		Assert.Equal(grenades + 2, PlayerPrefs.GetInt("Grenades"));
		Assert.Equal("Grenade +2", popup.rewardText.text);
		Watch(GameState.AdRewardType.armor_buy, 2);
		Assert.Equal(armor + 2, PlayerPrefs.GetInt("HasArmor"));
		Assert.Equal("Armor +2", popup.rewardText.text);
		// hp_refill: a share (in %) of the mission's player health.
		fps.hitPoints = fps.maximumHitPoints / 2f;
		Watch(GameState.AdRewardType.hp_refill, 25);
		Assert.Equal(fps.maximumHitPoints * 0.75f, fps.hitPoints, 0);
		Assert.Equal("Health +25%", popup.rewardText.text);

		// timer_refill: time for the running countdown, only in a mission that has one.
		Watch(GameState.AdRewardType.timer_refill, 15);
		Assert.Equal("Health +25%", popup.rewardText.text);
		Assert.False(AdButton.timerAdWatched);
		GameState.GetInstance.currentMission = GameState.AllMissions.k_TunnelBombs;
		Make("GameController", typeof(GameController)).GetComponent<GameController>().missionBegun = true;
		BombScript bomb = null;
		Loop.Build(false, () =>
		{
			GameObject wave = new GameObject("Wave");
			bomb = new GameObject("Bomb").AddComponent<BombScript>();
			bomb.transform.SetParent(wave.transform);
			new GameObject("BombManager").AddComponent<BombManager>().bombWaves = new[] { wave };
		});
		BombManager.Instance.currentWave = 0;
		bomb.activated = true;
		bomb.timerValue = 10f;
		Watch(GameState.AdRewardType.timer_refill, 15);
		Assert.Equal(25f, bomb.timerValue);
		Assert.Equal("Time +15", popup.rewardText.text);
		Assert.True(AdButton.timerAdWatched);
	}

	static AdButton Button(GameState.AdRewardType type, int quantity)
	{
		AdButton b = Make("Ad " + type, typeof(Image), typeof(Button), typeof(AdButton)).GetComponent<AdButton>();
		b.rewardType = type;
		b.quantity = quantity;
		return b;
	}

	static bool Greyed(AdButton b)
	{
		return !b.GetComponent<Button>().interactable && b.GetComponent<Image>().color.a == 0.5f;
	}

	[Fact]
	public void AdButtonShowsItsRewardAndGreysOutWhenNoAdCanBeWatched()
	{
		Make("Managers", typeof(AdsManagerRG));
		AdButton hp = Button(GameState.AdRewardType.hp_refill, 25), timer = Button(GameState.AdRewardType.timer_refill, 30);
		AdButton cash = Button(GameState.AdRewardType.additional_cash, 40), grenade = Button(GameState.AdRewardType.grenade_buy, 3);
		Loop.Step();
		Assert.Equal(new[] { "+25%", "+30s", "+40%", "+3" }, new[] { hp, timer, cash, grenade }.Select(b => b.quantityText.text));
		// No timer runs outside a hostage or bomb mission: no time can be bought.
		Assert.True(Greyed(timer));
		Assert.False(Greyed(hp));
		// A button greys out once its ad is watched; while ads are ready it comes back, save the end screen's extra cash.
		grenade.WatchAd();
		cash.DisableButton();
		Assert.True(Greyed(grenade));
		Loop.Step();
		Assert.False(Greyed(grenade));
		Assert.True(Greyed(cash));
	}

	[Fact]
	public void SchedulerShowsTheAdButtonOfWhatRunsLow()
	{
		Make("Managers", typeof(AdsManagerRG));
		GameObject[] buttons = new[] { GameState.AdRewardType.ammo_refill, GameState.AdRewardType.timer_refill, GameState.AdRewardType.hp_refill, GameState.AdRewardType.armor_buy }
			.Select(t => Button(t, 1).gameObject).ToArray();
		AdButtonScheduling scheduler = Make("AdButtons", typeof(AdButtonScheduling)).GetComponent<AdButtonScheduling>();
		scheduler.adButtons = buttons;
		Func<bool[]> shown = () => buttons.Select(b => b.activeSelf).ToArray();
		scheduler.TriggerLowHealth();
		Loop.Step();
		Assert.Equal(new[] { false, false, true, false }, shown());
		// Low ammo comes before low health; time runs low only while a timer runs.
		scheduler.TriggerLowAmmo();
		scheduler.TriggerLowTime();
		Loop.Step();
		Assert.Equal(new[] { true, false, false, false }, shown());
		Assert.False(scheduler.timeLow);
		scheduler.UnTriggerLowAmmo();
		Loop.Step();
		Assert.Equal(new[] { false, false, true, false }, shown());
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
			"click AdRewardPopup.HidePopup", "click armorHUDAdButton.WatchAd", "wait 0.5", "screen", "prefs"));
		string[] s = Play.Screens(output);
		// The HUD offers ammo first, and an armor while none is owned.
		Assert.Contains("ammoCounter: 30 / 120", s[0]);
		Assert.Contains("AmmoAdQuantity: +25", s[0]);
		Assert.Contains("ArmorHUDAdQuantity: +1", s[0]);
		// The popup stops the game until the player closes it.
		Assert.Contains("rewardText: Ammo +25\n", s[1]);
		Assert.Contains(s[1].Split('\n').First(l => l.StartsWith("levelTimeText")) + "\n", s[2]);
		Assert.Contains("rewardText: Ammo +25\n", s[2]);
		Assert.Contains("ammoCounter: 30 / 145", s[3]);
		Assert.DoesNotContain("rewardText", s[3]);
		// The armor is put on at once.
		Assert.DoesNotContain("ArmorHUDAdQuantity", s[3]);
		Assert.Contains("HasArmor = 0", s[3]);
	}

	[Fact]
	public void AWinShowsAnInterstitialUnlessAdsAreRemovedAndOffersExtraCash()
	{
		string output = Play.RunIn(Saved("currentLevel = 1", "MissionsCompleted = 3", "autofire = 1"), Mission("wait 12", "click ExtraCashAd.WatchAd", "screen", "wait 3.1", "screen", "prefs"));
		string[] s = Play.Screens(output);
		Assert.Contains("Ad played: video", output);
		// Half the mission's 65 cash again.
		Assert.Contains("ExtraCashAdQuantity: +50%", s[0]);
		Assert.Contains("rewardText: Cash +32", s[0]);
		Assert.Contains("totalCahsOnSuccessText: 97", s[0]);
		Assert.DoesNotContain("rewardText", s[1]);
		Assert.Contains("StatstotalCash = 197", s[1]);
		string noAds = Play.RunIn(Saved("currentLevel = 1", "MissionsCompleted = 3", "autofire = 1", "NoAds = 1"), Mission("wait 12", "prefs"));
		Assert.Contains("missionsSucceeded = 1", noAds);
		Assert.DoesNotContain("Ad played", noAds);
	}

	[Fact]
	public void StoreListsProductsAndOwnedFlagsAndAnswersAPurchaseUnpaid()
	{
		string output = Play.RunIn(Saved("NoAds = 1", "MissionsCompletedLegendary = 7"), "wait 4", "click IAP.ShowIAPMenu", "screen",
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

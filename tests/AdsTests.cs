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

	static void Wait(float seconds)
	{
		for (float t = 0f; t < seconds; t += Loop.FrameTime)
			Loop.Step();
	}

	static void Watch(GameState.AdRewardType type, int quantity)
	{
		AdsManagerRG.Instance.UnityShowRewardedAd(type, "rewardedVideo", quantity);
		Loop.Step();
	}

	[Fact]
	public void InGameRewardsGoToTheRunningMission()
	{
		GameState.GetInstance.currentMission = GameState.AllMissions.k_JungleNight_First;
		GameState.GetInstance.primaryWeapon = GameState.AllGuns.M1911;
		PlayerPrefs.SetInt("currentLevel", 3);
		GameStatisticsManager stats = Make("Managers", typeof(GameStatisticsManager), typeof(AdsManagerRG)).GetComponent<GameStatisticsManager>();
		stats.missionCashOnSuccess = new[] { 65, 70, 75 };
		AdRewardPopup popup = Make("AdRewardPopup", typeof(AudioSource), typeof(AdRewardPopup)).GetComponent<AdRewardPopup>();
		GUIManagerInGame gui = Make("GUIManagerInGame", typeof(AudioSource), typeof(GUIManagerInGame)).GetComponent<GUIManagerInGame>();
		gui.enabled = false;
		GameObject player = Make("Player", typeof(FPSPlayer));
		player.tag = "Player";
		FPSPlayer fps = player.GetComponent<FPSPlayer>();
		gui.playerObj = player;
		WeaponBehavior gun = Make("Weapons", typeof(PlayerWeapons)).GetComponent<PlayerWeapons>().weaponOrder[(int)GameState.AllGuns.M1911].GetComponent<WeaponBehavior>();
		GameState.GetInstance.currentWeapon = GameState.AllGuns.M1911;
		Loop.Step();
		int grenades = PlayerPrefs.GetInt("Grenades"), armor = PlayerPrefs.GetInt("HasArmor"), cash = stats.totalCash;

		Watch(GameState.AdRewardType.grenade_buy, 2);
		Assert.Equal(grenades + 2, PlayerPrefs.GetInt("Grenades"));
		Assert.Equal("Grenade +2", popup.rewardText.text);
		Watch(GameState.AdRewardType.armor_buy, 2);
		Assert.Equal(armor + 2, PlayerPrefs.GetInt("HasArmor"));
		Watch(GameState.AdRewardType.armor_equip, 1);
		Assert.True(fps.armorPoints > 0f);
		// additional_cash: a share (in %) of the mission's success cash, added to what the end screen counts.
		gui.randomCash = 75;
		Watch(GameState.AdRewardType.additional_cash, 40);
		Assert.Equal(cash + 30, stats.totalCash);
		Assert.Equal("105", gui.totalCahsOnSuccessText.text);
		// hp_refill: a share (in %) of the mission's player health.
		fps.hitPoints = fps.maximumHitPoints / 2f;
		Watch(GameState.AdRewardType.hp_refill, 25);
		Assert.Equal(fps.maximumHitPoints * 0.75f, fps.hitPoints, 0);
		Assert.Equal("Health +25%", popup.rewardText.text);
		gun.ammo = 0;
		gun.bulletsLeft = 1;
		Watch(GameState.AdRewardType.ammo_refill, 25);
		Assert.Equal(25, gun.ammo);
		Assert.Equal(gun.bulletsPerClip, gun.bulletsLeft);
		Assert.Equal("Ammo +25", popup.rewardText.text);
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
		string data = Play.NewDataFolder();
		File.WriteAllLines(Path.Combine(data, "PlayerPrefs.txt"), new[] { "firstTimeLanguage = 1", "firstTimeLoaded = 1", "StatstotalMedals = 10", "StatstotalCash = 100" }
			.Concat(prefs).Select(p => p.Replace(" = ", "\tint\t")));
		return data;
	}

	static string[] Screens(string output)
	{
		return output.Split("scene: ").Skip(1).ToArray();
	}

	[Fact]
	public void RewardedAdsInTheMenuGiveMedalsCashAndTheNextMission()
	{
		string output = Play.RunIn(Saved(), "wait 4", "click IAP.ShowIAPMenu", "screen", "click FreeMedals.WatchAd", "screen", "wait 3.1", "screen",
			"click FreeCash.WatchAd", "wait 3.1", "key Escape", "click GUIManager.ShowMapGui", "wait 1", "click LevelManager.SelectChapter 0", "screen",
			"click GUIManager.WatchVideoForMission", "wait 1", "screen", "prefs");
		string[] s = Screens(output);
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

	[Fact]
	public void StoreListsProductsAndOwnedFlagsAndAnswersAPurchaseUnpaid()
	{
		string output = Play.RunIn(Saved("NoAds = 1", "MissionsCompletedLegendary = 7"), "wait 4", "click IAP.ShowIAPMenu", "screen",
			"click IAP.PurchaseItemButton com.dorradexgames.battlefield.noads", "click IAP.PurchaseItemButton com.dorradex.games.starterpack", "screen", "prefs");
		string[] s = Screens(output);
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

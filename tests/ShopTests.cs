// The weapon shop, the older shop screens and the first-run tutorial (issue 5), typed into the start command, and the
// purchase rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// A player past the first-run tutorial: the pistol (primary) and the shotgun (secondary) bought in the shop.
	static readonly string[] Trained = { "firstTimeLanguage = 1", "firstTimeLoaded = 1", "ShopTutorial = 1", "TrainingDone = 1",
		"TutorialComplete = 1", "WeaponPurchasedM1911 = 1", "WeaponLevelM1911 = 1", "WeaponPurchasedShotgun = 1",
		"WeaponLevelShotgun = 1", "primaryWeaponGun = 1", "secWeaponGun = 4" };

	[Fact]
	public void WeaponShopListsPreviewsBuysUpgradesAndEquips()
	{
		string output = Play.RunIn(Play.Saved(Trained.Append("StatstotalCash = 2000").ToArray()), "wait 4", "click GUIManager.showWeapons", "screen",
			"click ShopManagerNew.NextWeapon", "click ShopManagerNew.NextWeapon", "click ShopManagerNew.ConfirmPurchasePopup", "screen",
			"click ShopManagerNew.Purchase", "click ShopManagerNew.SelectSecondary", "click ShopManagerNew.PreviousWeapon", "screen",
			"click ItemCard(Clone)[0]", "click ShopManagerNew.ConfirmPurchasePopup", "click ShopManagerNew.Purchase",
			"click ShopManagerNew.ConfirmGrenadeUpgrade", "click ShopManagerNew.Purchase",
			"click ItemCard(Clone)[1]", "click ShopManagerNew.ConfirmPurchasePopup", "click ShopManagerNew.Purchase", "screen", "prefs");
		string[] s = Play.Screens(output);
		// The cards: each gun's name, its price until it is bought, the equipped ones marked; the preview shows the first.
		Assert.Contains("gunName: M1911\nselectionText: Primary\ngunName: Shotgun\nselectionText: Secondary\ngunName: MP-5\ngunPrice: 1200\n", s[0]);
		Assert.Contains("gunName: Grenade\ngunPrice: 100\ngunName: Armor\ngunPrice: 200", s[0]);
		Assert.Contains("PreviewName: M1911\nPreviewPrice: 150\nupgradeText: Upgrade", s[0]);
		Assert.Contains("PreviewName: MP-5\nPreviewPrice: 1200\nbuyText: Buy", s[1]);
		Assert.Contains("BuyPopupLabel: Buy this item?", s[1]);
		// Bought, the MP-5 became primary; made secondary, it swapped places with the shotgun.
		Assert.Contains("ShopCash: 800", s[2]);
		Assert.Contains("PreviewName: Shotgun", s[2]);
		Assert.Contains("gunName: M1911\ngunName: Shotgun\nselectionText: Primary\ngunName: MP-5\nselectionText: Secondary", s[2]);
		Assert.Contains("ShopCash: 200\nShopGrenades: 1\nShopArmor: 1", s[3]);
		foreach (string pref in new[] { "WeaponPurchasedMp5 = 1", "WeaponLevelMp5 = 1", "primaryWeaponGun = 4", "secWeaponGun = 2",
			"Grenades = 1", "GrenadeLevel = 2", "HasArmor = 1", "StatstotalCash = 200" })
			Assert.Contains(pref + "\n", output);
	}

	[Fact]
	public void OlderShopScreensBuyAndEquipThroughTheirOwnKeys()
	{
		string output = Play.RunIn(Play.Saved(Trained.Append("StatstotalMedals = 600").ToArray()), "wait 4", "click GUIManager.showWeapons",
			// ClickCheck's cards: buy the MP-5 and make it primary, the pistol secondary, then the MP-5 secondary (a swap).
			"click GunCard(Clone)[1]", "click ClickCheck.ConfirmPurchasePopup true", "screen", "click ClickCheck.Purchase", "click ClickCheck.SelectPrimary",
			"click GunCard(Clone)[0]", "click ClickCheck.ConfirmPurchasePopup true", "click ClickCheck.Purchase", "click ClickCheck.SelectSecondary",
			"click GunCard(Clone)[1]", "click ClickCheck.SelectSecondary", "click GunCard(Clone)[12]", "click ClickCheck.UpgradeArmor", "screen", "prefs",
			// ShopManager's carousel: scroll on, unlock the AK-47 (it is equipped), the grenade, then a gun too dear.
			"click ShopManager.GunSetup 1", "click ShopManager.UnlockGun 2", "screen", "click ShopManager.ConfirmPurchase",
			"click ShopManager.UnlockGun 11", "click ShopManager.ConfirmPurchase", "click ShopManager.UnlockGun 10", "screen", "prefs");
		string[] s = Play.Screens(output);
		Assert.Contains("previewText: MP-5", s[0]);
		Assert.Contains("BuyPopupLabel: Buy this item?", s[0]);
		Assert.Contains("armorUpgradePrice: Upgrade 200", s[1]);
		string[] prefs = output.Split("AlreadySeen = 1");
		foreach (string pref in new[] { "weapon0 = 1", "weapon1 = 1", "primaryWeaponGun = 1", "secWeaponGun = 2", "ArmorUpgrade = 1", "StatstotalMedals = 350" })
			Assert.Contains(pref + "\n", prefs[1]);
		Assert.Contains("purchaseText: Are you sure you want to purchase this Item?", s[2]);
		Assert.Contains("toatlMedals: 180\ntotalGrenades: 1", s[3]);
		Assert.Contains("NotEnoughMedalsLabel: Not enough medals", s[3]);
		foreach (string pref in new[] { "weapon2 = 1", "secWeapon = 2", "secWeaponGun = 3", "Grenades = 1", "StatstotalMedals = 180" })
			Assert.Contains(pref + "\n", prefs[2]);
	}

	// The older carousel moves one gun's distance a press.
	[Fact]
	public void TheCarouselScrollsOneGunAPress()
	{
		Game game = Boot(Trained);
		try
		{
			ShopManager shop = UnityEngine.Object.FindObjectOfType<ShopManager>();
			shop.dist = 100f;
			game.Do("click ShopManager.GunSetup 1");
			game.Do("wait 1");
			Assert.Equal(100f, shop.contentWeapons.offsetMin.x, 1);
		}
		finally
		{
			game.Do("quit");
		}
	}

	[Fact]
	public void FirstRunLeadsThroughTheShopIntoTrainingAndThenOpensTheMenu()
	{
		string data = Play.Saved("firstTimeLanguage = 1");
		string first = Play.RunIn(data, "wait 4", "click GUIManager.showWeapons", "click WeaponCard(Clone)[2]", "click ShopManagerNew.NextWeapon",
			"click GUIManager.BackFromWeapons", "screen", "click WeaponCard(Clone)[0]", "click ShopManagerNew.ConfirmPurchasePopup",
			"click WeaponCard(Clone)[1]", "click ShopManagerNew.ConfirmPurchasePopup", "screen", "wait 0.5", "screen", "prefs",
			// The training played to its end: its targets shot, its soldiers killed by two grenades; then the menu's missions.
			"wait 3", "send Target1 ApplyDamage 30", "send Target2 ApplyDamage 30", "send Target3 ApplyDamage 30", "click InputControl.GrenadeThrow",
			"wait 4", "click InputControl.GrenadeThrow", "wait 8", "screen", "click GUIManagerInGame.Menu", "wait 2", "click GUIManager.ShowMapGui", "wait 1", "prefs");
		string[] s = Play.Screens(first);
		// Only the pistol's card answers first: the other card, the arrows and the back button do nothing.
		Assert.Contains("PreviewName: M1911\nPreviewPrice: 300\nbuyText: Buy", s[0]);
		// The pistol and the shotgun bought and equipped, the training mission's intro opens and hands over to it.
		Assert.StartsWith("MissionIntro", s[1]);
		Assert.Contains("LOADING MISSION", s[1]);
		Assert.StartsWith("Tutorial", s[2]);
		foreach (string pref in new[] { "ShopTutorial = 1", "WeaponPurchasedM1911 = 1", "WeaponPurchasedShotgun = 1", "primaryWeaponGun = 1", "secWeaponGun = 4" })
			Assert.Contains(pref + "\n", s[2]);
		// The training won is saved as done; the menu then leads to the missions, which opens it all.
		Assert.Contains("hintOnSuccess: ", s[3]);
		Assert.Contains("TrainingDone = 1\n", s[3]);
		Assert.Contains("TutorialComplete = 1\n", s[3]);
		string again = Play.RunIn(data, "wait 4", "click GUIManager.showWeapons", "click ShopManagerNew.NextWeapon", "screen", "prefs");
		Assert.StartsWith("Menu 1", Play.Screens(again)[0]);
		Assert.Contains("PreviewName: Shotgun", again);
		Assert.Contains("WeaponPurchasedM1911 = 1\n", again);
	}

	// Rules the jobs rest on.

	[Fact]
	public void APurchaseIsPaidInItsOwnCurrencyAndAnUpgradeInItsUpgradeCurrency()
	{
		Game game = Boot(Trained.Concat(new[] { "StatstotalCash = 1000", "StatstotalMedals = 100", "GrenadeLevel = 2" }).ToArray());
		try
		{
			ShopManagerNew shop = Shop(game);
			shop.PreviewScrollItem(shop.scrollItems.Single(i => i.key == "M1911S"));
			shop.ConfirmPurchasePopup();
			shop.Purchase();
			Assert.Equal(new[] { 1000, 60 }, Balance());
			// The second grenade level sells for cash and upgrades for medals.
			shop.PreviewSelectedGrenade();
			shop.ConfirmPurchasePopup();
			shop.Purchase();
			Assert.Equal(new[] { 880, 60 }, Balance());
			shop.ConfirmGrenadeUpgrade();
			shop.Purchase();
			Assert.Equal(new[] { 880, 40 }, Balance());
			Assert.Equal(3, PlayerPrefs.GetInt("GrenadeLevel"));
			Assert.Equal(1, PlayerPrefs.GetInt("WeaponPurchasedM1911S"));
		}
		finally
		{
			game.Do("quit");
		}
	}

	[Fact]
	public void TooLittleCurrencyBuysNothingAndTheRewardAdMakesItUp()
	{
		Game game = Boot(Trained.Append("StatstotalCash = 1000").ToArray());
		try
		{
			ShopManagerNew shop = Shop(game);
			shop.PreviewScrollItem(shop.scrollItems.Single(i => i.key == "Mp5"));
			shop.ConfirmPurchasePopup();
			Assert.True(shop.notEnoughMedals.activeSelf);
			Assert.False(shop.confirmPurchase.activeSelf);
			Assert.True(shop.cashButtonsInPopup[0].activeSelf);
			shop.Purchase();
			Assert.Equal(0, PlayerPrefs.GetInt("WeaponPurchasedMp5"));
			shop.ShowRewardedAdIfAvailable();
			game.Do("wait 1");
			Assert.False(shop.notEnoughMedals.activeSelf);
			Assert.Equal(1250, Balance()[0]);
			shop.ConfirmPurchasePopup();
			Assert.True(shop.confirmPurchase.activeSelf);
			shop.Purchase();
			Assert.Equal(new[] { 50, 0 }, Balance());
			Assert.Equal(1, PlayerPrefs.GetInt("WeaponPurchasedMp5"));
		}
		finally
		{
			game.Do("quit");
		}
	}

	[Fact]
	public void UpgradesRaiseTheStatsAndLevelUpToTheMaximum()
	{
		Game game = Boot(Trained.Concat(new[] { "StatstotalCash = 1000", "GrenadeLevel = 3" }).ToArray());
		try
		{
			ShopManagerNew shop = Shop(game);
			WeaponScrollItem pistol = shop.scrollItems[0];
			Assert.Equal(new[] { 25f, 15f, 60f }, new[] { pistol.damage, pistol.range, pistol.accuracy });
			Assert.Equal(25f / 120f, shop.damageSlider.fillAmount, 3);
			shop.ConfirmPurchasePopup();
			Assert.True(shop.confirmUpgrade.activeSelf);
			Assert.Equal("5", shop.damageNumUpgrade.text);
			for (int i = 0; i < 3; i++)
			{
				shop.ConfirmPurchasePopup();
				shop.Purchase();
			}
			Assert.Equal(4, PlayerPrefs.GetInt("WeaponLevelM1911"));
			Assert.Equal(new[] { 40f, 27f, 69f }, new[] { pistol.damage, pistol.range, pistol.accuracy });
			Assert.Equal(4, shop.weaponLevelImages.Count(o => o.activeSelf));
			Assert.False(shop.buyButton.activeSelf);
			Assert.Equal(550, Balance()[0]);
			// The upgrade's glow plays once, then its state's behaviour puts it away.
			Assert.True(shop.gunGlow.gameObject.activeSelf);
			game.Do("wait 1.1");
			Assert.False(shop.gunGlow.gameObject.activeSelf);
			shop.PreviewSelectedGrenade();
			Assert.False(shop.gAUpgradeButton.activeSelf);
		}
		finally
		{
			game.Do("quit");
		}
	}

	static ShopManagerNew Shop(Game game)
	{
		game.Do("click GUIManager.showWeapons");
		return GUIManager.Instance.GetComponent<ShopManagerNew>();
	}

	// Cash and medals, as saved.
	static int[] Balance()
	{
		return new[] { PlayerPrefs.GetInt("StatstotalCash"), PlayerPrefs.GetInt("StatstotalMedals") };
	}

	// The start, in this process, run up to the menu.
	static Game Boot(params string[] prefs)
	{
		Game game = new Game(Play.Saved(prefs), Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Table"), "*.txt").OrderBy(f => f, StringComparer.Ordinal).ToArray());
		game.Start();
		game.Do("wait 4");
		return game;
	}
}

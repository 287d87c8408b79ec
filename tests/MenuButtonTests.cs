// The main menu pressed as a player presses it (issue 19): its buttons and the tutorial's locks, the guns the weapon
// shop equipped across a restart, and the settings' language label.
using System.Linq;
using Xunit;

public class MenuButtonTests
{
	/// <summary>
	/// Prefs of a player who is past the language pick, the first-run grant, the shop tutorial and
	/// the training; the tests add these to their own prefs, or use them alone.
	/// </summary>
	static readonly string[] Trained = { "firstTimeLanguage = 1", "firstTimeLoaded = 1", "ShopTutorial = 1", "TrainingDone = 1", "TutorialComplete = 1" };

	[Fact]
	public void ALockedMenuButtonRefusesANewPlayerAndAnOpenOneAnswers()
	{
		// A player who has only picked a language presses Play and then Stats: screen s[0] shows
		// neither the mission list's title nor the stats' kills label, so both were refused. The
		// weapon shop still opens, on the M1911, and TutorialComplete is never saved.
		string fresh = Play.RunIn(Play.Saved("firstTimeLanguage = 1"), "wait 4", "click MenuPlay", "click MenuStats", "wait 1", "screen",
			"click MenuWeapons", "wait 1", "screen", "prefs");
		string[] s = Play.Screens(fresh);
		Assert.DoesNotContain("titleText", s[0]);
		Assert.DoesNotContain("KillsLabel", s[0]);
		Assert.Contains("PreviewName: M1911", s[1]);
		Assert.DoesNotContain("TutorialComplete = 1\n", fresh);
		string returning = Play.RunIn(Play.Saved(Trained), "wait 4", "click MenuPlay", "wait 1", "screen");
		Assert.Contains("titleText: SELECT MISSION", returning);
	}

	[Fact]
	public void GunsEquippedInTheShopStayEquippedAfterARestart()
	{
		// The first run steps two weapons forward, confirms, buys and sets a secondary. The second
		// run, on the same data folder, shows and saves what the first left behind.
		string data = Play.Saved(new[] { "WeaponPurchasedM1911 = 1", "WeaponPurchasedShotgun = 1", "primaryWeaponGun = 1", "secWeaponGun = 4",
			"StatstotalCash = 2000" }.Concat(Trained).ToArray());
		Play.RunIn(data, "wait 4", "click MenuWeapons", "click ShopManagerNew.NextWeapon", "click ShopManagerNew.NextWeapon",
			"click ShopManagerNew.ConfirmPurchasePopup", "click ShopManagerNew.Purchase", "click ShopManagerNew.SelectSecondary");
		string again = Play.RunIn(data, "wait 4", "click MenuWeapons", "screen", "prefs");
		Assert.Contains("gunName: Shotgun\nselectionText: Primary\ngunName: MP-5\nselectionText: Secondary", again);
		Assert.Contains("primaryWeaponGun = 4\n", again);
		Assert.Contains("secWeaponGun = 2\n", again);
	}

	[Fact]
	public void TheLanguageButtonShowsTheCurrentLanguage()
	{
		// Escape closes the language list before the second screen, whose labels are then in
		// French.
		string output = Play.RunIn(Play.Saved(Trained), "wait 4", "click MenuSettings", "screen", "click selectlanguageButton",
			"click SettingsManager.selectLanguage SettingsFrenchName", "key Escape", "screen");
		string[] s = Play.Screens(output);
		Assert.Contains("CurrentLanguage: English\nLanguageLabel: Language", s[0]);
		Assert.Contains("CurrentLanguage: French\nLanguageLabel: Langue", s[1]);
	}
}

/*
 * One weapon card of the shop (ShopManagerNew): the gun's picture, name, price and currency, hidden
 * once it is bought, and its Primary or Secondary mark while equipped. CalculateStats works out the
 * gun's damage, range and accuracy at its saved level (WeaponLevel<key>: 0 not bought, 1 bought,
 * one more each upgrade) as the base values plus one step per upgrade, accuracy at most 100; the
 * CalculateNextLevel methods give the same one level up.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class WeaponScrollItem : MonoBehaviour
{
	public Image gunImage;
	public Text gunName;
	public Text gunPrice;
	public GameObject medalImage;
	public GameObject cashImage;
	public Text selectionText;

	public int index;
	public string key;
	public WeaponProperties.Weapons weapon;
	public float damage;
	public float range;
	public float accuracy;

	string currency;

	public void AssignItemProperties(int _index, WeaponProperties.Weapons _weapon, Sprite gImage, string gName, string gPrice, string _currency, bool purchased, int usedGameIndex)
	{
		index = _index;
		weapon = _weapon;
		key = ((GameState.AllGuns)usedGameIndex).ToString();
		currency = _currency.ToLower();
		gunImage.sprite = gImage;
		gunName.text = gName;
		gunPrice.text = gPrice;
		AssignPurchasedProperty(purchased);
		CalculateStats();
	}

	public void AssignPurchasedProperty(bool purchased)
	{
		gunPrice.gameObject.SetActive(!purchased);
		cashImage.SetActive(!purchased && currency == "soft");
		medalImage.SetActive(!purchased && currency != "soft");
	}

	public void EnableSelection(string slot)
	{
		selectionText.text = GameState.GetInstance.GetLocalizedString(slot, LocalizationManager.CurrentLanguage);
		selectionText.gameObject.SetActive(true);
	}

	public void DisableSelection()
	{
		selectionText.gameObject.SetActive(false);
	}

	public void CalculateStats()
	{
		int level = PlayerPrefs.GetInt("WeaponLevel" + key, 0);
		damage = Stat(weapon.damage, weapon.damagePerLevel, level);
		range = Stat(weapon.range, weapon.rangePerLevel, level);
		accuracy = Mathf.Min(Stat(weapon.accuracy, weapon.accuracyPerLevel, level), 100f);
	}

	public float CalculateNextLevelDamage()
	{
		return Stat(weapon.damage, weapon.damagePerLevel, PlayerPrefs.GetInt("WeaponLevel" + key, 0) + 1);
	}

	public float CalculateNextLevelRange()
	{
		return Stat(weapon.range, weapon.rangePerLevel, PlayerPrefs.GetInt("WeaponLevel" + key, 0) + 1);
	}

	public float CalculateNextLevelAccuracy()
	{
		return Mathf.Min(Stat(weapon.accuracy, weapon.accuracyPerLevel, PlayerPrefs.GetInt("WeaponLevel" + key, 0) + 1), 100f);
	}

	// The bought gun (level 1) has the base values; each level above is one upgrade.
	static float Stat(float value, float perLevel, int level)
	{
		return value + Mathf.Max(level - 1, 0) * perLevel;
	}
}

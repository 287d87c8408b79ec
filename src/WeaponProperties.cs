/*
 * The shop's data, read once from Resources/Plists/WeaponsConfiguration: the guns on sale, keyed
 * by their GameState.AllGuns name, with price, upgrade cost and base stats, and the grenade and
 * armor upgrade levels.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// One lazily made instance holds the parsed shop data; the first GetInstance call reads the plist,
/// and later calls reuse what it read. If the file can't be read, an error is logged and the empty
/// defaults stay, so GetWeaponProperties returns null and GetWeaponName returns the key unchanged.
/// Each Get…Properties call builds a new object from the stored Hashtable entry, so callers can't
/// change the shared configuration through it.
/// </summary>
public class WeaponProperties
{
	[System.Serializable]
	public class Weapons
	{
		public string gunName;
		public int usedGameIndex;	// (int)GameState.AllGuns
		public int order;			// place in the shop's list
		public int price;
		public string currency;		// "soft" is cash, "hard" medals
		public int upgradeCost;
		public string upgradeCurrency;
		public int maxUpgrades;
		public float damage;		// at level 0, and the gain of each upgrade level
		public float range;
		public float accuracy;
		public float damagePerLevel;
		public float rangePerLevel;
		public float accuracyPerLevel;
		public Sprite gunImage;
		public Sprite gunGlow;
	}

	[System.Serializable]
	public class Grenade
	{
		public int price;
		public string currency;
		public int upgradeCost;
		public string upgradeCurrency;
	}

	[System.Serializable]
	public class Armor
	{
		public int price;
		public string currency;
		public int upgradeCost;
		public string upgradeCurrency;
	}

	//private members
	private static WeaponProperties instance = null;
	/// <summary>
	/// One Hashtable per level, in level order: level 1 is at index 0.
	/// </summary>
	private ArrayList grenadeLevels = new ArrayList();
	private ArrayList armorLevels = new ArrayList();

	//public members
	public Hashtable weaponsConfiguration = new Hashtable();

	private WeaponProperties()
	{
	}

	public static WeaponProperties GetInstance
	{
		get
		{
			if (instance == null)
			{
				instance = new WeaponProperties();
				instance.ReadDataFromPlist();
			}
			return instance;
		}
	}

	private void ReadDataFromPlist()
	{
		Hashtable root = new Hashtable();
		TextAsset file = (TextAsset)Resources.Load("Plists/WeaponsConfiguration", typeof(TextAsset));
		if (file != null && PlistManager.ParsePListFile(file.text, ref root))
		{
			// These replace the empty defaults only when the file loads and parses.
			weaponsConfiguration = root["Weapons"] as Hashtable;
			grenadeLevels = root["Grenade"] as ArrayList;
			armorLevels = root["Armor"] as ArrayList;
		}
		else
		{
			Debug.LogError("Cannot read Resources/Plists/WeaponsConfiguration");
		}
	}

	public Weapons GetWeaponProperties(string key)
	{
		Hashtable entry = weaponsConfiguration[key] as Hashtable;
		if (entry == null)
		{
			return null;
		}
		Weapons weapon = new Weapons();
		weapon.gunName = (string)entry["gunName"];
		// This value comes from the key, not from the plist: "AK47" gives 3, its place in AllGuns.
		// A key that is no AllGuns name makes Enum.Parse throw.
		weapon.usedGameIndex = (int)System.Enum.Parse(typeof(GameState.AllGuns), key);
		// ToInt and ToFloat convert whatever value type the plist parser produced, numbers or
		// numeric text.
		weapon.order = ToInt(entry["order"]);
		weapon.price = ToInt(entry["price"]);
		weapon.currency = (string)entry["currency"];
		weapon.upgradeCost = ToInt(entry["upgradeCost"]);
		weapon.upgradeCurrency = (string)entry["upgradeCurrency"];
		weapon.maxUpgrades = ToInt(entry["maxUpgrades"]);
		weapon.damage = ToFloat(entry["damage"]);
		weapon.range = ToFloat(entry["range"]);
		weapon.accuracy = ToFloat(entry["accuracy"]);
		weapon.damagePerLevel = ToFloat(entry["damagePerLevel"]);
		weapon.rangePerLevel = ToFloat(entry["rangePerLevel"]);
		weapon.accuracyPerLevel = ToFloat(entry["accuracyPerLevel"]);
		return weapon;
	}

	// Levels count from 1 (the saved GrenadeLevel / ArmorLevel); past the last, the last.
	public Grenade GetGrenadeProperties(int level)
	{
		Hashtable entry = LevelEntry(grenadeLevels, level);
		Grenade grenade = new Grenade();
		grenade.price = ToInt(entry["price"]);
		grenade.currency = (string)entry["currency"];
		grenade.upgradeCost = ToInt(entry["upgradeCost"]);
		grenade.upgradeCurrency = (string)entry["upgradeCurrency"];
		return grenade;
	}

	public Armor GetArmorProperties(int level)
	{
		Hashtable entry = LevelEntry(armorLevels, level);
		Armor armor = new Armor();
		armor.price = ToInt(entry["price"]);
		armor.currency = (string)entry["currency"];
		armor.upgradeCost = ToInt(entry["upgradeCost"]);
		armor.upgradeCurrency = (string)entry["upgradeCurrency"];
		return armor;
	}

	/// <summary>
	/// Levels count from 1, so the number of entries is also the highest level.
	/// </summary>
	public int GrenadeMaxUpdates()
	{
		return grenadeLevels.Count;
	}

	public int ArmorMaxUpdates()
	{
		return armorLevels.Count;
	}

	// The shop name of a gun given by its AllGuns name; a gun not on sale keeps that name.
	public string GetWeaponName(string key)
	{
		Hashtable entry = weaponsConfiguration[key] as Hashtable;
		return entry == null ? key : (string)entry["gunName"];
	}

	private static Hashtable LevelEntry(ArrayList levels, int level)
	{
		// The level is clamped first, so out-of-range levels never index past the list. With three
		// levels, level 0 gives index 0 and level 5 gives index 2.
		return (Hashtable)levels[Mathf.Clamp(level, 1, levels.Count) - 1];
	}

	private static int ToInt(object value)
	{
		return System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
	}

	private static float ToFloat(object value)
	{
		// Invariant culture makes text such as "1.5" parse the same on devices whose language
		// writes decimals with a comma.
		return System.Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}
}

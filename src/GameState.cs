/*
 * The game's central state, one instance made on first use: the current mission and game mode,
 * the equipped guns and the flags menus and missions share. It also answers for the game's data:
 * which scene a mission plays in, the enemy waves of each mission (Resources/Plists/LevelData),
 * the enemy presets (Resources/Plists/GameConfiguration) and localized strings.
 * A mission's number is its place in the menu's list (MissionDetails), counting from 1; the
 * endless missions come last, from 37 on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using I2.Loc;

public class GameState
{
	// A listed mission's value is its number; the states that are no listed mission lie below 1.
	public enum AllMissions
	{
		k_TimeBased = -3,
		k_Tutorial = -2,
		k_None = -1,
		nothing = 0,
		//chapter 1
		k_JungleDay_Easy = 1,
		k_JungleDay_Hostages,
		k_JungleNight_First,
		k_JungleNight_Sniper,
		k_JungleNight_Getaway,
		k_TunnelDark,
		k_TunnelBombs,
		k_PathwayToTunnel_Part1,
		k_PathwayToTunnel_Part2,
		k_CompoundDay_Gunners,
		k_CompoundDay_Bombers,
		k_CompoundNight_Boss,
		k_PathwayBackwards_Part1,
		k_PathwayBackwards_Part2,
		k_JungleDaySniper_Legendary,
		k_JungleNightStealth_Legendary,
		k_TunnelHostages_Legendary,
		k_CompoundNight_StealthHostage,
		k_CompoundNight_Documents,
		k_TunnelCollection,
		k_TunnelDestruction,
		k_PathwayRescue_Hostage,
		k_PathwayDocuments,
		k_PathwayBlockage,
		//chapter 2
		k_SeaPortFirst,
		k_SeaPortSecond,
		k_SeaPortCollection,
		k_SeaPortSniper,
		k_SeaPortEnemySnipers,
		k_SeaPortSniper2,
		k_SeaPortEnemyBazookas,
		k_SeaPortNight_CarGunners,
		k_SeaPortNight_CarProtect,
		k_SeaPortNight_Flares,
		k_SeaPortNight_Thunder,
		k_SeaPortNight_Escape,
		//chapter 3: endless
		k_JungleDay_Endless = 37,
		k_JungleNight_Endless,
		k_SeaPort_Endless,
		k_SeaPortNight_Endless
	}

	// Stored in PlayerPrefs and used as the index of PlayerWeapons.weaponOrder; 0, the knife,
	// stands for no gun chosen. After the knife they follow GunInterface.GunType's order.
	public enum AllGuns
	{
		Knife = 0,
		M1911,
		Mp5,
		AK47,
		Shotgun,
		M4,
		Sniper,
		AK47_2,
		Sniper_1,
		Shotgun_1,
		M4_3,
		Sniper_2,
		M1911S
	}

	public enum GameMode
	{
		Heroic,
		Legendary
	}

	// AdRewardPopup's rewardImages are in this order.
	public enum AdRewardType
	{
		None,
		ammo_refill,
		hp_refill,
		timer_refill,
		grenade_buy,
		armor_buy,
		armor_equip,
		IAP_cash,
		IAP_medals,
		low_currency_cash,
		low_currency_medals,
		additional_cash,
		mission_unlock,
		MAX_AD_TYPE_INDEX
	}

	// One area of an endless mission's map: its corner and the enemy packs spawned there.
	public class SectorData
	{
		public Vector3 cornerPosition;
		public ArrayList randomWaves;
	}

	//private members
	private static GameState instance = null;
	private Hashtable levelsData;

	//public members
	public AllMissions currentMission = AllMissions.nothing;
	public string currentGameMode = GameMode.Heroic.ToString();
	public string currentMissionTitle = string.Empty;
	public AllGuns primaryWeapon;
	public AllGuns secondaryWeapon;
	public AllGuns currentWeapon;
	public bool shouldFinishLevel;
	public bool isInTutorial;
	public bool openMissionScreen;

	// the heroic missions are the first chapter's; the legendary ones follow them, numbered on
	// (GUIManagerInGame counts a legendary mission as currentLevel - totalMissionsHeroic)
	public int totalMissionsHeroic
	{
		get
		{
			return MissionDetails.GetInstance.chaptersList[0].Count;
		}
	}

	// the last mission before the endless ones; as missions are numbered by their place in the
	// list, the last of them has that number
	public int lastMission
	{
		get
		{
			int count = 0;
			foreach (MissionDetails.Mission mission in MissionDetails.GetInstance.missionsList)
			{
				if ((int)mission.enumValue < (int)AllMissions.k_JungleDay_Endless)
				{
					count++;
				}
			}
			return count;
		}
	}

	public int medalsRewardAmount = 5;
	public int cashRewardAmount = 250;

	public string supportEmail = "support@example.com";
	public string otherURL = "https://www.example.com/game";
	public string googlePlayURL = "https://play.example.com/store/apps/details?id=com.example.game";
	public string appleAppStoreURL = "https://apps.example.com/app/id000000000";

	// "TerroristsProperties": enemy presets by difficulty name, and grenade presets "Grenade<n>"
	public Hashtable allGamesConfiguration;

	//methods(private)
	private GameState()
	{
		allGamesConfiguration = ReadPlist("Plists/GameConfiguration");
	}

	public static GameState GetInstance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameState();
			}
			return instance;
		}
	}

	private static Hashtable ReadPlist(string path)
	{
		Hashtable root = new Hashtable();
		TextAsset file = (TextAsset)Resources.Load(path, typeof(TextAsset));
		if (file == null || !PlistManager.ParsePListFile(file.text, ref root))
		{
			Debug.LogError("Cannot read Resources/" + path);
		}
		return root;
	}

	//public methods

	// The gameplay scene of a mission: one scene for each map, day and night apart.
	public string SceneName(int missionNumber)
	{
		AllMissions mission = (AllMissions)missionNumber;
		if (mission == AllMissions.k_Tutorial || mission == AllMissions.k_TimeBased)
		{
			return "Tutorial";
		}

		string name = mission.ToString();
		if (name.StartsWith("k_JungleNight"))
		{
			return "GamePlay1";
		}
		if (name.StartsWith("k_CompoundNight"))
		{
			return "GamePlay2";
		}
		if (name.StartsWith("k_CompoundDay"))
		{
			return "GamePlay3";
		}
		if (name.StartsWith("k_JungleDay"))
		{
			return "GamePlay4";
		}
		if (name.StartsWith("k_Tunnel"))
		{
			return "GamePlay5";
		}
		if (name.StartsWith("k_Pathway"))
		{
			return "GamePlay6";
		}
		if (name.StartsWith("k_SeaPort"))
		{
			return "GamePlay7";
		}
		// no mission: the first scene, as LevelManager's default
		return "GamePlay1";
	}

	// The mission's title in the current language; the training, no listed mission, is titled "Training".
	public string MissionName(AllMissions mission)
	{
		if (mission == AllMissions.k_Tutorial || mission == AllMissions.k_TimeBased)
		{
			return GetLocalizedString("Training", LocalizationManager.CurrentLanguage);
		}
		foreach (MissionDetails.Mission entry in MissionDetails.GetInstance.missionsList)
		{
			if (entry.enumValue == mission)
			{
				return entry.TranslateName(entry.title);
			}
		}
		return mission.ToString();
	}

	// The term's text in the language, else the term itself.
	public string GetLocalizedString(string term, string language)
	{
		TermData data = LocalizationManager.GetTermData(term);
		int index = LocalizationManager.GetAllLanguages().IndexOf(language);
		if (data != null && index >= 0 && !string.IsNullOrEmpty(data.Languages[index]))
		{
			return data.Languages[index];
		}
		return term;
	}

	// The stars earned in the listed missions in the current mode, saved as rewards<mode><number>.
	public int GetTotalStarsForCurrentMode()
	{
		int stars = 0;
		for (int number = 1; number <= MissionDetails.GetInstance.missionsList.Count; number++)
		{
			stars += PlayerPrefs.GetInt("rewards" + currentGameMode + number, 0);
		}
		return stars;
	}

	// The seaport's scene, GamePlay7, ships as two downloaded bundles (scene and resources) saved
	// in persistentDataPath; the other scenes come with the game.
	public bool CheckIsGameDownloaded(int missionNumber)
	{
		if (missionNumber < 1 || missionNumber > MissionDetails.GetInstance.missionsList.Count)
		{
			return false;
		}
		string scene = SceneName(missionNumber);
		if (scene != "GamePlay7")
		{
			return true;
		}
		string folder = Application.persistentDataPath + "/" + scene.ToLower();
		return File.Exists(folder + "scene.unity3d") && File.Exists(folder + "resources.unity3d");
	}

	// Version hashes of a mission's two bundles, as 32 hex digits.
	public string SceneHash(int missionNumber)
	{
		return BundleHash(SceneName(missionNumber).ToLower() + "scene.unity3d");
	}

	public string ResourcesHash(int missionNumber)
	{
		return BundleHash(SceneName(missionNumber).ToLower() + "resources.unity3d");
	}

	private string BundleHash(string bundleName)
	{
		byte[] hash = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(bundleName + CurrentBundleVersion.version));
		return System.Convert.ToHexString(hash).ToLower();
	}

	// A mission's level data: "Terrorists", its waves, each a list of enemies (difficulty, position
	// and the optional keys GameController reads).
	public Hashtable GetLevelData(string missionName)
	{
		return GetLevelsData()[missionName] as Hashtable;
	}

	public Hashtable GetLevelDataTutorial()
	{
		return GetLevelData(AllMissions.k_Tutorial.ToString());
	}

	// An endless mission's sectors, each with its corner and the packs of enemies to pick from.
	public List<SectorData> GetEndlessData(string missionName)
	{
		List<SectorData> sectors = new List<SectorData>();
		Hashtable level = GetLevelData(missionName);
		if (level == null)
		{
			return sectors;
		}
		foreach (Hashtable entry in (ArrayList)level["Sectors"])
		{
			SectorData sector = new SectorData();
			sector.cornerPosition = ParseVector3((string)entry["cornerPosition"]);
			sector.randomWaves = (ArrayList)entry["randomWaves"];
			sectors.Add(sector);
		}
		return sectors;
	}

	private Hashtable GetLevelsData()
	{
		if (levelsData == null)
		{
			levelsData = ReadPlist("Plists/LevelData");
		}
		return levelsData;
	}

	// "x,y,z", with or without brackets: "(1.5, 0, -2)".
	public Vector3 ParseVector3(string text)
	{
		string[] parts = text.Trim('(', ')', ' ').Split(',');
		return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture),
		                   float.Parse(parts[1], CultureInfo.InvariantCulture),
		                   float.Parse(parts[2], CultureInfo.InvariantCulture));
	}

	// The missions HostageManager runs.
	public bool IsHostageMission()
	{
		return currentMission == AllMissions.k_JungleDay_Hostages ||
		       currentMission == AllMissions.k_TunnelHostages_Legendary ||
		       currentMission == AllMissions.k_CompoundNight_StealthHostage ||
		       currentMission == AllMissions.k_PathwayRescue_Hostage;
	}

	public bool IsNightMission()
	{
		return currentMission.ToString().Contains("Night") || currentMission == AllMissions.k_TunnelDark;
	}

	// A countdown runs in the hostage missions and the bomb mission, so a timer reward can apply.
	public bool TimerAvailable()
	{
		return IsHostageMission() || currentMission == AllMissions.k_TunnelBombs;
	}

	// The gun of a GunInterface.GunType number.
	public AllGuns GetGun(int gunType)
	{
		return (AllGuns)(gunType + 1);
	}

	// The gun's place in the shop cards' order (GunInterface.GunType); the knife and the silenced
	// pistol, which have no card, show the pistol's.
	public int GetIndex(AllGuns gun)
	{
		if (gun == AllGuns.Knife || gun == AllGuns.M1911S)
		{
			return 0;
		}
		return (int)gun - 1;
	}
}

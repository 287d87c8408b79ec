/*
 * Sends Unity Analytics custom events for missions, weapons, purchases, achievements, ads,
 * tutorial steps and funnels, all through one lazily created shared instance. Most methods read
 * the current mission and equipped weapons from GameState and WeaponProperties at the moment they
 * are called. Each builds an event name by concatenating those values, attaches a small parameter
 * dictionary, calls Analytics.CustomEvent, and can echo a Debug.Log line. Because names embed
 * runtime values, each mission, weapon or upgrade level becomes its own distinct event, and
 * elapsed times are sent as text buckets rather than raw numbers.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsManager {

	private static AnalyticsManager instance = null;
	/// <summary>
	/// Controls only the Debug.Log echoes and never the analytics calls; nothing in this class sets
	/// it to false.
	/// </summary>
	private bool showTestLogs = true;

	private AnalyticsManager() {}

	/// <summary>
	/// Creates the single instance the first time it is accessed and sends the parameterless
	/// appLaunch event at that same moment, so the appLaunch event is recorded whenever some code
	/// first touches GetInstance.
	/// </summary>
	public static AnalyticsManager GetInstance {
		get {
			if (instance == null) {
				instance = new AnalyticsManager();
                // for the first time launchr
                UnityEngine.Analytics.Analytics.CustomEvent("appLaunch");
			}
			return instance;
		}
	}

	// Analytics Events methods

    // 2. Primary and secondary weapons Used
    public void WeaponUsed () {
		// The weapon enum values are converted to strings and mapped to display names, and those
		// names become part of the event names below.
		string primaryWeaponName = WeaponProperties.GetInstance.GetWeaponName (GameState.GetInstance.primaryWeapon.ToString());
		string secondaryWeaponName = WeaponProperties.GetInstance.GetWeaponName (GameState.GetInstance.secondaryWeapon.ToString());
		string missionName = GameState.GetInstance.MissionName (GameState.GetInstance.currentMission);
		
		// For example, a primary weapon named Rifle gives the event Primary_Rifle_used, so each
		// weapon is a separate event that carries the mission as its parameter.
		string eventNamePrimary = "Primary_" + primaryWeaponName + "_used";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Mission", missionName);

		UnityEngine.Analytics.Analytics.CustomEvent(eventNamePrimary, parameters);
		
		string eventNameSecondary = "Secondary_" + secondaryWeaponName + "_used";
		
		// A new dictionary is built for the secondary event instead of reusing the first one.
		parameters = new Dictionary<string,object>();
		parameters.Add ("Mission", missionName);

		UnityEngine.Analytics.Analytics.CustomEvent(eventNameSecondary, parameters);


		if (showTestLogs) {
			Debug.Log ("WeaponUsedPrimary = " + primaryWeaponName + " Secondary = " + secondaryWeaponName + " Mission = " + missionName);
		}
	}
	
	// 3 Mission started
	public void MissionStart() {
		// MissionStart, MissionComplete and MissionFail all use the event name
		// Mission_<name>_status and differ only in the Status value (start, complete or fail), so
		// the three outcomes of a mission fall under one event.
		string missionName = GameState.GetInstance.MissionName (GameState.GetInstance.currentMission);
		string eventName = "Mission_" + missionName + "_status";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Status", "start");

		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);

		if (showTestLogs) {
			Debug.Log ("MissionStart = " + missionName);
		}
	}

	// 3 Mission completed
	public void MissionComplete() {
		string missionName = GameState.GetInstance.MissionName (GameState.GetInstance.currentMission);
		string eventName = "Mission_" + missionName + "_status";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Status", "complete");
		
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
		
		if (showTestLogs) {
			Debug.Log ("MissionComplete = " + missionName);
		}
	}

	// 3 Mission failed
	public void MissionFail() {
		string missionName = GameState.GetInstance.MissionName (GameState.GetInstance.currentMission);
		string eventName = "Mission_" + missionName + "_status";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Status", "fail");
		
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
		
		if (showTestLogs) {
			Debug.Log ("MissionFail = " + missionName);
		}
	}



	
	// 4. Weapon Used per Mission
	public void WeaponUsedMission () {
		string primaryWeaponName = WeaponProperties.GetInstance.GetWeaponName (GameState.GetInstance.primaryWeapon.ToString());
		string secondaryWeaponName = WeaponProperties.GetInstance.GetWeaponName (GameState.GetInstance.secondaryWeapon.ToString());
		string missionName = GameState.GetInstance.MissionName (GameState.GetInstance.currentMission);
		
		// Sends one event per mission with both weapon names as parameters, unlike WeaponUsed,
		// which sends a separate event for each weapon.
		string eventName = "Mission_" + missionName + "_weapons_used";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Primary Weapon", primaryWeaponName);
		parameters.Add ("Secondary Weapon", secondaryWeaponName);

		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
		
		if (showTestLogs) {
			Debug.Log ("WeaponUsedMission Primary = " + primaryWeaponName + " Secondary = " + secondaryWeaponName + " Mission = " + missionName);
		}
	}


	// 5. Mission Completion Times
	public void MissionCompleteTime(int time) {
		// The time argument is bucketed by GetTimeWindow, so 45 is sent as [31-60]; the units are
		// whatever the caller passes.
		string missionName = GameState.GetInstance.MissionName (GameState.GetInstance.currentMission);
		string eventName = "Mission_" + missionName + "_completion_time";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Elapsed time", GetTimeWindow (time));

		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);

		if (showTestLogs) {
			Debug.Log ("MissionCompleteTime = " + missionName + " Time = " + GetTimeWindow (time));
		}
	}
		
	
	// 6. Mission Failed Times
	public void MissionFailedTime(int time) {
		string missionName = GameState.GetInstance.MissionName (GameState.GetInstance.currentMission);
		// Uses its own _failed_time event name but the same buckets as the completion time event.
		string eventName = "Mission_" + missionName + "_failed_time";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Elapsed time", GetTimeWindow(time));
		
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
		
		
		if (showTestLogs) {
			Debug.Log ("MissionFailedTime = " + missionName + " Time = " + GetTimeWindow (time));
		}
	}

	// Time window generator
	private string GetTimeWindow(int _time) {
		// Checks the upper bounds in ascending order and keeps the first one that holds, so each
		// bound is inclusive: 10 gives [0-10], 11 gives [11-30], 2000 gives [1201-2000] and 2001
		// gives >2000. Zero and negative values land in [0-10], and one of the branches below
		// always replaces this initial value.
		string window = ">2000";
		if (_time <= 10) {
			window = "[0-10]";
		}
		else if (_time <= 30) {
			window = "[11-30]";
		} 
		else if (_time <= 60) {
			window = "[31-60]";
		}
		else if (_time <= 150) {
			window = "[61-150]";
		}
		else if (_time <= 250) {
			window = "[151-250]";
		}
		else if (_time <= 350) {
			window = "[251-350]";
		}
		else if (_time <= 450) {
			window = "[351-450]";
		}
		else if (_time <= 600) {
			window = "[451-600]";
		}
		else if (_time <= 800) {
			window = "[601-800]";
		}
		else if (_time <= 1200) {
			window = "[801-1200]";
		}
		else if (_time <= 2000) {
			window = "[1201-2000]";
		}
		else {
			window = ">2000";
		}
		return window;
	}

	// 20. Weapon buying event
	public void WeaponBuy(string name) {
		// All weapon purchases share one event name, and the weapon is identified by the Weapon
		// Name parameter.
		string eventName = "Weapon_buy";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Weapon Name", name);
		
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
		
		
		if (showTestLogs) {
			Debug.Log ("WeaponBuy = " + name);
		}
	}


	// 21. Weapon upgrades event
	public void WeaponUpgrade(string name, int level) {
		// Sends two events, a generic upgrade event and a level-specific one; level 3 gives
		// Weapon_upgraded_level_3, and both carry the weapon name.
		string eventName = "Weapon_upgraded";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Weapon Name", name);
		
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
		
		string eventNameLevel = "Weapon_upgraded_level_" + level;
		
		parameters = new Dictionary<string,object>();
		parameters.Add ("Weapon Name", name);
		
		UnityEngine.Analytics.Analytics.CustomEvent(eventNameLevel, parameters);
		
		
		if (showTestLogs) {
			Debug.Log ("WeaponUpgrade = " + name + " Level = " + level);
		}
		
	}


	// Total Players Killed
	public void PlayerKilled() {
		// Player deaths are counted under a single Player_killed event with the mission as a
		// parameter, not a per-mission event name.
		string missionName = GameState.GetInstance.MissionName (GameState.GetInstance.currentMission);
		string eventName = "Player_killed";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Mission Name", missionName);

		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);

		if (showTestLogs) {
			Debug.Log ("PlayerKilled = " + missionName);
		}
	}

	// Total Tutorial skipped
	public void TutoriaSkipped() {
		string eventName = "Tutorial_skipped";
		// Sent with no parameters and, unlike the other events here, with no debug log.
		UnityEngine.Analytics.Analytics.CustomEvent(eventName );
	}

	// Achievement Unlocked
	public void AchievementUnlocked(string achievement) {
		string eventName = "Achievement_unlocked";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Achievement", achievement);

		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
		
		if (showTestLogs) {
			Debug.Log ("AchievementUnlocked = " + achievement);
		}
	}

	// Achievement Claimed
	public void AchievementClaimed(string achievement) {
		string eventName = "Achievement_claimed";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Achievement", achievement);
		
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
		
		if (showTestLogs) {
			Debug.Log ("AchievementClaimed = " + achievement);
		}
	}

	// Watch Ad Event
	public void WatchAd(GameState.AdRewardType type) {
		string eventName = "Watch_ad";
		
		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Reward Type", type.ToString());
		
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
		
		if (showTestLogs) {
			Debug.Log ("WatchAd Reward Type = " + type.ToString());
		}
	}

		
	// Analytics for mission funnel

	public void FunnelMission() {
		// The mission enum is cast to its integer value, so a value of 2 gives
		// Funnel_start_mission_2 rather than a name-based event.
		int missionNo = (int)GameState.GetInstance.currentMission;
		
		UnityEngine.Analytics.Analytics.CustomEvent("Funnel_start_mission_" + missionNo);
		
		if (showTestLogs) {
			Debug.Log ("Funnel_start_mission_" + missionNo);
		}
	}
	
	/// <summary>
	/// Builds the event name from the step number and step name, so step 2 named Move gives
	/// Tut_2_Move; no parameters are attached.
	/// </summary>
	public void FunnelTutorialWithStep(int stepNumber, string stepName) {
		
		UnityEngine.Analytics.Analytics.CustomEvent("Tut_" + stepNumber + "_" + stepName);
		
		if (showTestLogs) {
			Debug.Log ("STEP: " + stepNumber + ", " + stepName);	
		}
	}

	public void AppLaunchedWithBundleCode() {
		// Reads the bundle code from CurrentBundleCode and sends it as the Version Code parameter
		// under a fixed event name.
		string versionCode = CurrentBundleCode.bundleCode;
		string eventName = "Version Number";

		Dictionary<string, object> parameters = new Dictionary<string,object>();
		parameters.Add ("Version Code", versionCode);

		UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);

		if (showTestLogs) {
			Debug.Log ("Version Code: " + versionCode);	
		}
	}

}

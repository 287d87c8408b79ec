/*
 * Configures the mission's objective list when a level starts and keeps the on-screen objective
 * entries in sync with it. Awake records the static instance and finds two tagged PowerUpNotifier
 * banners. Start reads the current mission from GameState, shows its name, trims missionObjectives
 * with RemoveIndices, fills the UI through UpdateStatus and schedules delayed start alerts. Other
 * code reports progress through Instance.ObjectiveCompleted, which marks an entry, flashes it on
 * the completion banner and redraws the list. UpdateStatus writes mission text into both the
 * struct and its label and then localizes each entry, so the two match after each pass.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Scene component that owns the objective array. Several methods index entries 0, 1 or 2 directly,
/// so the inspector array must still hold enough entries for the current mission after Start has
/// trimmed it.
/// </summary>
public class ObjectivesManager : MonoBehaviour
{
	/// <summary>
	/// Filled in the inspector. For many missions Start replaces it with a shorter copy, so after
	/// Start its length counts only the objectives still in play.
	/// </summary>
	[SerializeField]
	public Objectives[] missionObjectives;
	//for when an objective complete
	private PowerUpNotifier notifier;
	//show objective start info
	private PowerUpNotifier notificiationAlert;

    /// <summary>
    /// Assigned in Awake and never cleared, so it is null until some instance has woken and then
    /// points to the most recently awakened one.
    /// </summary>
    private static ObjectivesManager instance;

    public static ObjectivesManager Instance
    {
        get
        {
            return instance;
        }
    }

    private string text;

    /// <summary>
    /// Below are for the endless missions for objectives to increment and display
    /// based on every waves like D Day or N Day or JG Night or SA Night.
    /// </summary>
    //spawned enemy's count
    public int gunners, suicdeBombers, snipers, bazookas;
    //dead count
    public int gunnersDied, suicideDied, snipersDied, bazookasDied;

	//define structure type
	[System.Serializable]
	public struct Objectives
	{
		/// <summary>
		/// Source text for the objective. UpdateStatus overwrites it with the mission text and then
		/// with its localized form.
		/// </summary>
		public string objective;
		/// <summary>
		/// Scene label that displays the objective. UpdateStatus activates it and copies objective
		/// into it.
		/// </summary>
		public Text inMapObjective;
		/// <summary>
		/// Set by ObjectiveCompleted and never reset in this class. Each UpdateStatus copies it
		/// into inMapComplete.
		/// </summary>
		public bool isComplete;
		/// <summary>
		/// Toggle shown beside the label. Its isOn state is set only from isComplete.
		/// </summary>
		public Toggle inMapComplete;
	}

	/// <summary>
	/// Awake runs before Start, so both banners are resolved before Start schedules alerts.
	/// FindWithTag returns null when no object carries the tag, and the chained GetComponent call
	/// would then throw. The scene must therefore contain objects tagged Objective and
	/// Notification, each with a PowerUpNotifier.
	/// </summary>
	void Awake ()
	{
        instance = this;
		notifier = GameObject.FindWithTag ("Objective").GetComponent<PowerUpNotifier>();
		notificiationAlert = GameObject.FindWithTag ("Notification").GetComponent<PowerUpNotifier>();
	}

    public Text missionTitleText;
    public Text missionDescriptionText;

    void Start ()
	{
        // GameState supplies both the current mission enum and its display name. The same string
        // goes to the header text and to the minimap.
        string missionDescription = GameState.GetInstance.MissionName(GameState.GetInstance.currentMission);
        // Replaces any inspector reference with the first Text found on or under the object named
        // Top Content.
        missionDescriptionText = GameObject.Find("Top Content").GetComponentInChildren<Text>();

        missionDescriptionText.text = missionDescription;

        // GameObject.Find returns null when no active object is named MiniMap, and the chained
        // GetComponent call then throws.
        GameObject.Find("MiniMap").GetComponent<bl_MiniMap>().LevelName = missionDescription;

		// Drops entries the current mission does not use before the UI is built. The indices refer
		// to the inspector array, and when two entries are dropped the higher index goes first.
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst
			|| GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper
			|| GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper2
			|| GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers
			|| GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas)
			missionObjectives = RemoveIndices(missionObjectives, 2);
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Easy)
			missionObjectives = RemoveIndices(missionObjectives, 1);
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNightStealth_Legendary || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSecond)
		{
			// Removing index 2 before index 1 keeps index 1 pointing at the original second entry.
			// Starting from [A, B, C, D], removing 2 gives [A, B, D] and removing 1 then gives [A,
			// D]. The reverse order would drop B and D, leaving [A, C].
			missionObjectives = RemoveIndices(missionObjectives, 2);
			missionObjectives = RemoveIndices(missionObjectives, 1);
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss)
			missionObjectives = RemoveIndices(missionObjectives, 2);
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarProtect)
			missionObjectives = RemoveIndices(missionObjectives, 2);
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part1
			|| GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part2
			|| GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part1
			|| GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2)
		{
			// Same two-step trim, highest index first, so the remaining entries are the original
			// first and fourth onward.
			missionObjectives = RemoveIndices(missionObjectives, 2);
			missionObjectives = RemoveIndices(missionObjectives, 1);
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarGunners || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Thunder
		         || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Flares || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Escape)
		{
			// Same ordering rule as above: index 2 must go before index 1.
			missionObjectives = RemoveIndices(missionObjectives, 2);
			missionObjectives = RemoveIndices(missionObjectives, 1);
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Endless || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Endless
		         || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPort_Endless)
		{
			// Endless missions keep only the first entry plus any past the original third.
			missionObjectives = RemoveIndices(missionObjectives, 2);
			missionObjectives = RemoveIndices(missionObjectives, 1);
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Endless)
			missionObjectives = RemoveIndices(missionObjectives, 1);

        // Must run after the trimming, so that its loops cover only kept entries and the alert
        // calls below read localized strings from missionObjectives.
        UpdateStatus();
        // Schedules the opening alerts. The second argument is a delay in seconds before the
        // Notification banner shows the text. Missions not listed here get no start alert.
        if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage)
            ShowNotificiationAlert(missionObjectives[0].objective, 1);
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2)
            ShowNotificiationAlert(missionObjectives[0].objective, 1);
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part1
            || GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part2)
            ShowNotificiationAlert(missionObjectives[0].objective, 1);
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage)
            ShowNotificiationAlert(missionObjectives[0].objective, 1);
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBlockage)
            ShowNotificiationAlert(missionObjectives[0].objective, 1);
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Bombers)
        {
            // Reads the label text, which UpdateStatus has just set equal to objective.
            ShowNotificiationAlert(missionObjectives[0].inMapObjective.text, 2);
            // With delays of 2 and 8 seconds, the second objective appears about 6 seconds after
            // the first. If the two overlapped, PowerUpNotifier.Picked would cut the first message
            // short.
            ShowNotificiationAlert(missionObjectives[1].inMapObjective.text, 8);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Easy)
        {
            ShowNotificiationAlert(missionObjectives[0].inMapObjective.text, 2);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary)
        {
            ShowNotificiationAlert(missionObjectives[0].inMapObjective.text, 2);
            // The voice-over clips are scheduled independently of the alert, with their own delays
            // of 3 and 7 seconds.
            LevelSoundManager.Instance.PlayLevelAVoiceOver(3, 3.0f);
            LevelSoundManager.Instance.PlayLevelAVoiceOver(4, 7.0f);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNightStealth_Legendary)
        {
            ShowNotificiationAlert(missionObjectives[0].inMapObjective.text, 2);
            LevelSoundManager.Instance.PlayLevelAVoiceOver(7, 2.0f);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection
            || GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDestruction)
            Instance.ShowNotificiationAlert(missionObjectives[0].objective, 2);
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst
            || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSecond
            || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortCollection
            || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper
            || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper2)
            Instance.ShowNotificiationAlert(missionObjectives[0].objective, 2);
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarGunners)
            Instance.ShowNotificiationAlert(missionObjectives[0].objective, 2);
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarProtect)
            Instance.ShowNotificiationAlert(missionObjectives[1].objective, 5);
    }

    /// <summary>
    /// Rebuilds the objective UI from missionObjectives. It first shows each kept entry and copies
    /// its text and completion state. It then overwrites entries 0 to 2 with fixed English text for
    /// known missions, and finally replaces each objective with its translation for the current I2
    /// Localization language. ObjectiveCompleted calls this again, and for the listed missions the
    /// fixed-text pass restores the English source before translating.
    /// </summary>
    void UpdateStatus()
	{
		// Only kept entries are activated. Entries dropped by RemoveIndices are not touched here,
		// so their scene objects keep whatever active state they started with.
		for (int i = 0; i < missionObjectives.Length; i++)
		{
			missionObjectives[i].inMapObjective.gameObject.SetActive(true);
			missionObjectives[i].inMapComplete.gameObject.SetActive(true);
			missionObjectives[i].inMapObjective.text = missionObjectives[i].objective;
			// isOn mirrors isComplete as of this call; the mission-specific text below does not
			// change it.
			missionObjectives[i].inMapComplete.isOn = missionObjectives[i].isComplete;
		}

		//Jungle
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part1)
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Destroy Landmines and eliminate all hostile threats.";
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2 ||
         GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part1 ||
         GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part2)        
            missionObjectives[0].inMapObjective.text = missionObjectives[0].objective = "Eliminate all hostile threats.";
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDark)
		{
			// Each chained assignment sets the struct field and the label to the same string. This
			// mission needs at least three entries left after trimming.
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Equip night vision goggles.";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Eliminate all hostile threats.";
			missionObjectives[2].inMapObjective.text = missionObjectives[2].objective= "Go to extraction point outside tunnel entrance.";
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary)
		{
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Rescue hostages without alerting enemy.";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Eliminate all hostile threats.";
			missionObjectives[1].inMapObjective.text = missionObjectives[2].objective= "Get to extraction point.";
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First)
		{
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Kill the guard with knife and collect Ammo.";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Eliminate all hostile threats.";
			missionObjectives[2].inMapObjective.text = missionObjectives[2].objective= "Kill the gunner on roof and equip sniper rifle";
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway)
		{
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Eliminate all attackers to secure vehicle path";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Shoot and destroy all visible landmines";
			missionObjectives[2].inMapObjective.text = missionObjectives[2].objective= "Reach the extraction point in the escape vehicle";
		}
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Bombers)
        {
            // This mission is not trimmed in Start, so the inspector array must provide at least
            // two entries.
            missionObjectives[0].inMapObjective.text = missionObjectives[0].objective = "Eliminate all suicide bombers in the compound.";
            missionObjectives[1].inMapObjective.text = missionObjectives[1].objective = "Terminate all hostile threats.";
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Easy)
        {
            missionObjectives[0].inMapObjective.text = missionObjectives[0].objective = "Eliminate all threats and clear the area.";
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDaySniper_Legendary)
        {
            missionObjectives[0].inMapObjective.text = missionObjectives[0].objective = "Terminate all hostile threats.";
            missionObjectives[1].inMapObjective.text = missionObjectives[1].objective = "Reach target point and take position to kill all terrorists.";
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNightStealth_Legendary)
        {
            missionObjectives[0].inMapObjective.text = missionObjectives[0].objective = "Stealth kill all hostile threats.";
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage)
        {
            missionObjectives[0].inMapObjective.text = missionObjectives[0].objective = "Rescue hostages in time without tripping alarm.";
            missionObjectives[1].inMapObjective.text = missionObjectives[1].objective = "Terminate all hostile threats.";
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Documents)
        {
            missionObjectives[0].inMapObjective.text = missionObjectives[0].objective = "Eliminate all threats from area one.";
            missionObjectives[1].inMapObjective.text = missionObjectives[1].objective = "Collect documents from area two.";
            missionObjectives[2].inMapObjective.text = missionObjectives[2].objective = "Clear the area and reach the extraction point.";
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayDocuments)
        {
            missionObjectives[0].inMapObjective.text = missionObjectives[0].objective = "Collect the package at other end.";
            missionObjectives[1].inMapObjective.text = missionObjectives[1].objective = "Head back to extraction point.";
            missionObjectives[2].inMapObjective.text = missionObjectives[2].objective = "Eliminate all hostile threats.";
        }
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection)
		{
			// The package count exists only in this text; nothing in this component counts
			// packages.
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Collect all 5 packages.";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Clear the tunnel.";
			missionObjectives[2].inMapObjective.text = missionObjectives[2].objective= "Reach the extraction point.";
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDestruction)
		{
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Destroy all 5 digital equipments in time.";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Clear the tunnel.";
			missionObjectives[2].inMapObjective.text = missionObjectives[2].objective= "Reach the extraction point in time.";
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBlockage)
		{
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Clear the blockage at the end of path.";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Eliminate all enemies.";
			missionObjectives[2].inMapObjective.text = missionObjectives[2].objective= "Reach the extraction point in time.";
		}
		//SeaPort
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSecond)
            missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Eliminate all enemies.";
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst)
		{
			// SeaPortFirst loses index 2 in Start, so entries 0 and 1 are what remain to be
			// written here.
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Destroy all enemy weapon shipments.";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Eliminate all enemies.";
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper)
		{
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Stop enemies from entering warehouse.";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Eliminate all threats.";
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers)
		{
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Locate and kill all enemy snipers.";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Eliminate all threats.";
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper2)
		{
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Counter enemy snipers.";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Eliminate all threats.";
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas)
		{
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Locate and kill all bazooka enemies.";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Eliminate all threats.";
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarGunners)
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Destroy 10 Enemies' Armored Vehicles";
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarProtect)
		{
			// CarProtect keeps entries 0 and 1 after index 2 is removed. Its start alert reads
			// entry 1, not entry 0.
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Protect friendly vehicle";
			missionObjectives[1].inMapObjective.text = missionObjectives[1].objective= "Eliminate all threats.";
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Thunder)
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Eliminate all threats.";
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Flares)
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Eliminate all threats.";
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Escape)
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective= "Eliminate all threats.";
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Endless || GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Endless
		         || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Endless || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPort_Endless)
			missionObjectives[0].inMapObjective.text = missionObjectives[0].objective = "Eliminate all threats.";

        //Translate all objectives

        for (int i = 0; i < missionObjectives.Length; i++)
        {
            // Translation pass. objective is replaced by its localized form, so later reads of
            // objective get the translated string; these include ObjectiveCompleted and the start
            // alerts.
            missionObjectives[i].inMapObjective.text = missionObjectives[i].objective = GameState.GetInstance.GetLocalizedString(missionObjectives[i].objective, I2.Loc.LocalizationManager.CurrentLanguage);
        }
    }

    /// <summary>
    /// Gameplay code passes an index into the trimmed array, so indices shift down once Start has
    /// removed entries. For example, in a mission that dropped original index 1, the original third
    /// entry is now index 1.
    /// </summary>
    public void ObjectiveCompleted(int index)
	{
		// Only an index at or beyond the end is rejected and logged. A negative index reaches the
		// array access below.
		if (index >= missionObjectives.Length)
		{
			Debug.LogError("INDEX OUT OF RANGE FOR OBJECTIVE = " + index);
			return;
		}
		// Writing through the array index updates the stored struct itself. Copying the element to
		// a local first would change only the copy.
		missionObjectives[index].isComplete = true;
		// The Objective banner receives already-localized text, and Picked passes it through
		// GetLocalizedString once more before display.
		notifier.Picked(missionObjectives[index].objective);
		// Redraws the list so the toggle shows the new completion state.
		UpdateStatus();
	}

	/// <summary>
	/// Localizes the text now and hands it to a coroutine that waits time seconds. Each call starts
	/// its own coroutine, so several calls in one frame count their delays in parallel, not one
	/// after another.
	/// </summary>
	public void ShowNotificiationAlert(string _text, float time)
	{
        _text = GameState.GetInstance.GetLocalizedString(_text, I2.Loc.LocalizationManager.CurrentLanguage);
		// The coroutine runs on this component, so deactivating or destroying its GameObject
		// before the delay ends stops the alert from appearing.
		StartCoroutine(Show(_text, time));
	}

	IEnumerator Show(string msg, float sec)
	{
		yield return new WaitForSeconds(sec);
		// Picked localizes the string again. If a message is already showing, it cuts that message
		// short and shows this one 0.4 seconds later.
		notificiationAlert.Picked(msg);
	}

	/// <summary>
	/// Returns a new array one element shorter, with the entry at index left out and the rest in
	/// their original order; the input array is not modified. It expects a non-empty array and an
	/// index inside it. With index equal to the length, nothing is skipped and the copy runs past
	/// the end of kept.
	/// </summary>
	private Objectives[] RemoveIndices(Objectives[] objectives, int index)
	{
		Objectives[] kept = new Objectives[objectives.Length - 1];
		// i walks the source and j marks the next free slot in kept; j falls one behind i once the
		// skipped index is passed. For three entries and index 1: i=0 copies to j=0, i=1 is
		// skipped, and i=2 copies to j=1.
		int i = 0, j = 0;

		while (i < objectives.Length)
		{
			if (i != index)
			{
				kept[j] = objectives[i];
				j++;
			}
			i++;
		}
		return kept;
	}
}

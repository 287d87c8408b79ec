/*
 * Turns on the pickup group that belongs to the mission stored in GameState, once, when the scene
 * starts. Several missions reuse another mission's group: the stealth-hostage and documents
 * missions share the night compound boss pickups. The tunnel collection and destruction missions
 * share the tunnel bombs pickups. The three pathway rescue, documents and blockage missions, and
 * any mission not listed, turn on nothing. The code only ever activates groups, so objects already
 * active in the scene stay active.
 */
using UnityEngine;

//usable. levels
public class LevelPickupsManager : MonoBehaviour {

	//usable - jungle
	public GameObject pickupJungleNight_First;
	public GameObject pickupJungleNight_Sniper;
	public GameObject pickupJungleNight_Getaway;
	public GameObject pickupJungleDay_Easy;
	public GameObject pickupJungleDay_Hostages;

	/// <summary>
	/// Also used by the tunnel collection and tunnel destruction missions.
	/// </summary>
	public GameObject pickupTunnelBombs;
	public GameObject pickupTunnelDark;

	public GameObject pickupPathwayToTunnel_Part1;
	public GameObject pickupPathwayToTunnel_Part2;

	/// <summary>
	/// Also used by the night compound stealth-hostage and documents missions.
	/// </summary>
	public GameObject pickupCompoundNight_Boss;
	public GameObject pickupCompoundDay_Gunners;

	public GameObject pickupPathwayBackwards_Part1;
	public GameObject pickupPathwayBackwards_Part2;

	public GameObject pickupCompoundDay_Bombers;

	public GameObject pickupJungleDaySniper_Legendary;
	// Use this for initialization
	void Start () {
		// The mission is read once at Start, so a later change to currentMission does not switch
		// the active pickups.
		switch(GameState.GetInstance.currentMission) {
			case GameState.AllMissions.k_JungleNight_First:
				pickupJungleNight_First.SetActive(true);
				break;
			case GameState.AllMissions.k_JungleNight_Sniper:
				pickupJungleNight_Sniper.SetActive(true);
				break;
			case GameState.AllMissions.k_JungleNight_Getaway:
				pickupJungleNight_Getaway.SetActive(true);
				break;
			case GameState.AllMissions.k_JungleDay_Easy:
				pickupJungleDay_Easy.SetActive(true);
				break;
			case GameState.AllMissions.k_JungleDay_Hostages:
				pickupJungleDay_Hostages.SetActive(true);
				break;
			case GameState.AllMissions.k_TunnelBombs:
				pickupTunnelBombs.SetActive(true);
				break;
			case GameState.AllMissions.k_TunnelDark:
				pickupTunnelDark.SetActive(true);
				break;
			case GameState.AllMissions.k_PathwayToTunnel_Part1:
				pickupPathwayToTunnel_Part1.SetActive(true);
				break;
			case GameState.AllMissions.k_PathwayToTunnel_Part2:
				pickupPathwayToTunnel_Part2.SetActive(true);
				break;
			case GameState.AllMissions.k_CompoundNight_Boss:
				pickupCompoundNight_Boss.SetActive(true);
				break;
			case GameState.AllMissions.k_CompoundDay_Gunners:
				pickupCompoundDay_Gunners.SetActive(true);
				break;
			case GameState.AllMissions.k_PathwayBackwards_Part1:
				pickupPathwayBackwards_Part1.SetActive(true);
				break;
			case GameState.AllMissions.k_PathwayBackwards_Part2:
				pickupPathwayBackwards_Part2.SetActive(true);
				break;
			case GameState.AllMissions.k_CompoundDay_Bombers:
				pickupCompoundDay_Bombers.SetActive(true);
				break;
			case GameState.AllMissions.k_JungleDaySniper_Legendary:
				pickupJungleDaySniper_Legendary.SetActive(true);
				break;
            // No group of its own; it reuses the boss mission's pickups.
            case GameState.AllMissions.k_CompoundNight_StealthHostage:
                pickupCompoundNight_Boss.SetActive(true);
                break;
            case GameState.AllMissions.k_CompoundNight_Documents:
                pickupCompoundNight_Boss.SetActive(true);
                break;
            // Reuses the tunnel bombs group, as does the destruction case below.
            case GameState.AllMissions.k_TunnelCollection:
                pickupTunnelBombs.SetActive(true);
                break;
            case GameState.AllMissions.k_TunnelDestruction:
                pickupTunnelBombs.SetActive(true);
                break;
            // This case and the two pathway cases after it activate nothing.
            case GameState.AllMissions.k_PathwayRescue_Hostage:
                break;
            case GameState.AllMissions.k_PathwayDocuments:
                break;
            case GameState.AllMissions.k_PathwayBlockage:
                break;
            // Unlisted missions get no pickups.
            default:
				break;	
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

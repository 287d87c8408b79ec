/*
 * Tracks hostages grouped by wave, taken from the children of each hostageWaves object.
 * ActivateHostages starts a wave with its timer, HostagesSaved counts rescues and runs
 * mission-specific completion, and HostageDied fails the mission. Update keeps currentTimerString
 * on the first activated hostage of the current wave.
 */
using UnityEngine;

public class HostageManager : MonoBehaviour {
	private static HostageManager instance = null;

	/// <summary>
	/// True only for the four hostage missions listed in Awake.
	/// </summary>
	public bool activeInScene = false;
	/// <summary>
	/// Stays -1 until ActivateHostages runs; Update checks this, but IncreaseHostageTime and
	/// GetCurrentHostage index the wave directly and need a wave activated first.
	/// </summary>
	public int currentWave = -1;
	public GameObject[] hostageWaves;
	/// <summary>
	/// One array of hostages per entry of hostageWaves, in the same order.
	/// </summary>
	public HostageScript[][] hostages;

	public int totalHostages = 0;
	public int savedHostages = 0;
	public int waveSaved = 0;
	/// <summary>
	/// Indexed by wave number, so each wave that gets activated needs an entry.
	/// </summary>
	public float[] waveTimers;			// wave timers
	public string currentTimerString;

	public static HostageManager Instance {
		get {
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		InitializeWaves();

		if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages 
		   || GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary 
		   || GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage	
		   || GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage){
			activeInScene = true;
		}
	}

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		if (currentWave > -1 && hostages[currentWave].Length > 0)
			currentTimerString = GetActiveHostageTimer ();
	}

	string GetActiveHostageTimer(){
		foreach(HostageScript hostage in hostages[currentWave]){
			if(hostage.activated){
				return hostage.timerString;
			}
		}
		// Shown when no hostage in the current wave is activated.
		return "00:00";
	}

	public bool AllHostagesSavedForWave(int currentWave){
		// A wave number past the last wave counts as already saved.
		if (hostages.Length <= currentWave){
			return true;
		}
		// waveSaved counts rescues since the last ActivateHostages and is compared with the size
		// of the wave.
		if (waveSaved >= hostages [currentWave].Length) {
			return true;
		}
		return false;
	}

	public bool AllHostagesSaved(){
		if (savedHostages >= totalHostages) {
			return true;
		}
		return false;
	}

	void InitializeWaves()
	{// initialize the references and components for all the hostages
		hostages = new HostageScript[hostageWaves.Length][];
		for (int index = 0; index < hostageWaves.Length; index++) {
			hostages[index] = new HostageScript[hostageWaves[index].GetComponentsInChildren<HostageScript>().Length];// get number of hostages in this wave
			// The default call skips inactive children, so hostages must be active at Awake to be
			// found; each found one is then hidden until its wave starts.
			hostages[index] = hostageWaves[index].GetComponentsInChildren<HostageScript>();	// array of hostage Script
			// set hostage attributes
			for(int innerIndex = 0; innerIndex < hostages[index].Length; innerIndex++)
			{
				hostages[index][innerIndex].activated = false;
				// Id is wave × 10 + position, e.g. the third hostage of wave 2 gets 22; ids stay
				// distinct only while a wave holds at most 10 hostages.
				hostages[index][innerIndex].id = index*10 + innerIndex;
				hostages[index][innerIndex].gameObject.SetActive(false);
				// Counts hostages across all waves, the target AllHostagesSaved checks.
				totalHostages++;
			}
		}
	}

	public void ActivateHostages(int waveNumber)		// for next wave
	{
		currentWave = waveNumber;
		// Wave 0 starts without the hurry alert.
		if (waveNumber != 0) {
			ObjectivesManager.Instance.ShowNotificiationAlert ("Hurry up! More hostages need to be saved!", 2f);
		}
		for(int index = 0; index < hostages[waveNumber].Length; index++)	// looping through each hostage
		{
			hostages[waveNumber][index].gameObject.SetActive(true);// activate gameobject
			hostages[waveNumber][index].timerValue = waveTimers[waveNumber];// set timer
			hostages[waveNumber][index].activated = true; // switch on the component
			// The timer text ends up as the last hostage's in the wave.
			currentTimerString = hostages[waveNumber][index].timerString;
		}
		// Restarts the per-wave rescue count.
		waveSaved = 0;
	}

	public void HostagesSaved(int id)
	{
		savedHostages++;
		waveSaved++;
		for(int index = 0; index < hostageWaves.Length; index++)
		{
			for(int innerIndex = 0; innerIndex < hostages[index].Length; innerIndex++)
			{
				// Leaves the timer text on the last still-activated hostage across all waves, or
				// unchanged if none is activated.
				if(hostages[index][innerIndex].activated){
					currentTimerString = hostages[index][innerIndex].timerString;
				}
			}
		}

		// Once every hostage is saved, the completion step depends on the mission; the tunnel
		// mission also opens a 45-second checkpoint and points the GPS indicator at it.
		if (AllHostagesSaved ()) {
			if(GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary){
				GameObject.FindGameObjectWithTag("Checkpoint").GetComponent<Checkpoint>().Enable();
				GameObject.FindGameObjectWithTag("Checkpoint").GetComponent<Checkpoint>().EnableTimer(45);
				GPSIndicator.Instance.EnableGPSIndicator(GameObject.FindGameObjectWithTag("Checkpoint").transform);
				ObjectivesManager.Instance.ObjectiveCompleted(0);
				ObjectivesManager.Instance.ShowNotificiationAlert("Get to the extraction point!",3f);
				GameController.Instance.ForceNextWaveRepeated(1);  
				LevelSoundManager.Instance.PlayLevelAVoiceOver(4,0f);
			}else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage){
				// NOP for checkpoint
			}else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage){
				ObjectivesManager.Instance.ObjectiveCompleted(0);
			}else{
				ObjectivesManager.Instance.ObjectiveCompleted (1);
			}
		}

		string hostagesSavedText = GameState.GetInstance.GetLocalizedString ("Hostages Saved", I2.Loc.LocalizationManager.CurrentLanguage);
		// Shows progress like "Hostages Saved = 3/5".
		ObjectivesManager.Instance.ShowNotificiationAlert(hostagesSavedText+" = " + savedHostages + "/" +  totalHostages,0f);

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages) {
			GPSIndicator.Instance.DisableGPSIndicator();
		}

		// The low-time warning is cleared once the current wave is fully saved.
		if(AllHostagesSavedForWave(currentWave)){
			GUIManagerInGame.Instance.UnTriggerLowTime();
		}
	}

	public void HostageDied(int id,bool friendlyFire = false)
	{

		// Any hostage death fails the mission after a wait of 2; the message depends only on
		// whether the player fired the shot.
		GUIManagerInGame.Instance.UnTriggerLowTime();
		if(friendlyFire){
			ObjectivesManager.Instance.ShowNotificiationAlert("You Killed The Hostage!",0f);
		}else{
			ObjectivesManager.Instance.ShowNotificiationAlert("The Hostage was killed!",0f);
		}
		GUIManagerInGame.Instance.FailMissionWithWait(2);
	}

	public void IncreaseHostageTime(int timeToadd){
		foreach(HostageScript hostage in hostages[currentWave]){
			hostage.IncrementTime(timeToadd);
		}
	}

	public GameObject GetCurrentHostage(){
		// Prefers the hostage at the position matching the rescue count, then the first activated
		// one, and returns null when none is activated.
		if (waveSaved < hostages [currentWave].Length) {
			if(hostages[currentWave][waveSaved].activated){
				return hostages[currentWave][waveSaved].gameObject;
			}
		}

		foreach(HostageScript hostage in hostages[currentWave]){
			if(hostage.activated){
				return hostage.gameObject;
			}
		}
		return null;
	}
}

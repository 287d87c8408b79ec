/*
 * Counts collected packages for the k_TunnelCollection and k_PathwayDocuments missions and handles
 * completion. Awake publishes Instance only in those missions; otherwise it hides the collectibles
 * and deactivates itself, which leaves Instance null. Checkpoint calls Collect on each pickup.
 * When the count reaches the total, the first object tagged Checkpoint is enabled and marked on
 * the GPS indicator. Only k_TunnelCollection runs a countdown, and when it expires it forces waves
 * 1 and 2 rather than failing the mission.
 */
using UnityEngine;

public class CollectibleManager : MonoBehaviour {
	private static CollectibleManager instance;
	public float timerValue = 0;
	public bool timerStarted = false;
	public float timerLimit = 120;

	public GameObject[] collectibles;
	public int collectedCollectibles = 0;
	public int totalCollectibles = 0;

	public static CollectibleManager Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		// Deactivating the GameObject in the else branch also stops Start and Update from running
		// in other missions.
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection || GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayDocuments)
		{
			instance = this;
		}
		else
		{
			instance = null;
			foreach (GameObject obj in collectibles)
			{
				obj.SetActive(false);
			}
			gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		// The total comes from the array length, so every entry counts as one package.
		totalCollectibles = collectibles.Length;
		collectedCollectibles = 0;
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection)
		{
			timerValue  = timerLimit;
			GameController.Instance.holdLastWave = true;
			timerStarted = true;
		}
	}

	public void Collect()
	{
		collectedCollectibles++;
		// With 5 collectibles, the third pickup shows the localized label followed by ": 3/5".
		string packagesLabel = GameState.GetInstance.GetLocalizedString("Packages",I2.Loc.LocalizationManager.CurrentLanguage);
		ObjectivesManager.Instance.ShowNotificiationAlert(packagesLabel + ": " + collectedCollectibles + "/" + totalCollectibles,0);
		// The equality test makes completion run once, on the pickup that brings the count up to
		// the total.
		if (collectedCollectibles == totalCollectibles)
		{
			GUIManagerInGame.Instance.UnTriggerLowTime();
			if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection)
			{
				GameController.Instance.ForceNextWave(1);
				timerStarted = false;
				GameObject.FindGameObjectWithTag("Checkpoint").GetComponent<Checkpoint>().Enable();
				GPSIndicator.Instance.EnableGPSIndicator(GameObject.FindGameObjectWithTag("Checkpoint").transform);
				ObjectivesManager.Instance.ObjectiveCompleted(0);
			}
			
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayDocuments)
			{
				timerStarted = false;
				GameObject.FindGameObjectWithTag("Checkpoint").GetComponent<Checkpoint>().Enable();
				// In k_PathwayDocuments the player gets a 135-second timed run to the checkpoint.
				// k_TunnelCollection forces wave 1 instead and leaves the checkpoint untimed.
				GameObject.FindGameObjectWithTag("Checkpoint").GetComponent<Checkpoint>().EnableTimer(135.0f);
				GPSIndicator.Instance.EnableGPSIndicator(GameObject.FindGameObjectWithTag("Checkpoint").transform);
				ObjectivesManager.Instance.ObjectiveCompleted(0);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (timerStarted)
		{
			if (timerValue > 0)
			{	
				if(timerValue < GUIManagerInGame.Instance.lowTimeCutoff)
				{
					GUIManagerInGame.Instance.TriggerLowTime();
				}
				timerValue -= Time.deltaTime;
			}
			else if (timerStarted)
			{
				// Clearing the flag makes TimerOut run only once.
				timerStarted = false;
				timerValue = 0;
				TimerOut();
			}
		}
	}

	private void TimerOut()
	{
		GUIManagerInGame.Instance.UnTriggerLowTime();
		GameController.Instance.ForceNextWave(1);
		GameController.Instance.ForceNextWave(2);
		ObjectivesManager.Instance.ShowNotificiationAlert("Enemies Alerted!",1);
	}
}

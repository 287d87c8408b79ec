/*
 * Tracks destroyed targets for the k_TunnelDestruction mission; in any other mission it hides the
 * targets and deactivates itself, leaving Instance null. Start holds the last wave and starts the
 * countdown. After the first target falls, Update forces wave 1 again at regular intervals. When
 * every target is destroyed, the extraction checkpoint is revealed with a 58-second timer. If the
 * countdown runs out first, the mission fails.
 */
using UnityEngine;

public class DestructibleManager : MonoBehaviour {
	private static DestructibleManager instance;
	public float timerValue = 0;
	public bool timerStarted = false;
	private float lastWaveTimer = 0;
	public float timerLimit = 120;
	
	public GameObject[] destructibles;
	public int destructedDestructibles = 0;
	public int totalDestructibles = 0;
	
	public static DestructibleManager Instance
	{
		get { return instance; }
	}
	
	void Awake()
	{
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDestruction)
		{
			instance = this;
		}
		else
		{
			instance = null;
			foreach (GameObject destructible in destructibles)
			{
				destructible.SetActive(false);
			}
			gameObject.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () {
		totalDestructibles = destructibles.Length;
		destructedDestructibles = 0;
		GameController.Instance.holdLastWave = true;
		timerValue  = timerLimit;
		timerStarted = true;
	}
	
	public void Destruct()
	{
		// The wave-repeat clock starts from zero at the first destroyed target, so the first
		// repeated wave comes a full interval after it.
		if (destructedDestructibles == 0)
			lastWaveTimer = 0;
		destructedDestructibles++;
		string s = GameState.GetInstance.GetLocalizedString("Targets Destroyed",I2.Loc.LocalizationManager.CurrentLanguage);
		ObjectivesManager.Instance.ShowNotificiationAlert(s + ": " + destructedDestructibles + "/" + totalDestructibles,0);
		
		if (destructedDestructibles == totalDestructibles)
		{
			GUIManagerInGame.Instance.UnTriggerLowTime();
			timerStarted = false;
			GameObject.FindGameObjectWithTag("Checkpoint").GetComponent<Checkpoint>().Enable();
			// From here the checkpoint's own timer takes over, and this manager's countdown and
			// repeated waves stop.
			GameObject.FindGameObjectWithTag("Checkpoint").GetComponent<Checkpoint>().EnableTimer(58.0f);
			GPSIndicator.Instance.EnableGPSIndicator(GameObject.FindGameObjectWithTag("Checkpoint").transform);
			ObjectivesManager.Instance.ObjectiveCompleted(0);
			ObjectivesManager.Instance.ShowNotificiationAlert("Get to the extraction point!",3.0f);
			GameController.Instance.ForceNextWaveRepeated(1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (timerStarted)
		{
			if (timerValue > 0)
			{	
				timerValue -= Time.deltaTime;
				
				if(timerValue < GUIManagerInGame.Instance.lowTimeCutoff)
				{
					GUIManagerInGame.Instance.TriggerLowTime();
				}
				

				if (destructedDestructibles > 0)
				{
					// The interval is a quarter of timerLimit. With the default 120, wave 1 is
					// forced again about every 30 seconds after the first target is destroyed.
					if (lastWaveTimer > timerLimit / 4.0f)
					{
						lastWaveTimer = 0;
						GameController.Instance.ForceNextWaveRepeated(1);
					}
					else
					{
						lastWaveTimer += Time.deltaTime;
					}
				}
			}
			else if (timerStarted)
			{
				GUIManagerInGame.Instance.UnTriggerLowTime();
				timerStarted = false;
				timerValue = 0;
				// The flag was cleared just above, so failure is requested only once.
				TimerOut();
			}
		}
	}
	
	private void TimerOut()
	{
		ObjectivesManager.Instance.ShowNotificiationAlert("You ran out of time!",0);
		GUIManagerInGame.Instance.FailMissionWithWait(2.0f);

	}
}

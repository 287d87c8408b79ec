/*
 * Holds every explosive in the scene, grouped by wave, and tracks progress toward defusing all of
 * them. Awake collects each wave's BombScript children and hides them. ActivateBombs then arms one
 * wave at a time with that wave's timer. Each BombScript reports back through the static Instance:
 * it calls BombDiffused once it has been held long enough, or ExplodeBomb when its timer runs out,
 * which fails the mission.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.Advertisements;

public class BombManager : MonoBehaviour
{
	static BombManager instance;
	public bool activeInScene;
	public GameObject[] bombWaves;
	/// <summary>
	/// Jagged array indexed [wave][bomb], built in Awake from the children of the matching
	/// bombWaves entry.
	/// </summary>
	public BombScript[][] bombs;
	public int currentWave = -1;
	public int totalBombs = 0;
	public int diffusedBombs = 0;
	/// <summary>
	/// Counts defusals since the last ActivateBombs call, while diffusedBombs counts them across
	/// all waves.
	/// </summary>
	public int waveDiffused = 0;
	public float[] waveTimers;
	public Text currentTimerText;
	public GameObject playerDeathBomb;

	public static BombManager Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		instance = this;
		// Waves are built in Awake so that bombs are hidden and counted before ActivateBombs can
		// be called.
		InitializeWaves ();
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs) {
			activeInScene = true;
		}
	}

	public bool AllBombsDiffusedForWave (int currentWave)
	{
		// The parameter hides the field of the same name, so this compares waveDiffused against
		// the length of the wave passed in.
		if (waveDiffused >= bombs [currentWave].Length) {
			return true;
		}

		return false;
	}

	public bool AllBombsDiffused ()
	{
		if (diffusedBombs >= totalBombs) {
			return true;
		}

		return false;
	}

	void InitializeWaves ()
	{
		bombs = new BombScript[bombWaves.Length] [];

		for (int i = 0; i < bombWaves.Length; i++) {
			bombs [i] = new BombScript[bombWaves [i].GetComponentsInChildren<BombScript> ().Length];
			bombs [i] = bombWaves [i].GetComponentsInChildren<BombScript> ();
			for (int j = 0; j < bombs [i].Length; j++) {
				bombs [i] [j].activated = false;
				// Encodes wave and slot, so wave 2, bomb 3 gets id 23.
				bombs [i] [j].id = i * 10 + j;
				bombs [i] [j].gameObject.SetActive (false);
				totalBombs++;
			}
		}
	}

	public void ActivateBombs (int waveNumber)
	{
		currentWave = waveNumber;

        if (waveNumber != 0)
        {
            ObjectivesManager.Instance.ShowNotificiationAlert("Hurry up! More explosives need to be diffused.", 0.0f);
        }

        for (int i = 0; i < bombs[waveNumber].Length; i++)
        {

            bombs[waveNumber][i].gameObject.SetActive(true);
            bombs[waveNumber][i].timerValue = waveTimers[waveNumber];
            bombs[waveNumber][i].activated = true;
            // Ends pointing at the last bomb of the wave.
            currentTimerText = bombs[waveNumber][i].timerText;

        }
			
		waveDiffused = 0;
	}

	public void BombDiffused (int id)
	{
        diffusedBombs++;
		waveDiffused++;

		// The bomb being reported has already cleared its own activated flag, so this leaves
		// currentTimerText on the last bomb, in wave and slot order, that is still armed.
		for (int i = 0; i < bombWaves.Length; i++) {
			for (int j = 0; j < bombs [i].Length; j++) {
				if (bombs [i] [j].activated) {
					currentTimerText = bombs [i] [j].timerText;
				}
			}
		}

		if (AllBombsDiffused ()) {
			ObjectivesManager.Instance.ObjectiveCompleted (1);
		} 

		string bombsDiffusedLocalized = GameState.GetInstance.GetLocalizedString ("Bombs Diffused", LocalizationManager.CurrentLanguage);
		// Shows, for example, the localized label followed by " = 3/7".
		ObjectivesManager.Instance.ShowNotificiationAlert (bombsDiffusedLocalized + " = " + diffusedBombs + "/" + totalBombs, 0f);
        GUIManagerInGame.Instance.UnTriggerLowTime();

    }

    public void ExplodeBomb(int id)
    {
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            // The death explosion is moved onto the player and armed through its GrenadeScript. If
            // no Player-tagged object exists this is skipped, but the mission still fails.
            playerDeathBomb.transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;
            playerDeathBomb.GetComponent<GrenadeScript>().isTrigger = true;
        }

        GUI_Controller.resume = false;
        GUI_Controller.missionfailed = true;
        GUIManagerInGame.missionfailed = true;
        GUIManagerInGame.Instance.stateGame = GUIManagerInGame.GamePlayState.FAILED;
    }

	public void IncreaseBombTime (int timeToadd)
	{
		
		// Every bomb in the current wave gets the extra time, and BombScript.IncrementTime ignores
		// bombs that are already defused or exploded.
		for (int i=0; i<bombs [currentWave].Length; i++) {
			bombs [currentWave] [i].IncrementTime (timeToadd); 
		}

	}




}

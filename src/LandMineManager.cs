/*
 * In the getaway and tunnel-path missions, counts the MineScript children as the mine total; in
 * every other mission it hides those mines. While mines remain, it holds the last enemy wave and
 * shows the first objective. DecrementMine counts each cleared mine down, and in the getaway
 * mission reaching zero releases the wave hold, restarts the getaway jeep, completes objective 1
 * and shows the third objective.
 */
using UnityEngine;

public class LandMineManager : MonoBehaviour {

	private static LandMineManager instance;

	public int totalMines;
	
	public static LandMineManager Instance {
		get { return instance; }
	}
	// Use this for initialization
	void Awake()
	{
		instance = this;
	}

	void Start () 
	{
		MineScript[] allMines = GetComponentsInChildren<MineScript>();

		if(GameState.GetInstance.currentMission != GameState.AllMissions.k_JungleNight_Getaway && GameState.GetInstance.currentMission != GameState.AllMissions.k_PathwayToTunnel_Part1)
		{
			foreach(MineScript mine in allMines)
			{
				mine.gameObject.SetActive(false);
			}
		}
		else
		{
			totalMines = allMines.Length;
			GameController.Instance.holdLastWave = true;
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].objective,2f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DecrementMine()
	{
		totalMines--;

		if(totalMines == 0)
		{
			if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway)
			{
				GameController.Instance.holdLastWave = false;
				
				GameObject.Find("JeepPrefabGetAway").GetComponent<JeepMoveGetAway>().StartJeep();
				
				ObjectivesManager.Instance.ObjectiveCompleted(1);
				
				ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[2].objective,3f);
			}

		}
	}
}

/*
 * A trigger volume that reacts only to the Player, based on its CheckpointType. Depending on the
 * type it finishes the level once all enemies are dead, releases or forces enemy waves, collects a
 * package, or removes a target. OnTriggerExit clears the finish flag again, so a k_Finish
 * checkpoint finishes the level only while the player stays inside it. Managers call Enable and
 * EnableTimer to reveal it and start a countdown. When the countdown runs out in Update, the
 * mission fails and the checkpoint destroys itself.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
	public bool timerCheckpoint = false;
	public int nextWaveIndex = 2;
	public float timerLimit = 120;
	public GameObject[] children;
	float timerValue;
	bool timerStarted;
	/// <summary>
	/// k_Empty, like any type without a case, falls to the default branch and does nothing on
	/// entry.
	/// </summary>
	public enum CheckpointType { k_Finish, k_NextWave, k_ForceNextWave, k_FinishIfAllKilled, k_Collectible, k_Destructible, k_Empty }
	public CheckpointType type = CheckpointType.k_Finish;

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			switch (type)
			{
                case CheckpointType.k_Finish:
                {
					// Entering only sets shouldFinishLevel; OnTriggerExit clears it again. The
					// objective indices completed below depend on which mission is running.
					if (GUIManagerInGame.Instance.AllKilled())
					{
						GameState.GetInstance.shouldFinishLevel = true;
						// Stopping the countdown keeps TimerOut from failing the mission after the
						// player has reached the finish.
						timerStarted = false;
						GPSIndicator.Instance.DisableGPSIndicator();
						if(GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection
						   || GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary
						   || GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBlockage)
						{
							ObjectivesManager.Instance.ObjectiveCompleted(2);
						}
						
						if(GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayDocuments
						   || GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortCollection)
						{
							ObjectivesManager.Instance.ObjectiveCompleted(1);
						}
						
						if (timerCheckpoint)
						{
							GUIManagerInGame.Instance.UnTriggerLowTime();
						}
					}
					else
					{
						ObjectivesManager.Instance.ShowNotificiationAlert("Eliminate all enemies first!",1);
					}
				}
                break;
                
                case CheckpointType.k_NextWave:
				{
					GameController.Instance.holdLastWave = false;
				}
                break;
                case CheckpointType.k_ForceNextWave:
				{
					GPSIndicator.Instance.DisableGPSIndicator();
					GameController.Instance.holdLastWave = false;
					GameController.Instance.ForceNextWave(nextWaveIndex);
					// Destroying the checkpoint makes this wave force happen only once.
					Destroy(this.gameObject);
				}
                break;
                
                case CheckpointType.k_FinishIfAllKilled:
                {
					if (GUIManagerInGame.Instance.AllKilled())
					{
						GameState.GetInstance.shouldFinishLevel = true;
					}
					else
					{
						ObjectivesManager.Instance.ShowNotificiationAlert("You must eliminate all terrorists!",0);
					}
                }
                break;
                
                case CheckpointType.k_Collectible:
                {
					CollectibleManager.Instance.Collect();
					// Disable turns off the renderer and the sphere collider, so the same package
					// cannot trigger Collect again.
					Disable();
					DisableChildren();
                }
                break;
                
                case CheckpointType.k_Destructible:
                {
					Disable();
					DisableChildren();
                }
                break;
                
                default:
					break;
			}
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			switch (type)
			{
			case CheckpointType.k_Finish:
				{
					GameState.GetInstance.shouldFinishLevel = false;
				}
				break;
			}
		}
	}
	
	public void Enable()
	{
		GetComponent<Renderer>().enabled = true;
		GetComponent<SphereCollider>().enabled = true;
	}
	
	public void EnableChildren()
	{
		foreach(GameObject obj in children)
		{
			obj.SetActive(true);
		}
	}

	public void Disable()
	{
		GetComponent<Renderer>().enabled = false;
		GetComponent<SphereCollider>().enabled = false;
		// Removes the minimap marker component so the spent checkpoint no longer shows on the
		// minimap.
		if(GetComponent<bl_MiniMapItem>() != null)
		{
			Destroy(GetComponent<bl_MiniMapItem>());
		}
	}
	
	public void DisableChildren()
	{
		foreach(GameObject obj in children)
		{
			obj.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () {
		// timerStarted stays false here, so a checkpoint marked as timed in the inspector does not
		// count down until EnableTimer is called.
		if (timerCheckpoint)
		{
			timerValue = timerLimit;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (timerCheckpoint && timerStarted)
		{
			if (timerValue > 0)
			{	
				// Below the GUI's low-time cutoff, the warning is triggered again every frame. The
				// remaining time is published to the GUI before it is reduced.
				if(timerValue < GUIManagerInGame.Instance.lowTimeCutoff)
				{
					GUIManagerInGame.Instance.TriggerLowTime();
				}
				
				GUIManagerInGame.Instance.timerValueFromCP = timerValue;
				timerValue -= Time.deltaTime;
			}
			else
			{
				GUIManagerInGame.Instance.UnTriggerLowTime();
				TimerOut();
			}
		}
	}
	
	/// <summary>
	/// Calling this again restarts the countdown from the new time.
	/// </summary>
	public void EnableTimer(float time)
	{
		timerCheckpoint = true;
		timerLimit = time;
		timerValue = timerLimit;
		timerStarted = true;
	}
	
	private void TimerOut()
	{
		GUIManagerInGame.Instance.FailMissionWithWait(2.0f);
		
		// Destroying the object stops Update, so failure is requested only once.
		Destroy(this.gameObject);
	}
	
	private void DestructDestructible()
	{
		// Does the same as the k_Destructible trigger case, and also reports one more destroyed
		// target to DestructibleManager.
		if(type == CheckpointType.k_Destructible)
		{
			Disable();
			DisableChildren();
			
			DestructibleManager.Instance.Destruct();
		}
	}
}

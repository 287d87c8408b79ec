/*
 * Moves the getaway jeep through waypoints, only in the jungle-night getaway mission, starting two
 * seconds after Start. When it reaches waypoint 9 it stops and shows the second objective, and
 * LandMineManager later restarts it with StartJeep. Reaching the last waypoint turns off the
 * agent, flags the level to finish and completes objective 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class JeepMoveGetAway : MonoBehaviour {

	private UnityEngine.AI.NavMeshAgent agent;

	public Animator animator;

	public Transform[] waypoints;

	int waypointIndex;

	public Transform jeepBody;

	public float speed = 5f;

	/// <summary>
	/// Starts true, so Update does nothing until StartJeep runs.
	/// </summary>
	public bool carstopped = true;
	// Use this for initialization

	void Awake()
	{
		if(GameState.GetInstance.currentMission != GameState.AllMissions.k_JungleNight_Getaway)
		{
			transform.root.gameObject.SetActive(false);
	
			this.enabled = false;
		}
	}
	void Start () {
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();

		Invoke("StartJeep",2f);
	}
	
	// Update is called once per frame
	void Update () {

		if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway)
		{
			if (!carstopped)
			{
				if(agent!=null)
				{
					agent.stoppingDistance = 1f;
			
					agent.speed = speed;
			
					agent.SetDestination(waypoints[waypointIndex].position);

					if(Vector3.Distance(transform.position,waypoints[waypointIndex].position)<2f)
					{
						if(waypointIndex < waypoints.Length-1)
						{
				
							// The stop happens before the index advances, so StartJeep resumes
							// toward waypoint 10.
							if(waypointIndex == 9)
							{
								StopJeep();
								ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[1].objective,1f);
							}

							waypointIndex++;
				
						}

						else
						{
							carstopped = true;

							agent.enabled = false;
							GameState.GetInstance.shouldFinishLevel = true;
						
							ObjectivesManager.Instance.ObjectiveCompleted(2);
						
						}
					
					}
			
				}
			}
		}
	}

	public void StartJeep()
	{
		carstopped = false;
		agent.enabled = true;
	}

	public void StopJeep()
	{
		carstopped = true;
		agent.enabled = false;

	}




}

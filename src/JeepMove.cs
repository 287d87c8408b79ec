/*
 * Drives a jeep along waypoints with a NavMeshAgent, only in the jungle-night sniper mission. In
 * other missions, Awake turns off the whole hierarchy and destroys the object named Grenade_Low.
 * Each frame the agent aims at the current waypoint and moves to the next one within 2 units. At
 * the last waypoint the jeep stops, shows the canvas, enables the collider, spawns the mission
 * enemies and points the start camera at the enemy returned. The canvas hides again once enough
 * animals are killed.
 */
using UnityEngine;
using UnityEngine.UI;

public class JeepMove : MonoBehaviour {
	public bool carstopped = false;

	private CharacterController controller;
	private float vSpeed;
	private float gravity = 9.8f;

	public GameObject canvas;

	public Collider cube;

	public Transform[] waypoints;
	int waypointIndex=0;
	private UnityEngine.AI.NavMeshAgent agent;

	public Animator animator;

	public float timeTillStop = 5.0f;

	void Awake()
	{
		if(GameState.GetInstance.currentMission != GameState.AllMissions.k_JungleNight_Sniper)
		{
			transform.root.gameObject.SetActive(false);

			this.enabled = false;

			Destroy(GameObject.Find("Grenade_Low"));
		}
	}
	// Use this for initialization
	void Start () 
	{
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper && !carstopped)
		{
			if(agent!=null)
			{
				agent.stoppingDistance = 1f;
				agent.destination = waypoints[waypointIndex].position;

				// Example: with 5 waypoints, speed is halved only at index 4, the final leg.
				if(waypointIndex > waypoints.Length-2)
				{
					agent.speed = timeTillStop/2f;
				}
				else
				{
					agent.speed = timeTillStop;
				}

				if(Vector3.Distance(transform.position,waypoints[waypointIndex].position)<2f)
				{
					if(waypointIndex < waypoints.Length-1)
					{
						waypointIndex ++;

						// With 5 waypoints, the animator switches state when the index becomes 2.
						if(waypointIndex == waypoints.Length - 3)
						{
							animator.SetInteger("animState",1);
						}
					}

					else
					{
						carstopped = true;
						agent.enabled = false;
						canvas.SetActive(true);

						cube.enabled=true;
						GameObject targetEnemy = GameController.Instance.SpawnMissionEnemies();

						GameController.Instance.startCam.GetComponent<StartCamScript>().AssignStartCameraTarget(targetEnemy.transform);
					}
				}
			
		}
		}
		else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper && carstopped && GUIManagerInGame.KilledAnimals >= GameController.enemiesShouldDie && canvas.activeSelf)
		{
			canvas.SetActive(false);
		}
	}
}

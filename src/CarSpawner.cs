/*
 * Spawns copies of the car prefab at the spawner's position and rotation. Each call gives the new
 * car's CarAI a reference back to this spawner and its own array holding the same waypoint
 * transforms, then uses up one of the remaining Cars.
 */
using UnityEngine;

public class CarSpawner : MonoBehaviour 
{
	public GameObject car;
	public GameObject gunner;
	public Transform[] waypoints;
	public int Cars =1;
	public bool doReset = false;
	
	public void SpawnCar()
	{
		// Once Cars is used up, further calls return without spawning.
		if (Cars == 0)
		{
			return;
		}
		
		GameObject newCar = Instantiate(car, transform.position, transform.rotation);
		CarAI carAi = newCar.GetComponent<CarAI>();
		carAi.carSpawner = this;
		// The car gets a new array rather than this one, so changing one array's slots later does
		// not affect the other.
		carAi.waypoints = new Transform[waypoints.Length];
		for (int i = 0; i < waypoints.Length; i++)
		{
			carAi.waypoints[i] = waypoints[i];
		}
		
		Cars--;
	}
}

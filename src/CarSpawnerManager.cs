/*
 * Acts as a single shared point for vehicle spawners. On Start it adds up how many cars each
 * spawner holds, spawns a car from each, and half a second later adds that total to the game's
 * count of enemies that must die.
 */
using UnityEngine;

public class CarSpawnerManager : MonoBehaviour {

	static CarSpawnerManager instance;

	public CarSpawner[] carSpawners; 

	public int totalCars;
	public int destroyedCars;
	
	public static  CarSpawnerManager Instance {
		
		get{
			return instance;
		}
		
	}
	
	void Start () {
	
		// Instance stays null until this Start runs, so callers must not read it earlier.
		instance = this;
	
		foreach (CarSpawner spawner in carSpawners) {
			totalCars+=spawner.Cars;			
			spawner.SpawnCar();
		}
		
		// The total is complete before this delayed call, so the whole count is added once.
		Invoke("TotalEnemiesAdd",0.5f);
	
	}

	void TotalEnemiesAdd(){
		GameController.enemiesShouldDie += totalCars;
	}

}

/*
 * Tracks a vehicle's health, shows it on a bar, sets it alight below 200 and burns it down until
 * it explodes. An enemy explosion counts toward the destroyed-car objective and, after a delay,
 * removes the car and asks its spawner for a new one; a friendly explosion kills the player and
 * fails the mission.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CarDamage : MonoBehaviour {
	[HideInInspector]
	public bool isExploded;
	
	public CarAI carAI;

	public GameObject Car;
	public GameObject ExplosionPrefab;
	public GameObject Flame;
	public bool isFriendly;
	public float Health = 500f;

	float hitDamage = 5f;
	float totalHealth;

	public float destroyTimer = 3f;

	public Image healthBar;

	public void Start(){
		// The starting Health is kept as the full value for the bar's fill ratio.
		totalHealth = Health;
	}

	/// <summary>
	/// Hits after the explosion are ignored, so the counters update only once per car.
	/// </summary>
	public void Hit(float damage){
		if(isExploded)
			return;

		Health-=damage;

		// Once Health drops below 200 the flame stays on; for example, 500 minus a 350 hit leaves
		// 150 and lights it.
		if(Health<200){
			Flame.SetActive(true);
		}
	}

	void Update(){

		// The bar only updates while Health is positive, so it keeps its last positive fill at the
		// end.
		if(Health> 0)
			healthBar.fillAmount = Health/totalHealth;
		
		if(Flame.activeInHierarchy){
			// A burning car loses 30 per second, so 150 health runs out in about five seconds.
			Health-=30*Time.deltaTime;
		}

		if(Health<=0 && !isExploded){
			Explode();
		}

	}
	
	/// <summary>
	/// Setting isExploded stops a second explosion from Hit, Update or an outside call.
	/// </summary>
	public void Explode(){

		if(isExploded)
			return;
		
		Instantiate(ExplosionPrefab,transform.position,Quaternion.identity);
		isExploded = true;

		if(!isFriendly){

			// The gunner dies at once, while the car and its gun pieces stay until DestroyDelay
			// ends.
			if(carAI.gunner){ carAI.gunner.GetComponentInChildren<EnemyGunnerAI>().Die();}

			StartCoroutine(DestroyDelay());

			CarSpawnerManager.Instance.destroyedCars++;

			// When destroyedCars reaches totalCars, objective 0 completes and the level is marked
			// to finish.
			if(CarSpawnerManager.Instance.destroyedCars>=CarSpawnerManager.Instance.totalCars){
				ObjectivesManager.Instance.ObjectiveCompleted(0);
				GameState.GetInstance.shouldFinishLevel = true;
			}

			string vehiclesDestroyedText = GameState.GetInstance.GetLocalizedString("Vehicles Destroyed",I2.Loc.LocalizationManager.CurrentLanguage);
			ObjectivesManager.Instance.ShowNotificiationAlert(vehiclesDestroyedText+": "+CarSpawnerManager.Instance.destroyedCars+"/"+CarSpawnerManager.Instance.totalCars, 0f);

		}else{
			// A friendly vehicle is lost: the player takes 1000 damage and the mission fails after
			// 2 seconds.
			GameController.Instance.player1.GetComponent<FPSPlayer>().ApplyDamage(1000);
			GUIManagerInGame.Instance.FailMissionWithWait(2f);
			ObjectivesManager.Instance.ShowNotificiationAlert("Vehicle has been destroyed", 0f);
		}



	}

	/// <summary>
	/// Waits destroyTimer seconds, removes the car and its gun parts, then asks the car's spawner
	/// for a replacement.
	/// </summary>
	IEnumerator DestroyDelay(){
		yield return new WaitForSeconds(destroyTimer);
		Destroy(Car.gameObject);
		Destroy(carAI.gunnerGun);
		Destroy(carAI.gunnerTripod);
		Car.GetComponent<CarAI>().carSpawner.SpawnCar();

	}
}

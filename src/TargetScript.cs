/*
 * Drives the health bar of a target that must survive. Every ApplyDamage call removes exactly one
 * point, whatever hit it, and colours the bar green, yellow or red. When health drops below zero,
 * the bar is hidden and FailMission runs 2 s later through Invoke. FailMission sets static failure
 * flags, kills the player in the SeaPortSniper mission and then disables this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetScript : MonoBehaviour {

	public Slider healthSlider;
	
	public float maxHealth = 1000.0f;
	public float health = 1000.0f;
	
	// Use this for initialization
	void Start ()
	{
		health = maxHealth;
		healthSlider.maxValue = maxHealth;
		healthSlider.value = health;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void ApplyDamage()
	{
		// Only the first hit on a target at full health in the JungleNight_Sniper mission zooms
		// the start camera to 75.
		if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper && health == maxHealth)
		{
			GameController.Instance.startCam.GetComponent<StartCamScript>().AssignStartCamZoom(75.0f);
		}
		
		// With maxHealth 1000, the bar turns yellow below 500 and red below 250, and it takes 1001
		// hits to drop below zero.
		health--;
		
		if(health < 0.0f && health > -10.0f)
		{
			healthSlider.gameObject.SetActive(false);
			if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper)
			{
				transform.parent.gameObject.GetComponent<GrenadeScript>().ExplodeCar();
			}
			
			 
			// Setting -999 moves health out of the (-10, 0) range, so later hits skip this block
			// and only repaint the bar red.
			health = -999.0f;
			Invoke("FailMission", 2.0f);
		}
		else if(health < maxHealth / 4.0f) 
		{
			healthSlider.fillRect.gameObject.GetComponentInChildren<Image>().color = Color.red;
		}
		else if(health < maxHealth / 2.0f) 
		{
			healthSlider.fillRect.gameObject.GetComponentInChildren<Image>().color = Color.yellow;
		}
		else
		{
			healthSlider.fillRect.gameObject.GetComponentInChildren<Image>().color = Color.green;
		}
		
		healthSlider.value = health;
	}
	
	void FailMission()
	{
		if(GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper)
		{	
			GUIManagerInGame.Instance.killedBySniper = true;
			GetComponentInChildren<AudioSource>().Play();
			GUIManagerInGame.Instance.playerObj.GetComponent<FPSPlayer>().ApplyDamage(999.0f, false); // fail
		}
		
		GUI_Controller.resume = false;
		GUI_Controller.missionfailed = true;
		GUIManagerInGame.missionfailed = true;
		GUIManagerInGame.Instance.stateGame = GUIManagerInGame.GamePlayState.FAILED;
		
		// Disabling the component stops Update but not outside calls to ApplyDamage.
		enabled = false;
		
	}
}

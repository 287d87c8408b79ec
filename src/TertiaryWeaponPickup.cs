/*
 * Picks up a weapon when the player enters the trigger. In JungleNight_First it marks the level as
 * finishable, gives the player the tertiary weapon and hides the GPS indicator. In
 * SeaPortCollection it completes objective 0 and releases the last wave. The object plays a sound
 * and destroys itself in every mission.
 */
using UnityEngine;

public class TertiaryWeaponPickup : MonoBehaviour
{

    public GameState.AllGuns weaponType; // what will be the new weapon
    public AudioClip pickupSound;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
		// OnTriggerEnter only fires if a collider is set as a trigger and one of the two objects
		// has a Rigidbody.
		if(col.gameObject.tag == "Player")
		{
			if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First)
			{
				GameState.GetInstance.shouldFinishLevel = true;
				col.gameObject.GetComponent<FPSPlayer>().PlayerWeaponsComponent.SelectWeaponTertiary(weaponType);
				GPSIndicator.Instance.DisableGPSIndicator();
			}
			else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortCollection)
			{
				ObjectivesManager.Instance.ObjectiveCompleted(0);
				GameController.Instance.holdLastWave = false;
			}
			
			if(PlayerPrefs.GetInt("soundfx") == 1 && pickupSound)
			{
				// PlayClipAtPoint uses a temporary audio source, so the sound keeps playing after
				// this object is destroyed on the next line.
				AudioSource.PlayClipAtPoint(pickupSound, transform.position);
			}
			
			 
			Destroy(this.gameObject);
		}
    }
}

/*
 * Trigger on a pickup's child collider: when the Player touches it, hands the parent's
 * CustomizablePowerUp to PowerUpManager, plays its pickup sound if effects are on, and destroys
 * the whole pickup. PlayClipAtPoint uses its own audio object, so the sound outlives the destroy.
 */
using UnityEngine;

public class TakeablePowerUp : MonoBehaviour
{
	private CustomizablePowerUp customPowerUp;

	void Start(){
		customPowerUp = transform.parent.gameObject.GetComponent<CustomizablePowerUp>() ;
	}
	void OnTriggerEnter(Collider collider) {
		if (collider.tag == "Player"){
			PowerUpManager.Instance.Add(customPowerUp);

			if (customPowerUp.pickUpSound != null && PlayerPrefs.GetInt("soundfx") == 1)
				AudioSource.PlayClipAtPoint(customPowerUp.pickUpSound, transform.position);
				
			Destroy(transform.parent.gameObject);				
		}
	}
}

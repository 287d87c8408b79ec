/*
 * Relays damage that hits this collider to the player's FPSPlayer, which Start finds through the
 * main camera's CameraKick playerObj.
 */
using UnityEngine;


public class LeanColliderDamage : MonoBehaviour {

    FPSPlayer FPSPlayerComponent;
	// Use this for initialization
	void Start () {

        FPSPlayerComponent = Camera.main.GetComponent<CameraKick>().playerObj.GetComponent<FPSPlayer>();
	}
	
	 public void ApplyDamage ( float damage  ){
        FPSPlayerComponent.ApplyDamage(damage, false);
     }
}

/*
 * Spawns an enemy grenade from the shoot point when the target is more than 5 units away, setting
 * its GrenadeScript's radius, damage multiplier, force and a 4-second fuse.
 */
using UnityEngine;

public class GrenadeThrow : MonoBehaviour
{
	public GameObject GrenadeObject;
	public GameObject shootPointObject;
	void Start ()
	{	
	}

	// Update is called once per frame
	void Update ()
	{

	}

	// Given The Target Position, Throws a Grenade approx. near that position
	public void ThrowGrenade(Transform target, float radius, float DMG){
		// The grenade travels along the shoot point's forward direction; the target sets only the
		// force, not the aim.
		Vector3 throwDirection = shootPointObject.transform.forward;
		float distance = Vector3.Distance(shootPointObject.transform.position, target.position);
		if(distance > 5f){
			GameObject grenade = Instantiate(GrenadeObject, shootPointObject.transform.position, shootPointObject.transform.rotation);
			GrenadeScript grenadeScript = grenade.GetComponent<GrenadeScript>();
			grenadeScript.player = shootPointObject;
			grenadeScript.forceDirection = throwDirection;
			grenadeScript.radius = radius;
			grenadeScript.isEnemyGrenade = true;
			float heightDifference = target.position.y - shootPointObject.transform.position.y;
			// Force grows with distance and height gap: 20 units away with the target 2 units
			// higher gives 20 × 42 = 840.
			float forcePerUnit = 40f + heightDifference;
			grenadeScript.force = distance * forcePerUnit;
			grenadeScript.explodeTimer = 4f;
			grenadeScript.grenade = true;
			grenadeScript.damageMultiplier = DMG;
		}
		Debug.Log("***Throwing Grenade***");
	}
}

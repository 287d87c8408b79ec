/*
 * Re-enables the assigned box collider whenever any collider enters, with no tag check.
 */
using UnityEngine;

public class EdgeClimbTriggerActivate : MonoBehaviour {
	
	public BoxCollider triggerToActivate;
	
	void OnTriggerEnter (Collider other) {
		triggerToActivate.enabled = true;
	}

}

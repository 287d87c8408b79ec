/*
 * Lifts the player over a ledge while they stay in this trigger by forcing the walker into
 * climbing with full upward input. On exit it turns off its own collider until
 * EdgeClimbTriggerActivate turns it back on.
 */
using UnityEngine;

public class EdgeClimbTrigger : MonoBehaviour {
	
	private GameObject playerObj;
	public float upwardPullForce = 0.3f;
	
	void Start () {
		playerObj = Camera.main.transform.GetComponent<CameraKick>().playerObj;
	}
	
	void OnTriggerStay(Collider other) {
		FPSRigidBodyWalker walker = playerObj.GetComponent<FPSRigidBodyWalker>();
	
		if(other.gameObject.tag == "Player") {
			// VelocityChange ignores mass and is added on every physics step the player stays
			// inside, so the upward speed keeps growing.
			playerObj.GetComponent<Rigidbody>().AddForce(new Vector3(0,upwardPullForce,0),ForceMode.VelocityChange);
			walker.climbing = true;
			walker.noClimbingSfx = true;
			walker.inputY = 1f;
			walker.grounded = true;
			walker.jumpBtn = false;
		}
	
	}
	
	
	void OnTriggerExit(Collider other) {
		FPSRigidBodyWalker walker = playerObj.GetComponent<FPSRigidBodyWalker>();
	
		if(other.gameObject.tag == "Player") {
			walker.climbing = false;  //revert to falling
            walker.noClimbingSfx = false;
            gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}

}

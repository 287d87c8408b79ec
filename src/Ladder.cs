/*
 * Keeps the player in the walker's climbing state while they are inside this ladder trigger, and
 * can mute the climbing sounds. On exit it restores falling, clears the jump flag and pushes
 * landStartTime ahead.
 */
using UnityEngine;

public class Ladder : MonoBehaviour {
	
	GameObject playerObj;
    InputControl InputComponent;
    public bool playClimbingAudio = true;

	void Start () {
		playerObj = Camera.main.transform.GetComponent<CameraKick>().playerObj;
        InputComponent = playerObj.GetComponent<InputControl>();
    }
	
	void OnTriggerStay(Collider other) {
		if(other.gameObject.tag == "Player") {
			FPSRigidBodyWalker walker = playerObj.GetComponent<FPSRigidBodyWalker>();
			walker.climbing = true;
            if (!playClimbingAudio)
            {
                walker.noClimbingSfx = true;
            }

            // Holding crouch while vertical input is below 0.1 in size clears crouchState.
            if(Mathf.Abs(walker.inputY) < 0.1f && InputComponent.crouchHold)
                walker.crouchState = false;

		}
	}
	
	
	void OnTriggerExit(Collider other) { //revert to falling
		if(other.gameObject.tag == "Player") {
			FPSRigidBodyWalker walker = playerObj.GetComponent<FPSRigidBodyWalker>();
            walker.climbing = false;
            // landStartTime is set a quarter second ahead of the current time.
            walker.landStartTime = Time.time + 0.25f;
            walker.jumpBtn = false;
            walker.noClimbingSfx = false;
        }
	}
}

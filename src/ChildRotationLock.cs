/*
 * Detaches itself from its parent, then each frame turns to the grenade camera's yaw plus 180
 * degrees, with no pitch or roll.
 */
using UnityEngine;

public class ChildRotationLock : MonoBehaviour {
	public Transform target;	
	void Awake(){
		
		// An object tagged grenadeCam must exist by Awake, or this lookup fails.
		target = GameObject.FindWithTag("grenadeCam").transform;
		
		// Once it has no parent, the parent's rotation no longer moves this object.
		transform.parent = null;
	}
	void Update () {

		if(transform)
		transform.eulerAngles = new Vector3(0,target.eulerAngles.y+180,0);

	}
}

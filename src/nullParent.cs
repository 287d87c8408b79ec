/*
 * Detaches the object from its parent in Awake, making it a scene root.
 */
using UnityEngine;

public class nullParent : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		transform.parent = null;

	}
	
}

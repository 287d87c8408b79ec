/*
 * Destroys its game object five seconds after every time it is enabled, through a delayed Invoke
 * of destroyObj.
 */
using UnityEngine;

public class RemoveRagdoll : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	
	}
	void OnEnable () {
		Invoke("destroyObj",5);
	}
	void destroyObj(){
		Destroy(this.gameObject);
	}
	// Update is called once per frame
	void Update () {	
	}
}

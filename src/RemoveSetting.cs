/*
 * Sends a StopSetting message to the scene object named PlayBtn when RemoveSettingg is invoked.
 */
using UnityEngine;

public class RemoveSetting : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	void RemoveSettingg(){
		GameObject.Find("PlayBtn").SendMessage("StopSetting");
	}
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Each frame, checks every KeyCode value for a new press and logs it. OnGUI draws the last key
 * pressed in the top-left corner.
 */
using UnityEngine;

public class KeyCodeDebugger : MonoBehaviour {

	private string lastKey = "none";

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		foreach(KeyCode k in System.Enum.GetValues(typeof(KeyCode))) {
			if(Input.GetKeyDown(k)) {
				Debug.Log("KeyCode down: " + k);
				lastKey = "" + k;
			}
		}
	}

	void OnGUI() {
		GUI.Label(new Rect(0, 0, 200, 150), "Last Key Pressed = " + lastKey);
	}
}

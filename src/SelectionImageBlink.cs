/*
 * Restarts the SelectionImageBlink animator state from its start every time the object is enabled.
 */
using UnityEngine;

public class SelectionImageBlink : MonoBehaviour {

	void OnEnable () {
		GetComponent<Animator>().Play("SelectionImageBlink");
	}
}

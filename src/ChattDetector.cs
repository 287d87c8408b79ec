/*
 * Every detectDelay seconds, casts a ray 50 units straight up against detectMask. Rain is shown
 * only when nothing is overhead, so it turns off under cover.
 */
using UnityEngine;
using System.Collections;

public class ChattDetector : MonoBehaviour {

	public GameObject rainObj;
	public LayerMask detectMask;
	RaycastHit hit;
	public float detectDelay;
	public bool doDetect;
	void Start () {
		StartCoroutine(DetectRoutine(detectDelay));
	}

	IEnumerator DetectRoutine(float delay){
		// doDetect is read only before each wait, so clearing it stops the loop after at most one
		// more wait; Detect checks it again.
		while(doDetect){
			yield return new WaitForSeconds(delay);
			Detect();
		}
	}

	void Detect(){
		if(!doDetect)
			return;

		rainObj.SetActive(!Physics.Raycast(transform.position,Vector3.up,50f,detectMask));

		if(Physics.Raycast(transform.position,Vector3.up,50f,detectMask))
			print("Chatt");
	}

}

/*
 * Passes hits on this child object to the TargetAI on the root of its hierarchy.
 */
using UnityEngine;

public class TargetDamage : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ApplyDamage()
	{
		transform.root.GetComponent<TargetAI>().ApplyDamage();
	}
}

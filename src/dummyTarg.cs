/*
 * Sends the NavMeshAgent toward the target's position once at start and never updates the
 * destination afterwards.
 */
using UnityEngine;
using UnityEngine.AI;
public class dummyTarg : MonoBehaviour {

    public Transform target;
    public  NavMeshAgent agent;

    // Use this for initialization
    void Start () {

        agent.SetDestination(target.position);

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Represents one AI cover spot. It hides its child markers, hands out a child point position while
 * marking itself occupied, and tests whether a target is in range and unobstructed.
 * CoverPointsManager calls CanSeeTarget while choosing a cover, and the last values passed in
 * drive the blue debug line drawn while the cover is occupied.
 */
using UnityEngine;

public class CoverParent : MonoBehaviour {
	
	public bool occupied;
	public Transform[] childPoints;
	public Transform selectedChild;
	float lastShootRange;
	Vector3 lastTargetPos = Vector3.zero;
	
	void Awake () {
	}
	// Use this for initialization
	void Start () {
		// GetComponentsInChildren also returns this object's own Transform, so the array includes
		// the parent itself and is not empty after Start.
		childPoints = GetComponentsInChildren<Transform> ();
		foreach (Transform t in childPoints) {
			if(t.GetComponent<MeshRenderer>())
			{
				t.GetComponent<MeshRenderer>().enabled = false;
			}
		}
		
	}
	
	/// <summary>
	/// Keeps whichever point is farther from playerPosition, so it returns the child farthest from
	/// the player, and ties keep the earlier point; it relies on Start having filled childPoints.
	/// </summary>
	public Vector3 GetValidChild(Vector3 playerPosition){
		Transform currentPoint = null;
		foreach(Transform t in childPoints){
			if(currentPoint == null){
				currentPoint = t;
			}
			else if(Vector3.Distance(playerPosition, t.position) > Vector3.Distance(playerPosition, currentPoint.position)){
				currentPoint = t;
			}
		}
		return currentPoint.position;
	}
	
	
	/// <summary>
	/// Uses the same farthest-point choice as GetValidChild, and also marks this cover occupied and
	/// stores the chosen child until ReleaseCoverPoint is called.
	/// </summary>
	public Vector3 OccupyCoverPoint( Vector3 playerPosition){
		Transform currentPoint = null;
		foreach(Transform t in childPoints){
			if(currentPoint == null){
				currentPoint = t;
			}
			else if(Vector3.Distance(playerPosition, t.position) > Vector3.Distance(playerPosition, currentPoint.position)){
				currentPoint = t;
			}
		}
		occupied = true;
		selectedChild = currentPoint;
		return currentPoint.position;
	}
	
	public	void ReleaseCoverPoint(){
		occupied = false;
	}
	
	void Update () {
		//logic for raycast drawing for cover range
		if(occupied && lastShootRange > 0)
		{
			Vector3 shootDir = (lastTargetPos - transform.position ).normalized;
			shootDir = shootDir * lastShootRange + transform.position; 
			Debug.DrawLine(transform.position, shootDir, Color.blue);
		}
	}
	
	// to test if current cover point can see the player
	public bool CanSeeTarget (float shootRange, Vector3 targetPosition) {
		lastTargetPos = targetPosition;
		lastShootRange = shootRange;
		
		float maxDist = shootRange;
		float dist = Vector3.Distance(transform.position, targetPosition);
		if(dist > maxDist){
			return false;
		}
		
		RaycastHit hit;
		Vector3 selfPos = transform.position;

		// Any collider on the manager's searchMask between this point and the target blocks the
		// line of sight.
		if(!Physics.Linecast(selfPos, targetPosition, out hit, (int)CoverPointsManager.Instance.searchMask)){

			Vector3 dir = transform.position - targetPosition;
			float angle = Vector3.Angle(transform.forward, dir);
			
			// Vector3.Angle returns 0 to 180 degrees, so this returns false only when the
			// direction exactly matches forward.
			if(angle > 0){
				return true;
			}
			else{
				return false;
			}
		}
		else{
			return false;
		}
		
		
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere (transform.position, 0.1f);
	}
}

/*
 * Gathers every CoverParent tagged coverPoint into one list, and through a static Instance set in
 * Awake lets an AI pick the nearest free cover that lies between it and its target and can see
 * both.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoverPointsManager : MonoBehaviour {
	public List<CoverParent> coverPoints;
	/// <summary>
	/// The layers that CoverParent.CanSeeTarget uses for its obstruction linecast.
	/// </summary>
	public LayerMask searchMask = 0;
	
	private static CoverPointsManager instance;
	public static CoverPointsManager Instance {
		get {
			return instance;
		}
	}
	
	
	void Awake () {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		GameObject[] coverPointObjects = GameObject.FindGameObjectsWithTag("coverPoint");
		foreach(GameObject go in coverPointObjects)
		{
			// Appends to the list as it was set in the Inspector rather than replacing it.
			coverPoints.Add (go.GetComponent<CoverParent>());
		}
	}
	
	public CoverParent CoverValidAndAvailable(Vector3 aiPosition, Vector3 targetPosition, float shootRange){
		CoverParent currentPoint = null;
		
		foreach(CoverParent cp in coverPoints){
			float dist= -1f;
			float distAI = -1f;
			float other = -1f;
			
			if(!cp.occupied){
				distAI = Vector3.Distance(aiPosition, cp.transform.position);
				dist = Vector3.Distance(targetPosition, aiPosition);
				other = Vector3.Distance(targetPosition, cp.transform.position);
				
				// checking if cover point bewteen ai and soldier, and not behind soldier
				if(distAI < dist && distAI < other){
					if(cp.CanSeeTarget(shootRange, targetPosition)){
						// This second call overwrites the cover's stored target with aiPosition,
						// which its debug line then draws toward.
						if(cp.CanSeeTarget(shootRange, aiPosition)){
							//distance is ok, now check for nearest point
							if(currentPoint == null){
								currentPoint = cp;
							}
							else{
								float distCurrent = Vector3.Distance(aiPosition, currentPoint.transform.position);
								if(distAI < distCurrent){
									currentPoint = cp;
								}
							}
						}
					}	
				}
			}
		}
		return currentPoint;
	}
	public void RemoveCoverPoint(CoverParent cp){
		coverPoints.Remove(cp);
		// Destroys the cover's parent GameObject, which removes the cover and its siblings
		// together.
		Destroy(cp.transform.parent.gameObject);
	}
}

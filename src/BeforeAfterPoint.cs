/*
 * A trigger marker that, when an object tagged Player enters it, reports its point type to the
 * linked BeforeAfterSystem.
 */
using UnityEngine;

public class BeforeAfterPoint : MonoBehaviour {
	public enum PointType
	{
		before,
		center,
		after
	}
	
	public BeforeAfterSystem baSystem;
	public PointType pointType;
	
	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player")
		{
			baSystem.PointTrigger(pointType);
		}
	}
}

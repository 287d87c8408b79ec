/*
 * Records which side of a checkpoint the player moved toward. The center trigger must be entered
 * first; the next before or after trigger then sets the matching flag and clears that center
 * latch, so touching a before or after trigger again without passing the center does nothing.
 */
using UnityEngine;

public class BeforeAfterSystem : MonoBehaviour {

	public bool isAfterPoint;
	public bool isBeforePoint;
	bool centerTrigger = false;
	
	public void PointTrigger(BeforeAfterPoint.PointType pointType)
	{
		switch(pointType)
		{
		case BeforeAfterPoint.PointType.before:
			if(centerTrigger)
			{
				isBeforePoint = true;
				isAfterPoint = false;
				centerTrigger = false;
			}
			break;
		case BeforeAfterPoint.PointType.center:
				centerTrigger = true;
			break;
		case BeforeAfterPoint.PointType.after:
			if(centerTrigger)
			{
				isBeforePoint = false;
				isAfterPoint = true;
				centerTrigger = false;
			}
			break;
		}
	}
}

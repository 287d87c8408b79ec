/*
 * Base of the touch-driven scripts: each frame it goes through the screen's touches and sends this
 * object the message for each one's phase (OnTouchBegan, OnTouchMoved, OnTouchEndedAnywhere), which
 * the subclass handles as it needs.
 */
using UnityEngine;

public class TouchLogic : MonoBehaviour
{
	void Update()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			TouchPhase phase = Input.GetTouch(i).phase;
			if (phase == TouchPhase.Began)
			{
				SendMessage("OnTouchBegan", SendMessageOptions.DontRequireReceiver);
			}
			else if (phase == TouchPhase.Moved)
			{
				SendMessage("OnTouchMoved", SendMessageOptions.DontRequireReceiver);
			}
			else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
			{
				SendMessage("OnTouchEndedAnywhere", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

/*
 * Scrolls a RectTransform sideways with touch input. A touch counts as a scroll only after it
 * moves more than minSwipeDist pixels sideways from where it started. While scrolling, each touch
 * moves the target by its horizontal delta times scrollSpeed, scaled by frame time.
 */
using UnityEngine;
public class Draggable : MonoBehaviour {
	public RectTransform m_transform;
	public bool startScroll = false;
	private Vector2 startPos;
	private float swipeStartTime;
	public float minSwipeDist = 10;
	public float maxSwipeTime = 20;
	public float scrollSpeed = 10;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		foreach (Touch touch in Input.touches) {
			switch (touch.phase) {
			case TouchPhase.Began:
				
				startPos = touch.position;
				
				break;

            case TouchPhase.Moved:
                if (!startScroll)
                {
                    float dist = Mathf.Abs(touch.position.x - startPos.x);
                    if (dist > minSwipeDist)
                    {
                        startScroll = true;
                    }
                }

                break;
            // A finger that stops moving ends the scroll and resets the start point, so the
            // threshold must be passed again before scrolling resumes.
            case TouchPhase.Stationary:
                startScroll = false;
                startPos = touch.position;

                break;
            case TouchPhase.Ended:
                startScroll = false;

                break;
		}

		float swipeTime = Time.time - swipeStartTime;
		if (startScroll)
		{
			print("Delta: " + touch.deltaPosition.x);
			// With scrollSpeed 10 and a 4-pixel delta, the target moves 40 times deltaTime units
			// to the right.
			m_transform.Translate(Vector3.right * scrollSpeed * touch.deltaPosition.x * Time.deltaTime);
		}
	}
}
}

/*
 * Scales an item up to 1.5 times its size as its x position nears the middle of the screen, and
 * restores its original scale outside a band of two thirds of the screen width on each side.
 */
using UnityEngine;

public class Scrollitems : MonoBehaviour {

	private Vector3 orignalScale;

	private float area;

	// Use this for initialization
	void Start () {
		orignalScale =transform.localScale;	

		area = Screen.width*.66f;
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.x>=Screen.width*.5f-area && transform.position.x<=Screen.width*0.5f+area){
			float distance = Mathf.Abs(transform.position.x - (Screen.width)*.5f);

			distance = area - distance;

			// For a screen 1000 wide, area is 660: at x = 500 the factor is 1.5. At x = 280,
			// distance becomes 440 and the factor 1.0, so growth only starts within 220 pixels of
			// the centre.
			this.transform.localScale = orignalScale * Mathf.Clamp(1.5f*(distance/area),1.0f,1.5f);

		}else{
			transform.localScale = orignalScale;
		}
	}
}

/*
 * Places this object over a target every frame at the target's position raised by yOffset, and
 * optionally copies the target's Y rotation. It can unparent itself at start so a parent's motion
 * no longer adds to the follow.
 */
using UnityEngine;

public class XYZFollow : MonoBehaviour
{	
	public Transform	target			= null;
	public bool			allowYRotation	= true;
	public bool			detachParent	= false;

	public float		xOffset				= 0f;
	public float		yOffset				= 0.75f;
	public float		zOffset				= 0f;

	// Use this for initialization
	void Start () 
	{
		// Unparenting keeps the current world position.
		if (detachParent == true) transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (target)
		{
			transform.position = new Vector3(target.position.x, target.position.y + yOffset, target.position.z);

			if (allowYRotation == true)
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, target.eulerAngles.y, transform.eulerAngles.z);
			}
		}
	}
}

/*
 * Tracks a target on the horizontal plane, keeping its own height and optionally copying the
 * target's Y rotation.
 */
using UnityEngine;

public class XZFollow : MonoBehaviour
{	
	public Transform	target			= null;
	public bool			allowRotation	= true;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (target)
		{
			transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);

			if (allowRotation == true)
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, target.eulerAngles.y, transform.eulerAngles.z);
			}
		}
		else
		{
			// An unassigned or destroyed target both test false, so either one makes this object
			// remove itself.
			Destroy(this.gameObject);
		}
	}
}

/*
 * Holds one inspector flag, doesMakeStop, on a waypoint object, with no logic.
 */
using UnityEngine;

public class WaypointScript : MonoBehaviour 
{
	public bool doesMakeStop;
}

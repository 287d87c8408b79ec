// Stand-in for the shooter kit's patrol waypoint: a point of the level that knows the waypoints it leads to, those
// set in connected or else every other waypoint in plain sight of it.
using System.Collections.Generic;
using UnityEngine;

public class AutoWayPoint : MonoBehaviour
{
	public List<AutoWayPoint> connected = new List<AutoWayPoint>();

	void Awake()
	{
		if (connected.Count == 0)
			foreach (AutoWayPoint point in FindObjectsOfType<AutoWayPoint>())
				if (point != this && !Physics.Linecast(transform.position, point.transform.position))
					connected.Add(point);
	}
}

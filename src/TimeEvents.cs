/*
 * Reports when in a play session each mission is started: AddMissionNum sends an analytics event
 * with the mission's number and the seconds played since launch. LevelManager calls it through
 * instance when the menu has one.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeEvents : MonoBehaviour
{
	public static TimeEvents instance = null;

	void Awake()
	{
		instance = this;
	}

	public void AddMissionNum(int missionNum)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("Mission", missionNum);
		parameters.Add("Seconds", (int)Time.realtimeSinceStartup);
		UnityEngine.Analytics.Analytics.CustomEvent("Mission Started", parameters);
	}
}

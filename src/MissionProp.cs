/*
 * A prop of a scene several missions share that belongs to only some of them: in any other mission
 * Awake hides it, so that none of its components starts.
 */
using UnityEngine;

public class MissionProp : MonoBehaviour
{
	public GameState.AllMissions[] missions;

	void Awake()
	{
		if (System.Array.IndexOf(missions, GameState.GetInstance.currentMission) < 0)
		{
			gameObject.SetActive(false);
		}
	}
}

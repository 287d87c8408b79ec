// Stand-in for the power-up package's manager: Add starts a power-up, which then runs for its duration of game time
// (taking the same one again starts it over); starts and ends are logged. It keeps what it needs, as the pick-up
// is destroyed when taken.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PowerUpManager : MonoBehaviour
{
	static PowerUpManager instance;
	// The running power-ups by name, with the game time each ends.
	public Dictionary<string, float> running = new Dictionary<string, float>();

	public static PowerUpManager Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<PowerUpManager>();
			if (instance == null)
				instance = new GameObject("PowerUpManager").AddComponent<PowerUpManager>();
			return instance;
		}
	}

	public void Add(CustomizablePowerUp powerUp)
	{
		running[powerUp.name] = Time.time + powerUp.duration;
		Debug.Log("PowerUp: " + powerUp.name + " for " + powerUp.duration + " s");
	}

	void Update()
	{
		foreach (string name in running.Where(p => Time.time >= p.Value).Select(p => p.Key).ToList())
		{
			running.Remove(name);
			Debug.Log("PowerUp: " + name + " ended");
		}
	}
}

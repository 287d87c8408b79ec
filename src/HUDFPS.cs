/*
 * Keeps a smoothed frames-per-second reading: each frame moves the average frame time 10% toward
 * the latest delta, so a steady 0.02 seconds gives 50.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	private static HUDFPS instance = null;
	
	private float deltaTime = 0.0f;
	private int time = 0;
	private int lastTime = 0;
	public float fps = 0;

	public static HUDFPS Instance 
	{
		get {
			return instance;
		}
	}
	void Awake()
	{
		instance = this;
	}
	// Update is called once per frame

	void Update ()
	{
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		time = (int)Time.timeSinceLevelLoad;
		fps = 1.0f / deltaTime;
	}

}

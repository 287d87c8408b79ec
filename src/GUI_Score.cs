/*
 * A static score shared across scripts, reset to zero when an instance awakes.
 */
using UnityEngine;

/* Get player's score */
public class GUI_Score : MonoBehaviour
{
	
	public static  int score;
	
	void Awake()
	{
		score = 0;
	}
	
	void OnGUI()
	{
	}
	
}

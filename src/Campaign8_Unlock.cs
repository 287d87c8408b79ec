/*
 * Makes sure this campaign's first level is saved as unlocked, then shows the unlocked object for
 * the first unlockedCount of sixteen slots and the locked object for the rest.
 */
using UnityEngine;

public class Campaign8_Unlock : MonoBehaviour {
	
	void Awake(){
		
		// A zero or missing value becomes 1; higher saved counts are left alone.
		if(PlayerPrefs.GetInt("campaign8Completed") == 0){			
			PlayerPrefs.SetInt("campaign8Completed",1);			
		}		
		unlockedCount =  PlayerPrefs.GetInt("campaign8Completed");
	}
	
	// Use this for initialization
	void Start () {			
		for (int i=1; i<=16; i++) {
			// A count of 16 or more opens all slots; both arrays need sixteen entries.
			if(i <= unlockedCount){				
				unlocked[i-1].SetActive(true);
				locked[i-1].SetActive(false);
			}else{
				unlocked[i-1].SetActive(false);
				locked[i-1].SetActive(true);
			}
			
		}
		
	}
	
	public GameObject[] locked;
	public GameObject[] unlocked;
	public int unlockedCount;
}

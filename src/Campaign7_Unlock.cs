/*
 * Reads this campaign's unlocked level count from saved data, with one as the floor. Start uses it
 * to switch sixteen slot objects between their open and locked looks.
 */
using UnityEngine;

public class Campaign7_Unlock : MonoBehaviour {
	
	void Awake(){
		
		// The key is saved as 1 on first run so that the first level is never locked.
		if(PlayerPrefs.GetInt("campaign7Completed") == 0){			
			PlayerPrefs.SetInt("campaign7Completed",1);			
		}		
		unlockedCount =  PlayerPrefs.GetInt("campaign7Completed");
	}
	
	// Use this for initialization
	void Start () {			
		for (int i=1; i<=16; i++) {
			// Slot i is shown open when i is at most the count; entries i-1 in both arrays are
			// toggled as a pair.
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

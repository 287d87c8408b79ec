/*
 * Loads the number of unlocked levels for this campaign from PlayerPrefs, never below one. It then
 * shows sixteen slots as open or locked by comparing each slot number with that count.
 */
using UnityEngine;

public class Campaign5_Unlock : MonoBehaviour {
	
	void Awake(){
		
		// Saving 1 here keeps level one open from the first launch on.
		if(PlayerPrefs.GetInt("campaign5Completed") == 0){			
			PlayerPrefs.SetInt("campaign5Completed",1);			
		}		
		unlockedCount =  PlayerPrefs.GetInt("campaign5Completed");
	}
	
	// Use this for initialization
	void Start () {			
		for (int i=1; i<=16; i++) {
			// The count caps nothing: any value of 16 or more opens every slot.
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

/*
 * On load, makes sure at least one level of this campaign counts as unlocked in saved preferences.
 * It then toggles sixteen slot objects so that the first unlockedCount slots look open.
 */
using UnityEngine;

public class Campaign4_Unlock : MonoBehaviour {
	
	void Awake(){
		
		// GetInt gives 0 for an unset key, so a fresh save becomes 1.
		if(PlayerPrefs.GetInt("campaign4Completed") == 0){			
			PlayerPrefs.SetInt("campaign4Completed",1);			
		}		
		unlockedCount =  PlayerPrefs.GetInt("campaign4Completed");
	}
	
	// Use this for initialization
	void Start () {			
		for (int i=1; i<=16; i++) {
			// The locked and unlocked arrays are indexed from 0, so slot i uses entry i-1; each
			// must hold 16 objects.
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

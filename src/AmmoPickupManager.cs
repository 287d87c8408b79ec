/*
 * Reuses a fixed, inspector-filled array of pickup objects: the last Awake sets the shared
 * instance, Start hides them all, GetPickupFromPool activates and returns the first inactive one
 * or null when every entry is in use, and the timed return hides it again after the given seconds.
 */
using UnityEngine;
using System.Collections;

public class AmmoPickupManager : MonoBehaviour 
{
	public GameObject[] ammoPickupPool;
	static AmmoPickupManager instance;
	
	public static AmmoPickupManager Instance
    {
        get { return instance;}
    }
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		for( int i=0; i<ammoPickupPool.Length; i++ )
		{
			ammoPickupPool[i].SetActive(false);
		}
	}
	
	public GameObject GetPickupFromPool()
	{
		for( int i=0; i<ammoPickupPool.Length; i++ )
		{
			if( ammoPickupPool[i].activeSelf == false )
			{
				ammoPickupPool[i].SetActive(true);
				return ammoPickupPool[i];
			}
		}
		return null;
	}

    public void ReturnBulletToPool(GameObject ammoPickup, float sec)
    {
        StartCoroutine(FreePickup(ammoPickup, sec));
    }
    private IEnumerator FreePickup(GameObject ammoPickup, float sec)
    {
        yield return new WaitForSeconds(sec);
        ammoPickup.SetActive(false);
    }
}

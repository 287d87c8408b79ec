/*
 * Keeps a fixed pool of bullet-trail objects created in Start. GetBulletFromPool hands out and
 * activates the first inactive one. ReturnBulletToPool deactivates it after a delay through a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletTrailManager : MonoBehaviour 
{
	static BulletTrailManager instance;

	public GameObject[] bulletTrailsPool;
	public GameObject bulletTrailPrefab;
	public int poolCount = 20;
	public float timeOriginal = 0.3f;

	public static BulletTrailManager Instance 
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}


	void Start () 
	{
		bulletTrailsPool = new GameObject[poolCount];

		for(int i = 0; i < poolCount; i++)
		{
			bulletTrailsPool[i] = Instantiate(bulletTrailPrefab);
			bulletTrailsPool[i].SetActive(false);
			bulletTrailsPool[i].GetComponent<TrailRenderer>().Clear();
			// Records the prefab trail's time, which is the same value for every copy.
			timeOriginal = bulletTrailsPool[i].GetComponent<TrailRenderer>().time;
		}
	}

	public GameObject GetBulletFromPool ()
	{
		for (int i= 0; i < poolCount; i++)
		{
			if(!bulletTrailsPool[i].activeSelf)
			{

				bulletTrailsPool[i].SetActive(true);
				return bulletTrailsPool[i];
			}
		}

		// All poolCount trails are in use, so the caller receives null.
		return null;
	}

	public void ReturnBulletToPool(GameObject bullet, float sec)
	{
		StartCoroutine(FreeBullet(bullet, sec));
	}

	IEnumerator FreeBullet(GameObject bullet, float sec)
	{
		yield return new  WaitForSeconds(sec);
		bullet.GetComponent<Rigidbody>().isKinematic = true;
		// Flips the sign of the trail's time before the trail is deactivated.
		bullet.GetComponent<TrailRenderer>().time = -bullet.GetComponent<TrailRenderer>().time;
		bullet.SetActive(false);

	}

}

/*
 * Keeps one weapon pickup at this point. A gun spawns on the first frame, and once that instance
 * is gone a countdown of spawnTime seconds runs before the next one appears.
 */
using UnityEngine;

public class WeaponSpawn : MonoBehaviour
{
	public GameObject gunPrefab;
	public GameObject gunInstance;
	public float spawnTime = 30.0f;
	private float timeLeft;
	
	void Start ()
	{
		timeLeft = 0.0f;
	}

	void Update()
	{
        if ( timeLeft > spawnTime || gunInstance )
        {
            timeLeft = spawnTime;
        }
		else
		{
			if( timeLeft <= 0.0f )
			{
				timeLeft = 0f;
				Spawn();
			}
		}

		if( !gunInstance )
        {
            timeLeft -= Time.deltaTime;
        }
    }

	void Spawn()
	{
		gunInstance = Instantiate(gunPrefab, transform.position, transform.rotation);
        timeLeft = spawnTime;
	}
}

/*
 * Replaces an object with a randomly rotated debris prefab when a collision's summed impact force
 * exceeds 25, or when DestroyIt is called. It then notifies the nearest BlockageManager on the
 * object or a parent. The destroyed flag stops repeat calls, made before Destroy takes effect,
 * from spawning debris or notifying twice.
 */
using UnityEngine;

public class Hit : MonoBehaviour {

	public GameObject DestroyedObject;
	
	private bool destroyed;
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.impactForceSum.magnitude > 25)
		{
			DestroyIt();
		}
	}
	
	public void DestroyIt()
	{
		if(destroyed == true)
			return;
		
		destroyed = true;
		
		if(DestroyedObject)
		{
			GameObject go_Debris = Instantiate(DestroyedObject, transform.position, transform.rotation);

			float temp_RandomNumberX = Random.Range(0, 180);
			float temp_RandomNumberY = Random.Range(0, 180);
			float temp_RandomNumberZ = Random.Range(0, 180);
			
			go_Debris.transform.Rotate(temp_RandomNumberX, temp_RandomNumberY, temp_RandomNumberZ);
		}
		
		if(GetComponentInParent<BlockageManager>())
			GetComponentInParent<BlockageManager>().AnObjectDestroyed();
		
		Destroy(gameObject);
	}
}

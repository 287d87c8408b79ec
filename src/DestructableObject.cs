/*
 * A destructible target that can be destroyed once. Destroying it starts the animation, shows the
 * explosion, plays the sound, removes the minimap marker and reports to DestructibleManager.
 */
using UnityEngine;

public class DestructableObject : MonoBehaviour {
	public GameObject explosionEffect;
	public AudioClip explosionSound;
	public Rigidbody[] rigidBodies;
	public bool destructed = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Destruct()
	{
		// The destructed flag makes repeat calls do nothing, so the manager counts each target
		// only once.
		if (destructed)
			return;
		
		// Reads slot 1, so rigidBodies needs at least two entries, and that body or one of its
		// children must carry an Animator.
		rigidBodies[1].GetComponentInChildren<Animator>().enabled = true;
		destructed = true;
		explosionEffect.SetActive(true);
		GetComponent<AudioSource>().PlayOneShot(explosionSound);
		if(GetComponent<bl_MiniMapItem>() != null)
		{
			Destroy(GetComponent<bl_MiniMapItem>());
		}
		
		DestructibleManager.Instance.Destruct();
	}
}

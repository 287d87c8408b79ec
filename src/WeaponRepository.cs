/*
 * Destroys one repository exactly once. It deletes its listed objects, calls DestroyIt on every
 * child Hit, reports to the manager, then deletes itself.
 */
using UnityEngine;

public class WeaponRepository : MonoBehaviour 
{
	public GameObject[] destroyables;
	Hit[] blockageObjects;

	bool destroyed = false;

	// Use this for initialization
	void Start () 
	{
		blockageObjects = GetComponentsInChildren<Hit>();
	}

	public void DestroyWeaponRepository()
	{
		// The flag turns repeat calls into no-ops, so the manager's counter drops only once per
		// repository.
		if(destroyed)
			return;

		destroyed = true;

		foreach(GameObject go in destroyables)
		{
			Destroy(go);
		}

		foreach(Hit h in blockageObjects)
		{
			h.DestroyIt();
		}

		WeaponRepositoryManager.Instance.WeaponRepositoryDestroyed();
		Destroy(this.gameObject);
	}
}

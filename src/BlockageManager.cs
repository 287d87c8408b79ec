/*
 * Counts the breakable parts (Hit) of a blockage, the objects under this one. Each part destroyed
 * shows the progress; when the last one goes, the blockage objective (0) is complete.
 */
using UnityEngine;

public class BlockageManager : MonoBehaviour
{
	int totalObjects;
	int destroyedObjects = 0;

	void Start()
	{
		totalObjects = GetComponentsInChildren<Hit>().Length;
	}

	public void AnObjectDestroyed()
	{
		destroyedObjects++;
		ObjectivesManager.Instance.ShowNotificiationAlert("Blockage Destroyed: " + destroyedObjects + "/" + totalObjects, 0f);
		if (destroyedObjects == totalObjects)
		{
			ObjectivesManager.Instance.ObjectiveCompleted(0);
		}
	}
}

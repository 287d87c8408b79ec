/*
 * Counts down the weapon repositories of the k_SeaPortFirst mission. It becomes the static
 * instance only in that mission; in any other mission its object is destroyed in Awake. Start
 * shows only the first repository, and each destruction report lowers the count, shows a progress
 * alert and, at zero, completes objective 0 and flags the level to finish.
 */
using UnityEngine;

public class WeaponRepositoryManager : MonoBehaviour 
{
	private static WeaponRepositoryManager instance = null;
	public static WeaponRepositoryManager Instance {get { return instance; } }
	public WeaponRepository[] weaponObjects;

	public int weaponObjectsCount = 0;

	void Awake()
	{
		if(GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst)
		{
			instance = this;
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	// Use this for initialization
	void Start () 
	{
		weaponObjectsCount = weaponObjects.Length;
		foreach(WeaponRepository w in weaponObjects)
		{
			w.gameObject.SetActive(false);
		}
		// Needs at least one entry in weaponObjects.
		weaponObjects[0].gameObject.SetActive(true);
	}
	
	public void WeaponRepositoryDestroyed()
	{
		weaponObjectsCount--;
		string WeaponDestroyed = GameState.GetInstance.GetLocalizedString("Shipments Destroyed", I2.Loc.LocalizationManager.CurrentLanguage);

		// Example: with 4 repositories and 1 left, the alert shows the localized label followed by
		// ": 3/4".
		ObjectivesManager.Instance.ShowNotificiationAlert(WeaponDestroyed + ": " + (weaponObjects.Length - weaponObjectsCount) + "/" + weaponObjects.Length, 1f);

		if(weaponObjectsCount == 0)
		{
			ObjectivesManager.Instance.ObjectiveCompleted(0);
			GameState.GetInstance.shouldFinishLevel = true;
		}
	}
}

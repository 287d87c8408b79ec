// Stand-in for the shooter kit's weapon manager: weaponOrder holds one weapon object for each GameState.AllGuns value
// (0, the knife), each with its WeaponBehavior; the one drawn is active, the others not, and GameState.currentWeapon
// names it. The mission starts with the primary gun (the secondary, or the knife, when none is chosen); InputControl's
// switch (mouseWheel) goes on to the secondary and a gun picked up, and its grenade button throws one of the saved
// grenades (grenadeObject, a GrenadeScript) that lands ahead of the player and goes off after its fuse.
using System.Collections.Generic;
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
	public GameObject[] weaponOrder;
	public GameObject grenadeObject;
	public float grenadeDistance = 12f;
	public float grenadeFuse = 3f;
	public int currentWeapon;
	[HideInInspector]
	public WeaponBehavior CurrentWeaponBehaviorComponent;
	GameState.AllGuns tertiary;
	FPSPlayer player;
	bool switchHeld;

	void Awake()
	{
		int guns = System.Enum.GetValues(typeof(GameState.AllGuns)).Length;
		for (int i = 0; i < weaponOrder.Length && i < guns; i++)
		{
			WeaponBehavior weapon = weaponOrder[i].GetComponent<WeaponBehavior>();
			if (!weapon)
				weapon = weaponOrder[i].AddComponent<WeaponBehavior>();
			weapon.Setup((GameState.AllGuns)i);
			weaponOrder[i].SetActive(false);
		}
		SelectWeaponPrimary();
	}

	void Update()
	{
		if (!player)
			player = FindObjectOfType<FPSPlayer>();
		InputControl input = player ? player.GetComponent<InputControl>() : null;
		if (!input || player.hitPoints <= 0f)
			return;
		bool switchNow = input.mouseWheel > 0f;
		if (switchNow && !switchHeld)
		{
			List<GameState.AllGuns> carried = Carried();
			Select(carried[(carried.IndexOf((GameState.AllGuns)currentWeapon) + 1) % carried.Count]);
		}
		switchHeld = switchNow;
		if (input.grenadePress)
		{
			input.grenadePress = false;
			ThrowGrenade();
		}
	}

	// The guns carried, in switching order; the knife when there are none.
	List<GameState.AllGuns> Carried()
	{
		List<GameState.AllGuns> guns = new List<GameState.AllGuns>();
		foreach (GameState.AllGuns gun in new[] { GameState.GetInstance.primaryWeapon, GameState.GetInstance.secondaryWeapon, tertiary })
			if (gun != GameState.AllGuns.Knife && !guns.Contains(gun))
				guns.Add(gun);
		if (guns.Count == 0)
			guns.Add(GameState.AllGuns.Knife);
		return guns;
	}

	public void SelectWeaponPrimary()
	{
		Select(Carried()[0]);
	}

	public void SelectWeaponTertiary(GameState.AllGuns gun)
	{
		tertiary = gun;
		Select(gun);
	}

	void Select(GameState.AllGuns gun)
	{
		weaponOrder[currentWeapon].SetActive(false);
		currentWeapon = (int)gun;
		weaponOrder[currentWeapon].SetActive(true);
		CurrentWeaponBehaviorComponent = weaponOrder[currentWeapon].GetComponent<WeaponBehavior>();
		GameState.GetInstance.currentWeapon = gun;
	}

	void ThrowGrenade()
	{
		int left = PlayerPrefs.GetInt("Grenades");
		Camera cam = Camera.main;
		if (left <= 0 || !grenadeObject || !grenadeObject.GetComponent<GrenadeScript>() || !cam)
			return;
		Vector3 ahead = cam.transform.forward;
		ahead.y = 0f;
		GameObject thrown = Instantiate(grenadeObject, player.transform.position + ahead.normalized * grenadeDistance, Quaternion.identity);
		GrenadeScript grenade = thrown.GetComponent<GrenadeScript>();
		grenade.player = cam.gameObject;
		grenade.isTrigger = true;
		grenade.explodeTimer = grenadeFuse;
		PlayerPrefs.SetInt("Grenades", left - 1);
		if (GUIManagerInGame.Instance)
		{
			GUIManagerInGame.Instance.GrenText.text = (left - 1).ToString();
			GUIManagerInGame.Instance.GrenadeThrowSound();
		}
	}
}

// Stand-in for the shooter kit's component on the main camera, through which the game's enemies reach the player:
// the player's body (playerObj, the object tagged Player) and the object holding the player's weapons (weaponObj).
using UnityEngine;

public class CameraKick : MonoBehaviour
{
	[HideInInspector]
	public GameObject playerObj;
	[HideInInspector]
	public GameObject weaponObj;

	void Awake()
	{
		playerObj = GameObject.FindWithTag("Player");
		PlayerWeapons weapons = FindObjectOfType<PlayerWeapons>();
		if (weapons)
			weaponObj = weapons.gameObject;
	}
}

// Stand-in for the shooter kit's weapon in the player's hands (a gun, or the knife). While it is the one drawn it
// fires from InputControl's flags: each shot a ray from the player's camera, strayed by the gun's accuracy, that
// damages what it meets (full damage within the gun's range, less beyond) and is counted, with the enemy hits, in
// GameStatisticsManager. It empties its magazine, reloads from the ammo carried (endless missions count none), zooms
// (a sniper through the HUD's scope) and keeps the HUD's bullet counts current. Its damage, range and accuracy are the
// shop's for the gun at its bought level; the knife reaches 2.5 m and kills.
using System.Collections;
using UnityEngine;

public class WeaponBehavior : MonoBehaviour
{
	public GameState.AllGuns gun;
	public float damage = 2499f;
	public float range = 2.5f;
	public float accuracy = 100f;
	public float fireRate = 0.6f;
	public float reloadTime = 1.5f;
	public int bulletsPerClip;
	public int bulletsLeft;
	public int ammo;
	public int maxAmmo;
	public bool shooting;
	public bool silentShots;
	public bool reloading;
	public bool zoomed;
	// PlayerMovement's sprint: a sprinting gun fires only while sprintState allows it.
	public bool isSprinting;
	public bool sprintState;
	public bool canShoot = true;
	float lastShot = -10f;
	float fov;
	FPSPlayer player;

	public void Setup(GameState.AllGuns gunType)
	{
		gun = gunType;
		string name = gun.ToString();
		silentShots = gun == GameState.AllGuns.M1911S;
		WeaponProperties.Weapons shop = WeaponProperties.GetInstance.GetWeaponProperties(name);
		if (shop == null)
			return;
		int level = PlayerPrefs.GetInt("WeaponLevel" + name, 0);
		damage = shop.damage + level * shop.damagePerLevel;
		range = shop.range + level * shop.rangePerLevel;
		accuracy = Mathf.Min(100f, shop.accuracy + level * shop.accuracyPerLevel);
		bulletsPerClip = name.StartsWith("M1911") ? 12 : name.StartsWith("Shotgun") ? 8 : name.StartsWith("Sniper") ? 5 : 30;
		fireRate = name.StartsWith("M1911") ? 0.3f : name.StartsWith("Shotgun") ? 0.9f : name.StartsWith("Sniper") ? 1.2f : 0.1f;
		bulletsLeft = bulletsPerClip;
		ammo = bulletsPerClip * 4;
		maxAmmo = bulletsPerClip * 8;
	}

	void OnDisable()
	{
		reloading = false;
		Zoom(false);
	}

	void Update()
	{
		GUIManagerInGame.magazinebullets = bulletsLeft;
		GUIManagerInGame.totalbullets = ammo;
		GUIManagerInGame.totalbulletsPerMagazine = bulletsPerClip;
		shooting = Time.time - lastShot < 0.5f;
		if (!player)
			player = FindObjectOfType<FPSPlayer>();
		InputControl input = player ? player.GetComponent<InputControl>() : null;
		if (!input || player.hitPoints <= 0f || !Camera.main)
			return;
		Zoom(input.zoomHold && bulletsPerClip > 0);
		if (input.reloadPress)
			StartCoroutine(Reload());
		if (input.fireHold && Time.time - lastShot >= fireRate - 0.001f && !reloading && canShoot && (!isSprinting || sprintState))
		{
			if (bulletsPerClip > 0 && bulletsLeft <= 0)
				StartCoroutine(Reload());
			else
				Fire();
		}
	}

	void Fire()
	{
		lastShot = Time.time;
		shooting = true;
		if (bulletsPerClip > 0)
			bulletsLeft--;
		GameStatisticsManager stats = GameStatisticsManager.Instance;
		if (stats)
			stats.shotsFiredCurrentLevel++;
		Transform cam = Camera.main.transform;
		float stray = (100f - accuracy) * (zoomed ? 0.00025f : 0.0005f);
		Vector3 direction = cam.forward + cam.right * Random.Range(-stray, stray) + cam.up * Random.Range(-stray, stray);
		RaycastHit hit;
		if (KitDamage.Aim(player, direction, bulletsPerClip > 0 ? Mathf.Infinity : range, out hit))
		{
			float dealt = hit.distance > range ? damage * range / hit.distance : damage;
			if (KitDamage.IsEnemy(hit.collider) && stats)
				stats.shotsHitEnemyCurrentLevel++;
			KitDamage.Hit(hit.collider.gameObject, dealt, cam.position, direction, true);
			if (hit.rigidbody)
				hit.rigidbody.AddForceAtPosition(direction, hit.point, ForceMode.Impulse);
		}
		if (bulletsLeft == 0 && ammo == 0 && bulletsPerClip > 0 && AdButtonScheduling.Instance)
			AdButtonScheduling.Instance.TriggerLowAmmo();
	}

	IEnumerator Reload()
	{
		bool endless = GameController.Instance && GameController.Instance.isEndless;
		if (reloading || bulletsLeft >= bulletsPerClip || (ammo <= 0 && !endless))
			yield break;
		reloading = true;
		yield return new WaitForSeconds(reloadTime);
		int loaded = endless ? bulletsPerClip - bulletsLeft : Mathf.Min(bulletsPerClip - bulletsLeft, ammo);
		bulletsLeft += loaded;
		if (!endless)
			ammo -= loaded;
		reloading = false;
	}

	// Narrows the camera's view while zoom is held; a sniper's view is the HUD's zoom slider, seen through its scope.
	void Zoom(bool on)
	{
		Camera cam = Camera.main;
		GUIManagerInGame gui = GUIManagerInGame.Instance;
		bool scope = gui && gun.ToString().StartsWith("Sniper");
		if (!cam)
			return;
		if (on != zoomed)
		{
			zoomed = on;
			if (on)
				fov = cam.fieldOfView;
			else
				cam.fieldOfView = fov;
			if (scope)
			{
				if (gui.sniperZoomScope)
					gui.sniperZoomScope.SetActive(on);
				gui.sniperZoomSlider.gameObject.SetActive(on);
				foreach (GameObject shown in gui.offOnSniperZoom)
					shown.SetActive(!on);
			}
		}
		if (zoomed)
			cam.fieldOfView = scope ? gui.sniperZoomSlider.value : fov * 0.6f;
	}

	public void ResetSprintShootVariables()
	{
		isSprinting = false;
		canShoot = true;
	}
}

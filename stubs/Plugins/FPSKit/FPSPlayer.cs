// Stand-in for the shooter kit's player: hit points (the mission's player health), damage (which armor worn takes
// first), healing, armor put on from the saved stock, and the mission's failure when the player dies. It keeps the
// HUD's health (GUIManagerInGame.health), low-health warning and armor buttons current, and with the autofire setting
// on it locks on while an enemy is in the sights, once the HUD with the fire button shows (after the mission begins).
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
	public float hitPoints = 100f;
	public float maximumHitPoints = 100f;
	public float armorPoints;
	public bool autofireTargetLocked;
	[HideInInspector]
	public PlayerWeapons PlayerWeaponsComponent;
	bool low;

	void Awake()
	{
		PlayerWeaponsComponent = FindObjectOfType<PlayerWeapons>();
		int mission = MissionDetails.GetInstance.GetMissionNumberFromEnum(GameState.GetInstance.currentMission);
		if (mission > 0)
			maximumHitPoints = MissionDetails.GetInstance.missionsList[mission - 1].playerHealth;
		hitPoints = maximumHitPoints;
		GUIManagerInGame.health = hitPoints;
	}

	void Start()
	{
		UpdateArmorPricing();
	}

	void Update()
	{
		WeaponBehavior weapon = PlayerWeaponsComponent ? PlayerWeaponsComponent.CurrentWeaponBehaviorComponent : null;
		RaycastHit hit;
		GUIManagerInGame gui = GUIManagerInGame.Instance;
		autofireTargetLocked = PlayerPrefs.GetInt("autofire") == 1 && hitPoints > 0f && weapon && Camera.main && gui && gui.gamePlayPanelObj.activeInHierarchy
			&& KitDamage.Aim(this, Camera.main.transform.forward, weapon.range, out hit) && KitDamage.IsEnemy(hit.collider);
	}

	public void ApplyDamage(float damage, bool ignoreArmor = false)
	{
		if (hitPoints <= 0f)
			return;
		if (!ignoreArmor && armorPoints > 0f)
		{
			float absorbed = Mathf.Min(armorPoints, damage);
			armorPoints -= absorbed;
			damage -= absorbed;
			if (armorPoints <= 0f)
				UpdateArmorPricing();
		}
		// Below one hit point the player is dead, as the soldiers and gunners take it.
		hitPoints = hitPoints - damage < 1f ? 0f : hitPoints - damage;
		if (hitPoints <= 0f && GUIManagerInGame.Instance)
			GUIManagerInGame.Instance.FailMissionWithWait(2f);
		UpdateHealth();
	}

	public void HealPlayer(float amount)
	{
		if (hitPoints <= 0f)
			return;
		hitPoints = Mathf.Min(maximumHitPoints, hitPoints + amount);
		UpdateHealth();
	}

	public void RecoveryKitCalled()
	{
		HealPlayer(maximumHitPoints);
	}

	// Puts on one of the saved armors (HasArmor) unless one is worn; it takes half the maximum health a level (ArmorLevel).
	public void EquipArmor()
	{
		int owned = PlayerPrefs.GetInt("HasArmor");
		if (armorPoints <= 0f && owned > 0 && hitPoints > 0f)
		{
			PlayerPrefs.SetInt("HasArmor", owned - 1);
			armorPoints = maximumHitPoints * 0.5f * PlayerPrefs.GetInt("ArmorLevel", 1);
		}
		UpdateArmorPricing();
	}

	// The HUD's armor: the count left, the equip button while one is owned (else the ad that gives one), the glow while worn.
	public void UpdateArmorPricing()
	{
		GUIManagerInGame gui = GUIManagerInGame.Instance;
		if (!gui)
			return;
		int owned = PlayerPrefs.GetInt("HasArmor");
		gui.ArmorText.text = owned.ToString();
		gui.armorHUDEquipButton.SetActive(armorPoints <= 0f && owned > 0);
		gui.armorHUDAdButton.SetActive(armorPoints <= 0f && owned == 0);
		gui.armorGlow.SetActive(armorPoints > 0f);
	}

	// Alive below 30%, the health bar pulses and the recovery kit and the health ad are offered.
	void UpdateHealth()
	{
		GUIManagerInGame.health = hitPoints;
		GUIManagerInGame gui = GUIManagerInGame.Instance;
		bool nowLow = hitPoints > 0f && hitPoints < maximumHitPoints * 0.3f;
		if (nowLow == low || !gui)
			return;
		low = nowLow;
		if (low)
		{
			gui.AnimateLowHealth();
			gui.EnableInjection();
		}
		else
			gui.DeAnimateLowHealth();
		if (AdButtonScheduling.Instance && low)
			AdButtonScheduling.Instance.TriggerLowHealth();
		else if (AdButtonScheduling.Instance)
			AdButtonScheduling.Instance.UnTriggerLowHealth();
	}
}

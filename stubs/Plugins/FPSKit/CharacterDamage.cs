// Stand-in for the shooter kit's damage receiver on a soldier (and the boss). A hit takes its hit points, turns an
// idle soldier on the player, and is kept on the soldier's EnemyAINew as a head or body hit with the time since the
// first (its kill stats). Death (a hit too many, or Die) counts the kill for the HUD and the wave, gives the stats,
// alerts the soldiers within their deathRange, stops the soldier's AI, gun and agent, and leaves the body to its
// ragdoll (or under DeadBodies, removed after bodyStayTime). It drops an ammo pick-up from the pool where it fell, taken
// back after bodyStayTime.
using UnityEngine;
using UnityEngine.AI;

public class CharacterDamage : MonoBehaviour
{
	public float hitPoints = 100f;
	public float bodyStayTime = 5f;
	public bool dead;
	float firstHit = -1f;

	public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, bool isHeadShot)
	{
		if (dead)
			return;
		hitPoints -= damage;
		EnemyAINew soldier = GetComponentInChildren<EnemyAINew>();
		if (soldier)
		{
			if (isHeadShot && GameState.GetInstance.currentWeapon != GameState.AllGuns.Knife)
				soldier.hitHeadShotCount++;
			else
				soldier.hitBodyShotCount++;
			if (firstHit < 0f)
				firstHit = Time.time;
			soldier.timeTakenToKillFromFirstHit = Time.time - firstHit;
			if (soldier.enemyState == EnemyAINew.EnemyState.Idle)
				soldier.GoToAttack();
		}
		else if (GetComponent<EnemyAI>() && GetComponent<EnemyAI>().enemyState != EnemyAI.EnemyState.Attack)
			GetComponent<EnemyAI>().GoToAttack();
		if (hitPoints <= 0f)
			Die();
	}

	public void Die()
	{
		if (dead)
			return;
		dead = true;
		hitPoints = 0f;
		GUIManagerInGame.KilledAnimals++;
		GUI_Controller.KilledAnimals++;
		GameController.waveIndexCounter++;
		EnemyAINew soldier = GetComponentInChildren<EnemyAINew>();
		foreach (EnemyAI other in FindObjectsOfType<EnemyAI>())
			if (other.gameObject != gameObject && other.enemyState != EnemyAI.EnemyState.Attack && other.deathRange > Vector3.Distance(transform.position, other.transform.position))
				other.LookingAround();
		foreach (Behaviour part in new Behaviour[] { GetComponent<EnemyAI>(), soldier, GetComponent<NPCAttack>(), GetComponent<NavMeshAgent>() })
			if (part)
				part.enabled = false;
		RagdollManager ragdoll = GetComponentInChildren<RagdollManager>();
		if (ragdoll)
			ragdoll.makeRagDoll();
		else
		{
			if (GameObject.FindWithTag("DeadBodies"))
				transform.parent = GameObject.FindWithTag("DeadBodies").transform;
			Destroy(gameObject, bodyStayTime);
		}
		GameObject ammo = AmmoPickupManager.Instance ? AmmoPickupManager.Instance.GetPickupFromPool() : null;
		if (ammo)
		{
			ammo.transform.position = transform.position;
			AmmoPickupManager.Instance.ReturnBulletToPool(ammo, bodyStayTime);
		}
		if (soldier && soldier.target)
			soldier.DieStats();
	}
}

// Stand-in for the shooter kit's soldier gun. Fire (broadcast by the soldier's AI) shoots a burst of burstShots rounds
// fireRate apart from shootPointObject at the AI's aim (the player when it has none). Each round strays sideways as
// the gunners' do, within the target's width at full accuracy; the first thing it meets that isn't an enemy takes the
// damage, raised by up to damageX percent the closer it is within the AI's shooting range. Each round shows a bullet
// trail from the pool.
using System.Collections;
using UnityEngine;

public class NPCAttack : MonoBehaviour
{
	public Transform shootPointObject;
	public int burstShots = 3;
	public float damage = 10f;
	public float damageX = 15f;
	public float fireRate = 0.1f;
	public float accuracy = 100f;
	bool firing;

	public void Fire()
	{
		if (enabled && !firing)
			StartCoroutine(Burst());
	}

	public void DisableShootBurst()
	{
		StopAllCoroutines();
		firing = false;
	}

	IEnumerator Burst()
	{
		firing = true;
		for (int i = 0; i < burstShots && enabled; i++)
		{
			Shoot();
			yield return new WaitForSeconds(fireRate);
		}
		firing = false;
	}

	void Shoot()
	{
		EnemyAINew ai = GetComponent<EnemyAINew>();
		GameObject player = GameObject.FindWithTag("Player");
		Transform target = ai && ai.target ? ai.target : player ? player.transform : null;
		if (!target)
			return;
		Vector3 from = shootPointObject.position;
		Vector3 aim = ai ? ai.aimTarget : target.position;
		Collider body = target.GetComponent<Collider>();
		float width = body ? body.bounds.size.x : 1f;
		float stray = (width / (accuracy / 100f) - width) / 2f + width / 2f;
		Vector3 direction = aim + Vector3.Cross(Vector3.up, (aim - from).normalized) * Random.Range(-stray, stray) - from;
		float range = ai ? ai.shootRange : 30f;
		RaycastHit hit;
		if (KitDamage.Cast(from, direction, Mathf.Infinity, out hit, c => c.transform.IsChildOf(transform) || KitDamage.IsEnemy(c)))
			KitDamage.Hit(hit.collider.gameObject, damage * (1f + Mathf.Clamp01(1f - hit.distance / range) * damageX / 100f), from, direction, false);
		GameObject trail = BulletTrailManager.Instance ? BulletTrailManager.Instance.GetBulletFromPool() : null;
		if (trail)
		{
			trail.SetActive(true);
			trail.transform.position = from;
			trail.transform.LookAt(from + direction);
			BulletTrailManager.Instance.ReturnBulletToPool(trail, 1.5f);
		}
	}
}

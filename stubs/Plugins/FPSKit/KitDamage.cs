// Stand-in for the shooter kit's damage plumbing, shared by its guns, soldiers and explosives: the nearest collider
// a ray meets (leaving some out), and damage handed to what was hit in the form the game's component there takes it.
using System.Collections.Generic;
using UnityEngine;

public static class KitDamage
{
	// The nearest collider along the ray within range that skip doesn't leave out.
	public static bool Cast(Vector3 origin, Vector3 direction, float range, out RaycastHit hit, System.Func<Collider, bool> skip)
	{
		hit = new RaycastHit();
		foreach (RaycastHit h in Physics.RaycastAll(origin, direction, range))
			if ((hit.collider == null || h.distance < hit.distance) && !skip(h.collider))
				hit = h;
		return hit.collider != null;
	}

	// A ray from the player's camera, past the player's body and the rig that carries the camera.
	public static bool Aim(FPSPlayer player, Vector3 direction, float range, out RaycastHit hit)
	{
		Transform cam = Camera.main.transform;
		Transform rig = cam.parent ? cam.parent : cam;
		return Cast(cam.position, direction, range, out hit, c => c.transform.IsChildOf(player.transform) || c.transform.IsChildOf(rig));
	}

	// What takes a hit on this object, the nearest up its parents: a head (a shot's), a gunner, a sniper, a soldier, a
	// hostage, a car or the player.
	public static Component Receiver(GameObject g, bool head)
	{
		for (Transform t = g.transform; t; t = t.parent)
			foreach (MonoBehaviour c in t.GetComponents<MonoBehaviour>())
				if (head && c is CharacterDamageHead || c is EnemyGunnerAI || c is EnemySniperAI || c is CharacterDamage || c is HostageScript || c is CarDamage || c is FPSPlayer)
					return c;
		return null;
	}

	// A living enemy (a dead soldier's body is none).
	public static bool IsEnemy(Collider c)
	{
		Component who = Receiver(c.gameObject, true);
		return who is CharacterDamage ? !((CharacterDamage)who).dead : who is CharacterDamageHead || who is EnemyGunnerAI || who is EnemySniperAI;
	}

	// A shot's damage to what it met; props (breakables, mines, targets) get ApplyDamage by message.
	public static void Hit(GameObject g, float damage, Vector3 from, Vector3 direction, bool byPlayer)
	{
		Deliver(g, Receiver(g, true), damage, from, direction, byPlayer);
	}

	static void Deliver(GameObject g, Component who, float damage, Vector3 from, Vector3 direction, bool byPlayer)
	{
		if (who is CharacterDamageHead head) head.ApplyDamage(damage, direction, from);
		else if (who is EnemyGunnerAI gunner) gunner.ApplyDamage(damage, direction, from, false);
		else if (who is EnemySniperAI sniper) sniper.ApplyDamage(damage, direction, from, false);
		else if (who is CharacterDamage body) body.ApplyDamage(damage, direction, from, false);
		else if (who is HostageScript hostage) hostage.ApplyDamage(damage, direction, from, false, byPlayer);
		else if (who is CarDamage car) car.Hit(damage);
		else if (who is FPSPlayer player) player.ApplyDamage(damage, false);
		else g.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
	}

	// A blast: what is within radius takes damage / distance (full within a metre), each body once.
	public static void Explode(Vector3 at, float radius, float damage)
	{
		List<Component> hurt = new List<Component>();
		foreach (Collider c in Physics.OverlapSphere(at, radius))
		{
			Component who = Receiver(c.gameObject, false);
			if (who && hurt.Contains(who))
				continue;
			hurt.Add(who);
			Vector3 away = c.transform.position - at;
			Deliver(c.gameObject, who, damage / Mathf.Max(1f, away.magnitude), at, away, false);
		}
	}
}

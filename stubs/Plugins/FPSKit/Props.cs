// Stand-ins for the shooter kit's props that shots and blasts reach through ApplyDamage.
using UnityEngine;

// Fruit that drops when shot: its body is handed to gravity.
public class AppleFall : MonoBehaviour
{
	public void ApplyDamage(float damage)
	{
		Rigidbody body = GetComponent<Rigidbody>();
		if (body)
		{
			body.isKinematic = false;
			body.useGravity = true;
		}
	}
}

// A barrel or tank that blows up once its hit points are shot away, hurting what is within radius.
public class ExplosiveObject : MonoBehaviour
{
	public float hitPoints = 50f;
	public float radius = 10f;
	public float blastDamage = 200f;

	public void ApplyDamage(float damage)
	{
		if (hitPoints <= 0f)
			return;
		hitPoints -= damage;
		if (hitPoints > 0f)
			return;
		KitDamage.Explode(transform.position, radius, blastDamage);
		Destroy(gameObject);
	}
}

// A mine that goes off when shot: through the game's MineScript when it is one (which counts it cleared), else as a
// blast of its own.
public class MineExplosion : MonoBehaviour
{
	public float radius = 8f;
	public float blastDamage = 300f;
	bool exploded;

	public void ApplyDamage(float damage)
	{
		if (exploded)
			return;
		exploded = true;
		MineScript mine = GetComponentInParent<MineScript>();
		if (mine)
			mine.ForceExplode();
		else
		{
			KitDamage.Explode(transform.position, radius, blastDamage);
			Destroy(gameObject);
		}
	}
}

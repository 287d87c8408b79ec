/*
 * Head hit zone that passes every hit to the damage handler on root at double strength, with a
 * zero attack direction and the extra flag set to true.
 */
using UnityEngine;

public class CharacterDamageHead : MonoBehaviour
{
	public GameObject root;

	public void ApplyDamage( float damage, Vector3 attackDir, Vector3 attackerPos)
	{	
		// This check runs before the root check, so the blood-effect animation still plays for a
		// damage value of exactly 2499 even when root is unset.
		if (damage == 2499)
		{	CanvasBloodEffects.Instance.PlayKnfieKillAnimation();
		}

		if (root)
		{	
			// The tag picks the handler. For example, 50 damage reaches EnemyGunnerAI,
			// EnemySniperAI or CharacterDamage as 100.
			if (root.tag == "EnemyGunner")
			{
				root.GetComponent<EnemyGunnerAI>().ApplyDamage(damage * 2, Vector3.zero, attackerPos, true);
			}

			else if (root.tag == "EnemySniper")
			{
				root.GetComponent<EnemySniperAI>().ApplyDamage(damage * 2, Vector3.zero, attackerPos, true);
			}

			else
			{
				root.GetComponent<CharacterDamage>().ApplyDamage(damage * 2, Vector3.zero,  attackerPos, true);
			}
		}
	}
}

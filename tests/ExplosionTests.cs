// Explosions: an enemy grenade's damage to the machine gunner and the sniper, and a grenade that goes off once.
using UnityEngine;
using Xunit;
using static MissionTests;

public class ExplosionTests
{
	// An enemy grenade 2 m from a gunner's and a sniper's spines takes half of each one's hit points; touching something
	// after it went off, it doesn't go off again, and its effect goes with it.
	[Fact]
	public void EnemyGrenadeHurtsTheGunnerAndTheSniperByTheirDistanceAndGoesOffOnce()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "M4", "autofire=0"))
		{
			m.Do("wait 0.1");
			GameObject gunner = Object.Instantiate(GameController.Instance.terrorists[5], new Vector3(20f, 0f, 60f), Quaternion.identity);
			GameObject sniper = Object.Instantiate(GameController.Instance.terrorists[6], new Vector3(-20f, 0f, 60f), Quaternion.identity);
			m.Do("wait 0.1");
			foreach (GameObject enemy in new[] { gunner, sniper })
			{
				GrenadeScript grenade = Object.Instantiate(One<GrenadeThrow>().GrenadeObject, enemy.transform.position + new Vector3(2f, 1f, 0f), Quaternion.identity).GetComponent<GrenadeScript>();
				grenade.radius = 5f;
				grenade.isEnemyGrenade = true;
				grenade.isTrigger = true;
			}
			m.Do("wait 0.03");
			Assert.Equal(50f, gunner.GetComponentInChildren<EnemyGunnerAI>().hitPoints, 1);
			Assert.Equal(50f, sniper.GetComponentInChildren<EnemySniperAI>().hitPoints, 1);
			m.Do("send Grenade(Clone) OnCollisionEnter Player", "wait 3.5");
			Assert.DoesNotContain(UnityEngine.Host.Loop.Objects, o => o.name == "explosion(Clone)");
		}
	}
}

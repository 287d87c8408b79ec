// Enemies and combat in a running mission: gunners and snipers, head shots and the knife, enemy grenades, bazookas,
// suicide bombers, cover, bodies and effects; then the damage rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using static MissionTests;

public class CombatTests
{
	static System.Collections.Generic.IEnumerable<GameObject> Loop() { return UnityEngine.Host.Loop.Objects; }

	[Fact]
	public void GunnerWakesInRangeFiresWithSpreadAlertsSoldiersAndDiesIntoTheCountsAndFadesAway()
	{
		using (Mission m = new Mission("k_PathwayToTunnel_Part2", "GamePlay6", 9, "M4", "autofire=0"))
		{
			m.Do("wait 3");
			EnemyGunnerAI gunner = One<EnemyGunnerAI>();
			EnemyAI soldier = One<EnemyAI>();
			FPSPlayer player = One<FPSPlayer>();
			// 44 m away, beyond its range, the gunner idles; a few steps closer (turned to it) it turns its fire on the
			// player, its rounds strayed by its accuracy, and sends the stealthy soldier beside it (looking away) on him.
			Assert.Equal(EnemyGunnerAI.EnemyState.Idle, gunner.enemyState);
			m.Do("aim Gunner", "axis Vertical 1", "wait 1", "axis Vertical 0", "wait 1");
			Assert.Equal(EnemyGunnerAI.EnemyState.Attack, gunner.enemyState);
			Assert.True(gunner.muzzle.activeSelf);
			Assert.InRange(player.hitPoints, 1f, 99f);
			Assert.Equal(1.25f, gunner.inAccuracyFactor, 3);
			Assert.NotEqual(EnemyAI.EnemyState.Idle, soldier.enemyState);

			// Shot down, it counts for the kills and the wave; its body goes to DeadBodies, its gun stays, and after
			// five seconds the body fades for five more and is gone (counted from the kill, which may come late in the
			// one-second burst).
			m.Do("aim Gunner");
			string killed = m.Do("click InputControl.FireDown", "wait 1", "click InputControl.FireUp", "screen");
			Assert.Contains("killCounter: 1 / 3", killed);
			Assert.Contains("Sound: dieSound", killed);
			Assert.Equal(1, GameController.waveIndexCounter);
			Assert.Equal("DeadBodies", gunner.gunnerBody.parent.name);
			Assert.Null(gunner.gunBody.parent);
			FadeOut body = One<FadeOut>();
			GameObject corpse = gunner.gunnerBody.gameObject;
			m.Do("wait 7");
			Assert.InRange(body.smRenderer.material.color.a, 0.1f, 0.9f);
			m.Do("wait 4");
			Assert.DoesNotContain(Loop(), g => g == corpse);
		}
	}

	// Its target gone (the player's object destroyed), the gunner idles: no error from it, frame after frame.
	[Fact]
	public void GunnerIdlesWithoutErrorsOnceItsTargetIsGone()
	{
		using (Mission m = new Mission("k_PathwayToTunnel_Part2", "GamePlay6", 9, "M4", "autofire=0"))
		{
			m.Do("wait 3");
			One<EnemyGunnerAI>().target = null;
			Assert.DoesNotContain("Exception", m.Do("wait 1"));
			Assert.Equal(EnemyGunnerAI.EnemyState.Idle, One<EnemyGunnerAI>().enemyState);
		}
	}

	// A soldier whose target its scene set before its start keeps it.
	[Fact]
	public void SoldierKeepsTheTargetSetBeforeItsStart()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "M4", "autofire=0"))
		{
			m.Do("wait 0.1");
			EnemyAINew soldier = Object.Instantiate(GameController.Instance.terrorists[8], new Vector3(0f, 0f, 60f), Quaternion.identity).GetComponent<EnemyAINew>();
			soldier.target = Named("Crates").transform;
			m.Do("wait 0.1");
			Assert.Same(Named("Crates").transform, soldier.target);
		}
	}

	[Fact]
	public void SniperShotInTheHeadCountsForItsObjectiveTheHeadKillsTheLongestShotAndThePopup()
	{
		using (Mission m = new Mission("k_SeaPortEnemySnipers", "GamePlay7", 29, "M4", "autofire=0", "soundfx=1"))
		{
			// The player walks up to the sniper until its rounds reach him.
			m.Do("axis Vertical 1");
			string fired = m.Until(() => One<FPSPlayer>().hitPoints < 100f);
			EnemySniperAI sniper = One<EnemySniperAI>();
			Assert.Equal(EnemySniperAI.EnemyState.Attack, sniper.enemyState);
			Assert.Contains("Sound: firesnd", fired);

			// Walked on into his rifle's range, turned to it and aimed at its head, one round (doubled) kills it: the
			// mission's count, a head kill, the distance of the shot (where the walk stopped varies with the sniper's first
			// hit) and the head shot's points.
			m.Do("wait 5", "axis Vertical 0", "aim SniperHead");
			string killed = m.Do("click InputControl.FireDown", "wait 0.1", "click InputControl.FireUp", "wait 0.3", "screen");
			GameStatisticsManager stats = One<GameStatisticsManager>();
			Assert.Contains("NotificationText: Snipers Killed 1/2", killed);
			Assert.Contains("Sound: headShotAudio", killed);
			Assert.Equal(1, stats.headKillsCurrentLevel);
			Assert.InRange(stats.longestShotDistanceCurrentLevel, 37.5f, 40f);
			Assert.Contains("killpointsHeadText: +", killed);
			Assert.Equal(50, stats.killPointsCurrentLevel);
			m.Do("wait 1");
			Assert.False(Named("killPointsHeadObj").activeSelf);
		}
	}

	[Fact]
	public void KnifeKillPlaysItsAnimationAndGivesThePlainKillPoints()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "Knife", "autofire=0"))
		{
			m.Do("set GameState.secondaryWeapon Knife", "key Q", "wait 3");
			Animator knifeKill = One<CanvasBloodEffects>().knifeKillAnimator;
			// Two metres from the guard, the knife up at his head.
			m.Do("axis Vertical 1", "wait 4.8", "axis Vertical 0", "axis Mouse Y 14", "axis Mouse Y 0");
			string killed = m.Do("click InputControl.FireDown", "wait 0.1", "click InputControl.FireUp", "screen");
			Assert.Equal(1, knifeKill.GetInteger("animState"));
			Assert.Contains("killCounter: 1 / 3", killed);
			Assert.Equal(0, One<GameStatisticsManager>().headKillsCurrentLevel);
			Assert.Contains("killpointsText: +", killed);
			m.Do("wait 1.2");
			Assert.Equal(0, knifeKill.GetInteger("animState"));
			Assert.Equal(25, One<GameStatisticsManager>().killPointsCurrentLevel);
		}
	}

	[Fact]
	public void CoverSoldierShootsFromItsCoverAndThrowsAGrenadeThatLandsByThePlayerAndGoesOffAfterItsFuse()
	{
		using (Mission m = new Mission("k_SeaPortSecond", "GamePlay7", 26, "M4", "autofire=0", "soundfx=1"))
		{
			m.Until(() => One<EnemyAINew>() != null);
			EnemyAINew soldier = One<EnemyAINew>();
			FPSPlayer player = One<FPSPlayer>();
			CoverParent crates = Named("Crates").GetComponent<CoverParent>();
			// It takes the free cover point between it and the player, and shoots from it in bursts.
			m.Until(() => soldier.enemyState == EnemyAINew.EnemyState.CoverShoot);
			Assert.Same(crates, soldier.coverPoint);
			Assert.True(crates.occupied);
			m.Until(() => player.hitPoints < 100f);

			// The player 15 m away, within its throwing window, it throws a grenade of its config's radius and damage.
			string thrown = m.Until(() => Loop().Any(g => g.name == "Grenade(Clone)"));
			Assert.Contains("***Throwing Grenade***", thrown);
			GrenadeScript grenade = Named("Grenade(Clone)").GetComponent<GrenadeScript>();
			Assert.Equal(5f, grenade.radius);
			Assert.Equal(30f, grenade.damageMultiplier);
			// It flies, lands on the ground two metres short of the player and goes off four seconds later: he loses his
			// maximum health over the distance.
			Assert.Contains("Sound: collideThudSound", m.Do("wait 1"));
			float distance = Vector3.Distance(grenade.transform.position, player.transform.position);
			Assert.InRange(distance, 1f, 3f);
			float health = 0f;
			string blast = "";
			for (int i = 0; i < 40 && !grenade.broken; i++)
			{
				health = player.hitPoints;
				blast = m.Do("wait 0.1");
			}
			Assert.Contains("Sound: explosionSound", blast);
			Assert.True(health - player.hitPoints >= player.maximumHitPoints / distance - 0.01f);
		}
	}

	[Fact]
	public void BazookaSoldierFiresARocketThatFliesAtThePlayerAndBlowsUpOnContact()
	{
		using (Mission m = new Mission("k_SeaPortEnemyBazookas", "GamePlay7", 31, "M4", "autofire=0", "soundfx=1"))
		{
			FPSPlayer player = One<FPSPlayer>();
			// They stand out of range of the player's start: the HUD shows with his health whole; he walks up to them.
			m.Do("wait 6");
			Assert.True(Named("gamePlayPanelObj").activeSelf);
			Assert.Equal(100f, player.hitPoints);
			m.Do("axis Vertical 1");
			m.Until(() => player.hitPoints < 100f);
			// The rocket went off on meeting the player and took half his health; its blast reached no soldier.
			Assert.Equal(50f, player.hitPoints);
			Assert.Equal(0, GUIManagerInGame.KilledAnimals);
		}
	}

	// Last Stand's second wave is a cover soldier; the pathway's crates are his cover.
	[Fact]
	public void ChapterOneCoverSoldierTakesCoverBehindThePathwaysCrates()
	{
		using (Mission m = new Mission("k_PathwayBackwards_Part2", "GamePlay6", 14, "M4", "autofire=0"))
		{
			m.Until(() => One<EnemyAI>() != null);
			One<EnemyAI>().GetComponent<CharacterDamage>().Die();
			m.Until(() => Object.FindObjectsOfType<EnemyAINew>().Any(e => !(e is EnemyAI)));
			EnemyAINew soldier = Object.FindObjectsOfType<EnemyAINew>().First(e => !(e is EnemyAI));
			m.Until(() => soldier.enemyState == EnemyAINew.EnemyState.CoverShoot);
			Assert.Same(Named("Crates").GetComponent<CoverParent>(), soldier.coverPoint);
		}
	}

	[Fact]
	public void SuicideBomberRunsAtThePlayerAndBlowsUpWhenItsTimerEnds()
	{
		using (Mission m = new Mission("k_CompoundDay_Bombers", "GamePlay3", 11, "M4", "autofire=0", "soundfx=1"))
		{
			m.Until(() => One<EnemyAI>() != null);
			EnemyAI bomber = One<EnemyAI>();
			FPSPlayer player = One<FPSPlayer>();
			// It runs at the player, the HUD warning of it coming and then of its attack.
			m.Do("wait 2.5");
			Assert.InRange(Vector3.Distance(bomber.transform.position, player.transform.position), 1f, 3f);
			Assert.True(Named("attackWarning").activeSelf);
			Assert.Equal(100f, player.hitPoints);
			// Its five seconds up, its vest goes off two metres from the player, who loses half his health; the
			// bomber counts as killed and is gone once the blast is over.
			string blast = m.Do("wait 2.5", "screen");
			Assert.Contains("Sound: explosionSound", blast);
			Assert.Contains("killCounter: 1 / 2", blast);
			Assert.InRange(player.hitPoints, 45f, 55f);
			m.Do("wait 3");
			Assert.True(bomber == null);
		}
	}

	// A bomber shot down, as a soldier, leaves nothing where he fell that stops the player's shots.
	[Fact]
	public void ShotSuicideBomberLeavesNoColliderBehind()
	{
		using (Mission m = new Mission("k_CompoundDay_Bombers", "GamePlay3", 11, "M4", "autofire=0"))
		{
			m.Until(() => One<EnemyAI>() != null);
			EnemyAI bomber = One<EnemyAI>();
			m.Do("wait 1", "aim EnemyBomber(Clone)", "click InputControl.FireDown", "wait 0.3", "click InputControl.FireUp", "wait 0.5");
			Assert.True(bomber.GetComponent<CharacterDamage>().dead);
			Assert.DoesNotContain(bomber.GetComponentsInChildren<Collider>(), c => c.enabled);
		}
	}

	[Fact]
	public void BodiesFadeAwayAndTrailsAndAmmoPickupsGoBackToTheirPools()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "M4", "autofire=0"))
		{
			m.Do("wait 0.1");
			// The pools are made at the start.
			GameObject[] trails = BulletTrailManager.Instance.bulletTrailsPool;
			GameObject[] pickups = AmmoPickupManager.Instance.ammoPickupPool;
			// The player walks up to the soldier; its rounds take trails from the pool.
			m.Do("axis Vertical 1");
			m.Until(() => trails.Any(t => t.activeSelf));
			m.Do("axis Vertical 0");
			EnemyAI soldier = One<EnemyAI>();
			Vector3 fell = soldier.transform.position;
			m.Do("click InputControl.FireDown", "wait 0.1", "click InputControl.FireUp");
			// Killed, it falls as a ragdoll under DeadBodies and drops an ammo pick-up from the pool.
			RagdollManager body = Named("DeadBodies").GetComponentInChildren<RagdollManager>();
			Assert.True(body.isDead);
			Assert.False(body.GetComponentInChildren<Rigidbody>().isKinematic);
			GameObject pickup = Assert.Single(pickups, p => p.activeSelf);
			Assert.Equal(fell, pickup.transform.position);
			// Five seconds on, the pick-up is back in its pool and the body starts fading; ten more and it is gone.
			m.Do("wait 5.1");
			Assert.False(pickup.activeSelf);
			Assert.True(body.isFading);
			m.Do("wait 10");
			Assert.True(body == null);
			// The trails come back to the pool 1.5 s after their rounds.
			m.Until(() => !trails.Any(t => t.activeSelf));
		}
	}

	// The compound's fuel barrel shot, its blast kills the gunner by it, though the spawned gunner's name ends in "(Clone)".
	[Fact]
	public void ExplodingBarrelKillsTheSpawnedGunnerNearIt()
	{
		using (Mission m = Mission.FromMenu(10, "TutorialComplete=1", "MissionsCompleted=9"))
			Assert.Contains("NotificationText: Dead Gunners 1/2", m.Do("wait 1", "send FuelBarrel ApplyDamage 150", "wait 0.5", "screen"));
	}

	[Fact]
	public void HeadShotDoublesTheDamageToItsSoldierGunnerOrSniper()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "M4", "autofire=0"))
		{
			m.Do("wait 0.1");
			GameObject gunner = UnityEngine.Object.Instantiate(GameController.Instance.terrorists[5], new Vector3(20f, 0f, 60f), Quaternion.identity);
			GameObject sniper = UnityEngine.Object.Instantiate(GameController.Instance.terrorists[6], new Vector3(-20f, 0f, 60f), Quaternion.identity);
			m.Do("wait 0.1");
			foreach (CharacterDamageHead head in UnityEngine.Object.FindObjectsOfType<CharacterDamageHead>())
				head.ApplyDamage(30f, Vector3.forward, Vector3.zero);
			Assert.Equal(40f, One<CharacterDamage>().hitPoints);
			Assert.Equal(1, One<EnemyAI>().hitHeadShotCount);
			Assert.Equal(40f, gunner.GetComponentInChildren<EnemyGunnerAI>().hitPoints);
			Assert.Equal(1, gunner.GetComponentInChildren<EnemyGunnerAI>().hitHeadShotCount);
			Assert.Equal(40f, sniper.GetComponentInChildren<EnemySniperAI>().hitPoints);
		}
	}

	[Fact]
	public void GrenadeHurtsByDistanceWithinItsRadiusOnly()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "M4", "autofire=0"))
		{
			m.Do("wait 0.1");
			FPSPlayer player = One<FPSPlayer>();
			CharacterDamage soldier = One<CharacterDamage>();
			Transform spine = Named("Bip01_Spine2").transform;
			// An enemy grenade 4 m from the player takes a quarter of his health; the soldier beyond its radius is
			// untouched.
			float health = player.hitPoints;
			Explode(player.transform.position + new Vector3(4f, 0f, 0f), 0.5f);
			m.Do("wait 0.03");
			Assert.Equal(health - 25f, player.hitPoints, 1);
			Assert.Equal(100f, soldier.hitPoints);
			// Two metres from the soldier: its hit points over the distance, by the grenade's damage.
			Explode(spine.position + new Vector3(2f, 0f, 0f), 0.5f);
			m.Do("wait 0.03");
			Assert.Equal(75f, soldier.hitPoints, 1);
		}
	}

	// An enemy grenade of radius 5 armed where it lies, its fuse run out.
	static void Explode(Vector3 at, float damage)
	{
		GrenadeScript grenade = UnityEngine.Object.Instantiate(One<GrenadeThrow>().GrenadeObject, at, Quaternion.identity).GetComponent<GrenadeScript>();
		grenade.radius = 5f;
		grenade.isEnemyGrenade = true;
		grenade.damageMultiplier = damage;
		grenade.isTrigger = true;
		grenade.explodeTimer = 0f;
	}

	// The seaport's crates are handed to a soldier they stand before (nearer him than the player is), within his range,
	// while they are free.
	[Fact]
	public void ACoverPointIsHandedOutOnlyBeforeTheSoldierInRangeAndFree()
	{
		using (Mission m = new Mission("k_SeaPortEnemySnipers", "GamePlay7", 29, "M4", "autofire=0"))
		{
			m.Do("wait 0.1");
			CoverPointsManager covers = CoverPointsManager.Instance;
			CoverParent crates = Named("Crates").GetComponent<CoverParent>();
			Vector3 soldier = new Vector3(4f, 0f, -20f), player = Vector3.zero;
			Assert.Same(crates, covers.CoverValidAndAvailable(soldier, player, 25f));
			Assert.Null(covers.CoverValidAndAvailable(new Vector3(3f, 0f, -30f), player, 25f));
			Assert.Null(covers.CoverValidAndAvailable(soldier, player, 10f));
			crates.OccupyCoverPoint(player);
			Assert.Null(covers.CoverValidAndAvailable(soldier, player, 25f));
		}
	}
}

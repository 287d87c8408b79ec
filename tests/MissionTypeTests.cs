// The kinds of mission: checkpoints, packages, hostages, bombs, things to destroy, vehicles, pick-ups and the training,
// each played in a mission of its kind (MissionTests' Mission), contacts and hits delivered with `send`.
using System.Linq;
using UnityEngine;
using Xunit;
using static MissionTests;

public class MissionTypeTests
{
	static string Sends(Mission m, string send, int times)
	{
		return m.Do(Enumerable.Repeat(send, times).ToArray());
	}

	// The soldiers alive shot down (as the player's gun would).
	static void KillAll(Mission m)
	{
		foreach (CharacterDamage soldier in Object.FindObjectsOfType<CharacterDamage>().Where(c => !c.dead))
			soldier.Die();
		m.Do("wait 0.5");
	}

	// What each kind of mission asks its scene for: "missions: object Component, ...".
	static readonly string[] Kinds =
	{
		"JungleDay_Hostages TunnelHostages_Legendary CompoundNight_StealthHostage PathwayRescue_Hostage: Hostage1 HostageScript",
		"TunnelDark TunnelHostages_Legendary TunnelCollection TunnelDestruction PathwayDocuments: Extraction Checkpoint",
		"TunnelCollection: Package5 Checkpoint, Ambush Checkpoint",
		"TunnelBombs: Bomb2 BombScript",
		"TunnelDestruction: Equipment5 DestructableObject",
		"PathwayDocuments: Package Checkpoint",
		"JungleNight_First: EnableWithWaveNumber2 TertiaryWeaponPickup",
		"JungleNight_Sniper: JeepPrefab JeepMove, EnableWithWaveNumber6 Checkpoint",
		"JungleNight_Getaway: JeepPrefabGetAway JeepMoveGetAway, Mine2 MineScript",
		"PathwayToTunnel_Part1: Mine2 MineScript",
		"JungleDaySniper_Legendary: TargetPoint Checkpoint",
		"CompoundNight_Boss: Boss BossAI",
		"CompoundNight_Documents: Documents Checkpoint, EnableWithWaveNumber2 Checkpoint",
		"PathwayBlockage: Log2 Hit, EnableWithWaveNumber0 Checkpoint",
		"SeaPortFirst: Shipment2 WeaponRepository",
		"SeaPortCollection: EnableWithWaveNumber1 TertiaryWeaponPickup, EnableWithWaveNumber2 Checkpoint",
		"SeaPortSniper: VIP TargetScript",
		"SeaPortNight_CarGunners: CarSpawner CarSpawner",
		"SeaPortNight_CarProtect SeaPortNight_Escape: Convoy CarAI, VehicleEscape Transform",
	};

	// Every mission of the chapters and the endless ones, started from the menu one after the other (the seaport's scene
	// downloaded on its first start), begins without an exception, with its objectives and the objects its kind needs.
	[Fact]
	public void EveryMissionStartsFromTheMenuWithoutAnExceptionAndWithWhatItsKindNeeds()
	{
		using (new Server())
		{
			System.Environment.SetEnvironmentVariable("SERVER_MAP", Server.Map);
			using (Mission m = Mission.FromMenu(1, "TutorialComplete=1"))
			{
				for (int number = 1; number <= MissionDetails.GetInstance.missionsList.Count; number++)
				{
					string start = number == 1 ? "" : m.Do("click GUIManagerInGame.PauseBtn", "click GUIManagerInGame.Menu")
						+ m.Until(() => Scene() == "Menu 1") + m.Do("wait 1", "click LevelManager.PlayLevel " + number) + m.Until(() => Scene().StartsWith("GamePlay"));
					// The HUD's first frame shows the player unhurt: no soldier reaches him before he can move and fire.
					string hud = "";
					for (int i = 0; i < 60 && !hud.Contains("killCounter"); i++)
						hud = m.Do("wait 0.25", "screen");
					Assert.True(hud.Contains("healthCounter: 1\n"), number + hud);
					start += hud + m.Do("wait 2", "screen");
					string mission = GameState.GetInstance.currentMission.ToString();
					Assert.Equal(number, (int)GameState.GetInstance.currentMission);
					Assert.DoesNotContain("Exception", start);
					Assert.Contains("Objective1: ", start);
					foreach (string kind in Kinds.Where(k => k.Split(':')[0].Split(' ').Contains(mission.Substring(2))))
						foreach (string[] needed in kind.Split(':')[1].Split(',').Select(o => o.Trim().Split(' ')))
							Assert.True(UnityEngine.Host.Loop.Objects.Any(g => g.name == needed[0] && g.GetComponents<Component>().Any(c => c.GetType().Name == needed[1])), mission + " has no " + needed[0]);
				}
				// Back in the menu, which unloads the seaport's bundles.
				m.Do("click GUIManagerInGame.PauseBtn", "click GUIManagerInGame.Menu");
				m.Until(() => Scene() == "Menu 1");
			}
			System.Environment.SetEnvironmentVariable("SERVER_MAP", null);
		}
	}

	[Fact]
	public void CheckpointsBringTheLastWaveAndFinishTheMissionOnlyOnceAllAreKilled()
	{
		using (Mission m = new Mission("k_TunnelCollection", "GamePlay5", 20, "M4"))
		{
			m.Do(new[] { "wait 1" }.Concat(Enumerable.Range(1, 5).Select(i => "send Package" + i + " OnTriggerEnter Player")).ToArray());
			KillAll(m);
			Assert.Equal(2, GameController.enemiesShouldDie);
			// The ambush point brings the last wave, which now counts.
			m.Do("send Ambush OnTriggerEnter Player");
			Assert.Equal(2, One<GameController>().currentWaveIndex);
			Assert.Equal(3, GameController.enemiesShouldDie);
			Assert.Contains("NotificationText: Eliminate all enemies first!", m.Do("send Extraction OnTriggerEnter Player", "wait 1.5", "screen"));
			KillAll(m);
			string won = m.Do("send Extraction OnTriggerEnter Player", "wait 3.5", "screen");
			Assert.True(One<ObjectivesManager>().missionObjectives[2].isComplete);
			Assert.Contains("hintOnSuccess: ", won);
		}
	}

	[Fact]
	public void PackagesCountUpAndTheLastBringsTheNextWaveAndCompletesTheObjective()
	{
		using (Mission m = new Mission("k_TunnelCollection", "GamePlay5", 20, "M4"))
		{
			m.Do("wait 2.5");
			Assert.Contains("NotificationText: Packages: 1/5", m.Do("send Package1 OnTriggerEnter Player", "wait 0.5", "screen"));
			Assert.False(Named("Package1").GetComponent<SphereCollider>().enabled);
			string all = m.Do("send Package2 OnTriggerEnter Player", "wait 0.5", "send Package3 OnTriggerEnter Player", "wait 0.5",
				"send Package4 OnTriggerEnter Player", "wait 0.5", "send Package5 OnTriggerEnter Player", "wait 0.5", "screen");
			Assert.Contains("Packages: 5/5", all);
			Assert.Contains("ObjectiveDoneText: Collect all 5 packages.", all);
			Assert.Equal(1, One<GameController>().currentWaveIndex);
			Assert.True(Named("Extraction").GetComponent<MeshRenderer>().enabled);
			Assert.True(One<GPSIndicator>().isActive);
		}
	}

	[Fact]
	public void HoldingOnAHostageUntiesHimHeRunsToSafetyAndAllSavedCompleteTheObjective()
	{
		using (Mission m = new Mission("k_JungleDay_Hostages", "GamePlay4", 2, "M4"))
		{
			Assert.Matches("levelTimeText: 00:5[0-9]", m.Do("wait 6", "screen"));
			HostageScript first = Named("Hostage1").GetComponent<HostageScript>();
			// (the soldiers fire on the player, who stands still at the hostage all along: he holds out)
			One<FPSPlayer>().hitPoints = 1000f;
			// Let go before 5 s, the hold starts over; held 5 s, he is untied.
			m.Do(Enumerable.Repeat("send Hostage1 OnTriggerStay Player", 45).Concat(new[] { "send Hostage1 OnTriggerExit Player" }).ToArray());
			Assert.Equal(HostageScript.HostageState.TiedUp, first.hostageState);
			string saved = Sends(m, "send Hostage1 OnTriggerStay Player", 155) + m.Do("wait 0.5", "screen");
			Assert.Contains("NotificationText: Hostages Saved = 1/2", saved);
			// He stands up and runs to safety, where he leaves.
			m.Until(() => first.hostageState == HostageScript.HostageState.Running);
			m.Until(() => first == null);
			// The wave cleared, the next hostage is tied up there; clearing the last wave frees him: all are saved.
			KillAll(m);
			Assert.True(Named("Hostage2").activeSelf);
			KillAll(m);
			string won = m.Do("wait 3.5", "screen");
			Assert.True(One<ObjectivesManager>().missionObjectives[1].isComplete);
			Assert.Contains("hintOnSuccess: ", won);
		}
	}

	[Fact]
	public void BombsCountDownHoldingDefusesOneAndOneThatRunsOutExplodesAndFailsTheMission()
	{
		using (Mission m = new Mission("k_TunnelBombs", "GamePlay5", 7, "M4"))
		{
			Assert.Contains("levelTimeText: 00:58", m.Do("wait 6", "screen"));
			string defused = Sends(m, "send Bomb1 OnTriggerStay Player", 155) + m.Do("wait 0.5", "screen");
			Assert.Contains("NotificationText: Bombs Diffused = 1/2", defused);
			Assert.Contains("levelTimeText: Diffused", defused);
			// The wave cleared and its bomb defused, the next wave comes with its bomb armed.
			KillAll(m);
			BombScript second = Named("Bomb2").GetComponent<BombScript>();
			Assert.True(second.activated);
			Assert.Contains("NotificationText: Hurry up! More explosives need to be diffused.", m.Do("wait 0.5", "screen"));
			// Its time runs out: it explodes, and so does the player.
			second.timerValue = 1f;
			m.Do("wait 1.5");
			Assert.False(second.activated);
			Assert.Equal(GUIManagerInGame.GamePlayState.FAILED, GUIManagerInGame.Instance.stateGame);
			Assert.True(One<FPSPlayer>().hitPoints <= 0f);
		}
	}

	[Fact]
	public void EquipmentShipmentsAndBlockagesCountOnTheHudAndAllDestroyedCompleteTheObjective()
	{
		// A grenade's blast wrecks the tunnel's equipment; the extraction point's timer starts.
		using (Mission m = new Mission("k_TunnelDestruction", "GamePlay5", 21, "M4", "Grenades=1"))
		{
			string wrecked = m.Do("wait 3", "click InputControl.GrenadeThrow", "wait 4", "screen");
			Assert.Contains("NotificationText: Targets Destroyed: 5/5", wrecked);
			Assert.Contains("levelTimeText: 00:57", wrecked);
			Assert.True(One<ObjectivesManager>().missionObjectives[0].isComplete);
		}
		// A shot fuel barrel blows up its weapon shipment; the next shows with the next wave.
		using (Mission m = new Mission("k_SeaPortFirst", "GamePlay7", 25, "M4"))
		{
			Assert.Contains("NotificationText: Shipments Destroyed: 1/2", m.Do("wait 8", "send FuelBarrel1 ApplyDamage 200", "wait 1.5", "screen"));
			KillAll(m);
			Assert.Contains("NotificationText: Shipments Destroyed: 2/2", m.Do("send FuelBarrel2 ApplyDamage 200", "wait 1.5", "screen"));
			Assert.True(One<ObjectivesManager>().missionObjectives[0].isComplete);
		}
		using (Mission m = new Mission("k_PathwayBlockage", "GamePlay6", 24, "M4"))
		{
			Assert.Contains("NotificationText: Area locked. Clear the other location first.", m.Do("wait 4", "send Closed OnCollisionEnter Player", "wait 0.5", "screen"));
			Assert.Contains("NotificationText: Blockage Destroyed: 2/2", m.Do("wait 3", "send FuelBarrel ApplyDamage 200", "wait 0.5", "screen"));
			Assert.True(One<ObjectivesManager>().missionObjectives[0].isComplete);
			// Its waves down, the extraction point ends it won.
			for (int wave = 0; wave < 4; wave++)
				KillAll(m);
			Assert.Contains("hintOnSuccess: ", m.Do("send EnableWithWaveNumber0 OnTriggerEnter Player", "wait 4", "screen"));
		}
	}

	// The blockage and its barrel are Roadblock's alone: in Tunnel Approach a burst fired ahead at the start meets neither.
	[Fact]
	public void TheBlockageIsNotInTheOtherPathwayMissions()
	{
		using (Mission m = new Mission("k_PathwayToTunnel_Part2", "GamePlay6", 9, "M4", "autofire=0"))
		{
			string burst = m.Do("wait 3", "click InputControl.FireDown", "wait 0.5", "click InputControl.FireUp", "wait 1", "screen");
			Assert.DoesNotContain("Blockage Destroyed", burst);
			Assert.Contains("killCounter: 0 / 3", burst);
			Assert.False(One<ObjectivesManager>().missionObjectives[0].isComplete);
		}
	}

	[Fact]
	public void LandminesBlowUpOnContactAndTheGetawayJeepDrivesOnOnceTheyAreShot()
	{
		using (Mission m = new Mission("k_PathwayToTunnel_Part1", "GamePlay6", 8, "M4"))
		{
			m.Do("wait 2");
			Named("Player").transform.position = new Vector3(15f, 0, 9.1f);
			Assert.Contains("Sound: explosionSound", m.Do("send Mine1 OnTriggerEnter Player", "wait 0.5"));
			Assert.True(One<FPSPlayer>().hitPoints <= 0f);
		}
		using (Mission m = new Mission("k_JungleNight_Getaway", "GamePlay1", 5, "M4"))
		{
			// The jeep stops short of the mines (its route runs straight from the start, along the view's yaw of 200°, to
			// its end 20 m out, which it stops 2 m short of, by the mines).
			Assert.Contains("NotificationText: Shoot and destroy all visible landmines", m.Do("wait 6", "screen"));
			Transform jeep = Named("JeepPrefabGetAway").transform;
			float stop = jeep.position.magnitude;
			Assert.InRange(stop, 7.5f, 10f);
			Assert.Equal(jeep, Named("Player").transform.parent);
			m.Do("send Mine1 ApplyDamage 50", "wait 1");
			Assert.Equal(stop, jeep.position.magnitude);
			m.Do("send Mine2 ApplyDamage 50", "wait 3");
			Assert.True(One<ObjectivesManager>().missionObjectives[1].isComplete);
			Assert.True(One<ObjectivesManager>().missionObjectives[2].isComplete);
			Assert.True(jeep.position.magnitude > 17.9f);
		}
	}

	[Fact]
	public void CarsDriveStopWhereToldBurnAndExplodeAnEnemyOneCountsAndComesBackTheProtectedOnesLossFails()
	{
		using (Mission m = new Mission("k_SeaPortNight_CarGunners", "GamePlay7", 32, "M4"))
		{
			m.Do("wait 0.1");
			Transform car = Named("EnemyCar(Clone)").transform;
			Assert.Contains("killCounter: 0 / 12", m.Do("wait 2", "screen"));
			Assert.True(car.position.magnitude > 25f);
			// Shot below 200, it burns down and explodes with its gunner; another comes from the spawner.
			m.Do("send EnemyCar(Clone) Hit 400");
			Assert.True(car.GetComponent<CarDamage>().Flame.activeSelf);
			string burnt = m.Do("wait 4", "screen");
			Assert.Contains("NotificationText: Vehicles Destroyed: 1/10", burnt);
			Assert.Contains("killCounter: 1 / 12", burnt);
			m.Do("wait 3");
			Assert.True(car == null);
			Assert.NotEqual(car, Named("EnemyCar(Clone)").transform);
			Assert.Equal(8, One<CarSpawner>().Cars);
		}
		using (Mission m = new Mission("k_SeaPortNight_CarProtect", "GamePlay7", 33, "M4"))
		{
			// The convoy waits at its halt until the wave there is cleared, then drives on to the harbour.
			CarAI convoy = Named("Convoy").GetComponent<CarAI>();
			m.Do("wait 3");
			Assert.True(convoy.stop);
			Assert.InRange(convoy.transform.position.z, 10f, 12f);
			KillAll(m);
			m.Do("wait 4");
			Assert.InRange(convoy.transform.position.z, 28f, 30f);
			Assert.Contains("NotificationText: Vehicle has been destroyed", m.Do("send Convoy Hit 600", "wait 0.5", "screen"));
			m.Do("wait 2");
			Assert.Equal(GUIManagerInGame.GamePlayState.FAILED, GUIManagerInGame.Instance.stateGame);
		}
	}

	// Set to go back and forth, the convoy turns back at the harbour for its halt.
	[Fact]
	public void APingPongCarHeadsBackFromItsLastWaypoint()
	{
		using (Mission m = new Mission("k_SeaPortNight_CarProtect", "GamePlay7", 33, "M4"))
		{
			CarAI convoy = Named("Convoy").GetComponent<CarAI>();
			convoy._carBehaviour = CarAI.CarBehaviour.PingPong;
			m.Do("wait 3");
			KillAll(m);
			m.Do("wait 4");
			Assert.Equal("Halt", convoy.target.name);
			Assert.False(convoy.stop);
		}
	}

	// Armored from the map, with no ad: each car comes in from beyond its gunner's reach; the gunner, on top of the car, is
	// shot before the car, and the soldiers in the head; all ten cars and both soldiers down, the mission is won.
	[Fact]
	public void ArmoredIsWonFromTheMapShootingEachGunnerThenHisCar()
	{
		using (new Server())
		{
			System.Environment.SetEnvironmentVariable("SERVER_MAP", Server.Map);
			using (Mission m = Mission.FromMenu(32, "TutorialComplete=1", "autofire=0", "WeaponPurchasedM4=1", "WeaponLevelM4=1", "primaryWeaponGun=5"))
			{
				m.Do("wait 4");
				for (int i = 0; i < 600 && GUIManagerInGame.Instance.stateGame == GUIManagerInGame.GamePlayState.GAME; i++)
				{
					CarDamage car = Object.FindObjectsOfType<CarDamage>().FirstOrDefault(c => !c.Flame.activeSelf);
					string target = Object.FindObjectsOfType<EnemyGunnerAI>().Any(g => g.hitPoints > 0f) ? "Gunner"
						: Object.FindObjectOfType<EnemyAINew>() ? "EnemySoldierCover(Clone)/CoverModel/CoverHead" : car ? "EnemyCar(Clone)" : null;
					m.Do(target == null ? new[] { "wait 0.3" } : new[] { "aim " + target, "click InputControl.FireDown", "wait 0.1", "click InputControl.FireUp", "wait 0.1" });
				}
				Assert.Contains("hintOnSuccess: ", m.Do("wait 4", "screen"));
				Assert.Equal(10, CarSpawnerManager.Instance.destroyedCars);
				// Every gunner fell to the player's rounds, none with his car.
				Assert.Equal(12, One<GameStatisticsManager>().killsCurrentLevel);
			}
			System.Environment.SetEnvironmentVariable("SERVER_MAP", null);
		}
	}

	// Riding, the player turns his view onto what he shoots: Getaway's soldiers and mines from the jeep, Breakout's
	// soldiers from the escape car's seat, each won from the map.
	[Fact]
	public void GetawayAndBreakoutAreWonFromTheirVehiclesTurningTheView()
	{
		using (new Server())
		{
			System.Environment.SetEnvironmentVariable("SERVER_MAP", Server.Map);
			foreach (int number in new[] { 5, 36 })
				using (Mission m = Mission.FromMenu(number, "TutorialComplete=1", "autofire=0", "WeaponPurchasedM4=1", "primaryWeaponGun=5"))
				{
					m.Do("wait 5");
					Assert.NotNull(Named("Player").transform.parent);
					for (int i = 0; i < 120 && GUIManagerInGame.Instance.stateGame == GUIManagerInGame.GamePlayState.GAME; i++)
					{
						string target = Object.FindObjectsOfType<EnemyAINew>().Where(e => !e.GetComponent<CharacterDamage>().dead).Select(e => e.name)
							.Concat(Object.FindObjectsOfType<MineScript>().Select(mine => mine.name)).FirstOrDefault();
						m.Do(target == null ? new[] { "wait 0.3" } : new[] { "aim " + target, "click InputControl.FireDown", "wait 0.5", "click InputControl.FireUp" });
					}
					Assert.Contains("hintOnSuccess: ", m.Do("wait 4", "screen"));
				}
			System.Environment.SetEnvironmentVariable("SERVER_MAP", null);
		}
	}

	// The port's VIP is Warehouse's alone, and its soldiers make for him; the night's enemy cars are Armored's alone: a
	// burst fired ahead at the start of Shipments fails nothing, and the other night missions count only their soldiers.
	[Fact]
	public void PortMissionsHoldOnlyTheirOwnTargetsAndCars()
	{
		using (Mission m = new Mission("k_SeaPortFirst", "GamePlay7", 25, "M4", "autofire=0"))
		{
			m.Do("wait 6", "click InputControl.FireDown", "wait 0.5", "click InputControl.FireUp", "wait 3");
			Assert.Equal(GUIManagerInGame.GamePlayState.GAME, GUIManagerInGame.Instance.stateGame);
		}
		using (Mission m = new Mission("k_SeaPortSniper", "GamePlay7", 28, "M4"))
		{
			m.Do("wait 8");
			Assert.Equal(Named("VIP").transform, One<EnemyAINew>().target);
		}
		foreach (string night in new[] { "k_SeaPortNight_CarProtect", "k_SeaPortNight_Flares", "k_SeaPortNight_Thunder", "k_SeaPortNight_Escape" })
			using (Mission m = new Mission(night, "GamePlay7", (int)System.Enum.Parse<GameState.AllMissions>(night), "M4"))
			{
				Assert.Contains("killCounter: 0 / 2", m.Do("wait 6", "screen"));
				Assert.DoesNotContain(UnityEngine.Host.Loop.Objects, g => g.name == "EnemyCar(Clone)");
			}
	}

	[Fact]
	public void PickUpsHealPowerUpArmAndComeBackAndTheSniperMissionFailsWhenItsManIsLost()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "M4", "autofire=0"))
		{
			m.Do("wait 0.5");
			FPSPlayer player = One<FPSPlayer>();
			player.HealPlayer(100f);
			Assert.Contains("PowerUpText: Health Full!", m.Do("send MedicBox OnTriggerEnter Player", "screen"));
			player.ApplyDamage(40f);
			m.Do("wait 2.5");
			float hurt = player.hitPoints;
			Assert.Contains("PowerUpText: Health Picked", m.Do("send MedicBox OnTriggerEnter Player", "screen"));
			Assert.Equal(hurt + 25f, player.hitPoints, 2);
			Assert.Contains("PowerUp: Adrenaline for 10 s", m.Do("send AdrenalineTouch OnTriggerEnter Player"));
			// The gun taken, another is there 5 s later.
			m.Do("send Gun OnTriggerEnter Player", "wait 4");
			Assert.DoesNotContain(UnityEngine.Host.Loop.Objects, g => g.name == "Gun" || g.name == "GunPickup(Clone)");
			m.Do("wait 1.5");
			Assert.Equal(new Vector3(0, 0, -3), Named("GunPickup(Clone)").transform.position);
		}
		// The sniper rifle laid out with the last wave arms the player and lets the mission end.
		using (Mission m = new Mission("k_JungleNight_First", "GamePlay1", 3, "Knife"))
		{
			m.Do("wait 4");
			KillAll(m);
			KillAll(m);
			Assert.True(Named("EnableWithWaveNumber2").activeSelf);
			Assert.True(Named("GPS").GetComponent<GPSIndicator>().isActive);
			m.Do("send EnableWithWaveNumber2 OnTriggerEnter Player");
			Assert.True(GameState.GetInstance.shouldFinishLevel);
			Assert.Equal(GameState.AllGuns.Sniper, GameState.GetInstance.currentWeapon);
			Assert.False(Named("GPS").GetComponent<GPSIndicator>().isActive);
		}
		// The man to protect shot down, the enemy sniper kills the player: the mission fails.
		using (Mission m = new Mission("k_SeaPortSniper", "GamePlay7", 28, "M4"))
		{
			string lost = m.Do("wait 1", "send VIP ApplyDamage", "send VIP ApplyDamage", "send VIP ApplyDamage", "send VIP ApplyDamage", "wait 2.5", "screen");
			Assert.Contains("hintOnFailed: Alarm Raised! You were killed by enemy sniper.", lost);
			Assert.Equal(GUIManagerInGame.GamePlayState.FAILED, GUIManagerInGame.Instance.stateGame);
		}
	}

	[Fact]
	public void TrainingRaisesTargetsWaveByWaveAndItsEndReturnsToTheMenuWithTheTrainingDone()
	{
		using (Mission m = new Mission("nothing", "Menu 1", 0, "Mp5", "firstTimeLanguage=1", "ShopTutorial=1"))
		{
			// The shop done, the menu goes on to the training, as the training mission.
			string training = m.Until(() => Scene() == "Tutorial") + m.Do("wait 3", "screen");
			Assert.DoesNotContain("Exception", training);
			Assert.Contains("LevelName: Training", training);
			Assert.Equal(GameState.AllMissions.k_TimeBased, GameState.GetInstance.currentMission);
			Assert.True(Named("Target1").GetComponent<Animator>().GetBool("TargetUp"));
			Assert.False(Named("Target2").activeSelf);
			// Shot down, the first wave's target brings the next wave's two.
			m.Do("send Target1 ApplyDamage 30");
			Assert.Equal(1, One<TutorialManager>().index);
			Assert.True(Named("Target2").activeSelf && Named("Target3").activeSelf);
			m.Do("send Target2 ApplyDamage 30", "send Target3 ApplyDamage 30");
			Assert.Equal(2, One<TutorialManager>().tutorialWave[1].killed);
			// The soldiers down, the training ends: it is saved as done, and the menu keeps the player there.
			KillAll(m);
			KillAll(m);
			string end = m.Do("wait 3.5", "screen", "prefs");
			Assert.Contains("hintOnSuccess: ", end);
			Assert.Contains("TrainingDone = 1", end);
			m.Do("click GUIManagerInGame.Menu", "wait 2");
			Assert.Equal("Menu 1", Scene());
		}
	}

	// Rules the jobs rest on.

	[Fact]
	public void TimersRunningOutForceTheWavesTurnTheSoldiersOnTheHostageOrFailTheMission()
	{
		using (Mission m = new Mission("k_TunnelCollection", "GamePlay5", 20, "M4"))
		{
			// The packages' time out: both waves come at once, the last now counting.
			m.Do("wait 2.5");
			CollectibleManager.Instance.timerValue = 0.5f;
			Assert.Contains("NotificationText: Enemies Alerted!", m.Do("wait 2", "screen"));
			Assert.Equal(2, One<GameController>().currentWaveIndex);
			Assert.Equal(3, GameController.enemiesShouldDie);
			// A checkpoint's time out fails the mission.
			Checkpoint extraction = Named("Extraction").GetComponent<Checkpoint>();
			extraction.EnableTimer(1f);
			m.Do("wait 1.5");
			Assert.True(extraction == null);
			Assert.NotEqual(GUIManagerInGame.GamePlayState.FAILED, GUIManagerInGame.Instance.stateGame);
			m.Do("wait 2");
			Assert.Equal(GUIManagerInGame.GamePlayState.FAILED, GUIManagerInGame.Instance.stateGame);
		}
		using (Mission m = new Mission("k_JungleDay_Hostages", "GamePlay4", 2, "M4"))
		{
			// The hostage's time out: the soldier turns on him and kills him, which fails the mission.
			m.Do("wait 5");
			HostageScript hostage = Named("Hostage1").GetComponent<HostageScript>();
			hostage.timerValue = 0.5f;
			m.Do("wait 1");
			Assert.Equal(hostage.transform, One<EnemyAI>().target);
			m.Until(() => GUIManagerInGame.Instance.stateGame == GUIManagerInGame.GamePlayState.FAILED);
			Assert.True(hostage.dead);
		}
	}

	// The hit that takes a hostage's last hit points kills him.
	[Fact]
	public void AHostageDiesOfTheHitThatTakesHisLastHitPoints()
	{
		using (Mission m = new Mission("k_JungleDay_Hostages", "GamePlay4", 2, "M4"))
		{
			m.Do("wait 3");
			HostageScript hostage = Named("Hostage1").GetComponent<HostageScript>();
			hostage.ApplyDamage(hostage.hitPoints, Vector3.forward, Vector3.zero, false, true);
			m.Do("wait 0.5");
			Assert.True(hostage.dead);
		}
	}

	[Fact]
	public void TheNextWaveWaitsUntilTheWavesBombsAreDefusedToo()
	{
		using (Mission m = new Mission("k_TunnelBombs", "GamePlay5", 7, "M4"))
		{
			m.Do("wait 5");
			KillAll(m);
			m.Do("wait 1");
			Assert.Equal(0, One<GameController>().currentWaveIndex);
			Sends(m, "send Bomb1 OnTriggerStay Player", 155);
			Assert.Equal(1, One<GameController>().currentWaveIndex);
			Assert.True(Named("Bomb2").GetComponent<BombScript>().activated);
		}
	}
}

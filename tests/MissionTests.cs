// Playing a mission: a mission's scene started as the menu leaves it, driven by the host's commands, with what it
// prints (screen, prefs, sounds) and the state of its objects checked.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	// The host, in this process (as a new one: heroic mode, out of training), on a new data folder holding the prefs.
	internal sealed class Mission : IDisposable
	{
		readonly Game game;
		readonly TextWriter console = Console.Out;
		readonly StringWriter output = new StringWriter();

		Mission(string[] prefs)
		{
			string data = Play.NewDataFolder();
			File.WriteAllLines(Path.Combine(data, "PlayerPrefs.txt"), new[] { "firstTimeLoaded=1" }.Concat(prefs).Select(p => p.Split('=')[0] + "\tint\t" + p.Split('=')[1]));
			Console.SetOut(output);
			UnityEngine.Random.InitState(0);
			// A new start runs at normal speed (a mission an earlier test ended froze the game's time).
			Time.timeScale = 1f;
			game = new Game(data, Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Table"), "*.txt").OrderBy(f => f, StringComparer.Ordinal).ToArray());
			Do("set GameState.currentGameMode Heroic", "set GameState.isInTutorial False");
		}

		// The mission's scene loaded first, with what the menu would have left: the current mission (its number saved as
		// currentLevel) and the guns chosen in the shop.
		public Mission(string mission, string scene, int number, string primary, params string[] prefs) : this(prefs.Concat(new[] { "currentLevel=" + number }).ToArray())
		{
			Do("set GameState.currentMission " + mission, "set GameState.primaryWeapon " + primary, "set GameState.secondaryWeapon M1911", "load " + scene);
		}

		// From the start to the main menu, where the mission is clicked, through its intro to its scene.
		public static Mission FromMenu(int number, params string[] prefs)
		{
			Mission m = new Mission(prefs);
			m.game.Start();
			m.Until(() => Scene() == "Menu 1");
			m.Do("click LevelManager.PlayLevel " + number);
			m.Until(() => Scene().StartsWith("GamePlay"));
			return m;
		}

		// Types the commands; returns what the game printed meanwhile.
		public string Do(params string[] commands)
		{
			output.GetStringBuilder().Clear();
			foreach (string c in commands)
				game.Do(c);
			return output.ToString();
		}

		// Runs the game until the condition holds (at most a minute of game time); returns what it printed.
		public string Until(Func<bool> condition)
		{
			string printed = "";
			for (int i = 0; i < 120 && !condition(); i++)
				printed += Do("wait 0.5");
			Assert.True(condition());
			return printed;
		}

		public void Dispose()
		{
			Do("axis Vertical 0", "quit");
			Console.SetOut(console);
		}
	}

	internal static string Scene()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	}

	internal static T One<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	internal static GameObject Named(string name)
	{
		return UnityEngine.Host.Loop.Objects.First(g => g.name == name);
	}

	[Fact]
	public void MissionStartsWithTitleObjectivesStartCameraAndFirstWave()
	{
		using (Mission m = Mission.FromMenu(3, "TutorialComplete=1"))
		{
			string start = m.Do("axis Vertical 1", "wait 1", "screen");
			Assert.Equal("GamePlay1", Scene());
			Assert.Contains("LevelName: Silent Night", start);
			Assert.Contains("Objective1: Kill the guard with knife and collect Ammo.", start);
			Assert.Contains("Objective3: Kill the gunner on roof and equip sniper rifle", start);
			// The start camera shows the camp; the player waits and the HUD is hidden.
			Assert.True(Named("StartCam2").GetComponent<Camera>().enabled);
			Assert.False(Named("MainCamera").GetComponent<Camera>().enabled);
			Assert.Equal(Vector3.zero, One<FPSPlayer>().transform.position);
			Assert.DoesNotContain("killCounter", start);
			// Wave 1 of the mission's level data: one soldier.
			Assert.Equal(new Vector3(21.5f, 0, -25.7f), One<EnemyAI>().transform.position);

			// The start camera's clip ends: BeginMission, the fade, the player's camera, the player moves.
			string begun = m.Do("wait 3.5", "screen") + m.Do("wait 1.5", "screen");
			Assert.True(One<GameController>().missionBegun);
			Assert.True(Named("MainCamera").GetComponent<Camera>().enabled);
			Assert.False(Named("StartCam2").activeSelf);
			Assert.InRange(One<FPSPlayer>().transform.position.magnitude, 5f, 15f);
			Assert.Contains("killCounter: 0 / 4", begun);
			Assert.Contains("NotificationText: Kill the guard with knife and collect Ammo.", begun);
		}
	}

	// A mission whose objectives its scene holds shows them, and its start notice, in the language chosen in the menu.
	[Fact]
	public void EscortShowsItsScenesObjectivesAndStartNoticeInTheChosenLanguage()
	{
		string[] s = Play.Screens(Play.RunIn(Play.Saved("firstTimeLoaded = 1", "TutorialComplete = 1"), "wait 5", "click MenuSettings",
			"click SettingsManager.selectLanguage FrenchName", "wait 1", "click LevelManager.PlayLevel 22", "wait 3.5", "screen", "quit"));
		Assert.Contains("LevelName: Escorte\nObjective1: Sauvez l'otage.\nObjective2: Protégez l'otage contre les assaillants.\n"
			+ "Objective3: Éliminez toutes les menaces hostiles.", s[0]);
		Assert.Contains("NotificationText: Sauvez l'otage.", s[0]);
	}

	// A mission whose objective the code sets shows it, and the notice of its second wave (one of two drawn at random), in
	// the language chosen in the menu.
	[Fact]
	public void FirstContactShowsItsObjectiveAndWaveNoticeInTheChosenLanguage()
	{
		string[] s = Play.Screens(Play.RunIn(Play.Saved("firstTimeLoaded = 1", "TutorialComplete = 1"), "wait 5", "click MenuSettings",
			"click SettingsManager.selectLanguage FrenchName", "wait 1", "click LevelManager.PlayLevel 1", "wait 15",
			"send EnemySoldier(Clone) Die", "wait 3", "screen", "quit"));
		Assert.Contains("LevelName: Premier contact\nObjective1: Éliminez toutes les menaces et sécurisez la zone.\n", s[0]);
		Assert.Matches("NotificationText: (D'autres menaces hostiles dans la zone. Éliminez-les toutes !"
			+ "|Un autre groupe de terroristes repéré. Nettoyez la zone !)\n", s[0]);
	}

	// A mission that starts turned shows a soldier ahead in the turned view, and the joystick walks the player where he
	// looks: Docks (turned 180 degrees) and Night Survival (270).
	[Fact]
	public void WalkingGoesWhereTheTurnedViewFaces()
	{
		using (new Server())
		{
			Environment.SetEnvironmentVariable("SERVER_MAP", Server.Map);
			foreach (int number in new[] { 26, 38 })
				using (Mission m = Mission.FromMenu(number, "TutorialComplete=1"))
				{
					Assert.Contains("sees: EnemySoldierCover(Clone)", m.Do("wait 8", "screen"));
					Vector3 look = Camera.main.transform.forward, from = Named("Player").transform.position;
					m.Do("axis Vertical 1", "wait 0.5", "axis Vertical 0");
					Vector3 step = Named("Player").transform.position - from;
					Assert.True(step.magnitude > 2f && Vector3.Angle(look, step) < 5f);
				}
			Environment.SetEnvironmentVariable("SERVER_MAP", null);
		}
	}

	// The mines' missions, whose start notice the mines' manager gives, open with their own first objective.
	[Fact]
	public void MinefieldAndGetawayOpenWithTheirOwnFirstObjective()
	{
		using (Mission m = Mission.FromMenu(8, "TutorialComplete=1"))
			Assert.Contains("NotificationText: Destroy Landmines and eliminate all hostile threats.", m.Do("wait 2.5", "screen"));
		using (Mission m = Mission.FromMenu(5, "TutorialComplete=1"))
			Assert.Contains("NotificationText: Eliminate all attackers to secure vehicle path", m.Do("wait 2.5", "screen"));
	}

	[Fact]
	public void PlayerFiresReloadsSwitchesZoomsAndThrowsAGrenade()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "M4", "autofire=0", "Grenades=3"))
		{
			m.Do("wait 2");
			CharacterDamage ahead = One<CharacterDamage>();
			string fired = m.Do("click InputControl.FireDown", "wait 0.1", "click InputControl.FireUp", "screen");
			// The soldier in the line of fire took two rounds and died; the shots and hits are counted.
			Assert.True(ahead.dead);
			Assert.Contains("killCounter: 1 / 3", fired);
			Assert.Equal(2, One<GameStatisticsManager>().shotsHitEnemyCurrentLevel);

			// Reloading fills the magazine from the rounds carried; the switch draws the pistol.
			Assert.Contains("ammoCounter: 30 / 118", m.Do("key R", "wait 2", "screen"));
			Assert.Contains("ammoCounter: 12 / 48", m.Do("key Q", "wait 0.5", "screen"));
			m.Do("click InputControl.ZoomDown");
			Assert.Equal(36f, Camera.main.fieldOfView, 3);
			m.Do("click InputControl.ZoomUp");
			Assert.Equal(60f, Camera.main.fieldOfView, 3);

			// Walked up to the second wave, a grenade lands ahead and, after its fuse, kills it within its radius.
			string thrown = m.Do("axis Vertical 1", "wait 2.5", "axis Vertical 0", "click InputControl.GrenadeThrow", "wait 4", "screen", "prefs");
			Assert.Contains("Sound: grenadeThrowSound", thrown);
			Assert.Contains("Sound: explosionSound", thrown);
			Assert.Contains("GrenText: 2", thrown);
			Assert.Contains("Grenades = 2", thrown);
			Assert.Contains("killCounter: 3 / 3", thrown);
		}
	}

	[Fact]
	public void PlayerTakesDamageWearsArmorHealsWithTheRecoveryKitAndDies()
	{
		using (Mission m = new Mission("k_CompoundDay_Gunners", "GamePlay3", 10, "Knife", "autofire=0", "HasArmor=1", "soundfx=1"))
		{
			// He walks up to the gunner until its rounds reach him.
			FPSPlayer player = One<FPSPlayer>();
			m.Do("wait 1", "axis Vertical 1");
			m.Until(() => player.hitPoints < 90f);
			m.Do("axis Vertical 0");

			// The armor saved (one) goes on and takes the shots first.
			Assert.Contains("HasArmor = 0", m.Do("click FPSPlayer.EquipArmor", "prefs"));
			float before = player.hitPoints;
			m.Until(() => player.armorPoints < 40f);
			Assert.Equal(before, player.hitPoints);

			// Low on health, the recovery kit is offered (with an ad, as one is ready) and heals.
			string low = m.Until(() => player.hitPoints < 30f) + m.Do("screen");
			Assert.True(Named("injectionPanel").activeSelf);
			Assert.Contains("PowerUpText: Health Low! Use Recovery Kit!", low);
			string healed = m.Do("click GUIManagerInGame.InjectionWithAds", "screen");
			Assert.InRange(player.hitPoints, 90f, 100f);
			Assert.Contains("NotificationText: Health Recovered! Ad will show at end.", healed);

			// Shot down, the mission fails.
			string dead = m.Until(() => player.hitPoints <= 0f) + m.Do("wait 3", "screen");
			Assert.Contains("Sound: missionFail", dead);
			Assert.Contains("hintOnFailed: ", dead);
		}
	}

	[Fact]
	public void SoldiersNoticeTakeCoverShootDieAndWavesFollowToTheWin()
	{
		using (Mission m = new Mission("k_SeaPortSecond", "GamePlay7", 26, "Knife", "autofire=0", "Grenades=2"))
		{
			m.Do("wait 0.03");
			EnemyAINew soldier = One<EnemyAINew>();
			FPSPlayer player = One<FPSPlayer>();
			Assert.Equal(EnemyAINew.EnemyState.Idle, soldier.enemyState);
			// It notices the player, runs to the crates and takes cover; from there it shoots and hurts the player.
			m.Until(() => soldier.enemyState == EnemyAINew.EnemyState.Cover);
			Assert.True(Named("Crates").GetComponent<CoverParent>().occupied);
			Assert.InRange(Vector3.Distance(soldier.transform.position, new Vector3(3, 0, -14)), 0f, 0.5f);
			m.Until(() => player.hitPoints < 100f);

			// A grenade kills it: its body goes to DeadBodies, the kill counts and wave 2 comes, whose soldier takes the
			// cover freed.
			string killed = m.Do("click InputControl.GrenadeThrow", "wait 3.5", "screen");
			Assert.True(Named("DeadBodies").GetComponentInChildren<RagdollManager>().isDead);
			Assert.Contains("killCounter: 1 / 2", killed);
			EnemyAI second = One<EnemyAI>();
			m.Until(() => second.coverPoint == Named("Crates").GetComponent<CoverParent>() && second.transform.position.z > -15f);

			// The last wave cleared, the mission is won.
			Assert.Contains("killCounter: 2 / 2", m.Do("click InputControl.GrenadeThrow", "wait 3.5", "screen"));
			Assert.Contains("hintOnSuccess: ", m.Do("wait 3.5", "screen"));
		}
	}

	[Fact]
	public void HudShowsKillsAmmoHealthTimeNoticesDamageDirectionAndTheGpsArrow()
	{
		using (Mission m = new Mission("k_JungleNight_First", "GamePlay1", 3, "M4", "autofire=0", "Grenades=2"))
		{
			string hud = m.Do("wait 6", "screen");
			Assert.Contains("killCounter: 0 / 4", hud);
			Assert.Contains("ammoCounter: 30 / 120", hud);
			Assert.Contains("levelTimeText: 00:05", hud);
			Assert.Contains("NotificationText: Kill the guard with knife and collect Ammo.", hud);
			// Walked up and shot at, the health bar drops and the side the shots come from lights up.
			CanvasBloodEffects blood = One<CanvasBloodEffects>();
			m.Do("axis Vertical 1");
			m.Until(() => blood.fireIndicators.Any(i => i.activeSelf));
			m.Do("axis Vertical 0");
			Assert.InRange(One<GUIManagerInGame>().healthCounter.value, 0.01f, 0.99f);

			// Two grenades clear the first waves: the last wave comes with its objective done and the GPS arrow on.
			m.Do("click InputControl.GrenadeThrow");
			m.Until(() => GUIManagerInGame.KilledAnimals == 1);
			m.Do("click InputControl.GrenadeThrow");
			string last = m.Until(() => GUIManagerInGame.KilledAnimals == 3) + m.Do("wait 0.5", "screen");
			Assert.Contains("killCounter: 3 / 4", last);
			Assert.Contains("ObjectiveDoneText: Eliminate all hostile threats.", last);
			Assert.True(Named("arrow").activeSelf);
			Assert.True(One<GPSIndicator>().isActive);
		}
	}

	[Fact]
	public void WinSavesStatsStarsCashAndProgressEveryThirdAsksForARatingAndGoesOn()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "M4", "autofire=1", "missionsSucceeded=2", "StatstotalCash=500"))
		{
			// Autofire kills the soldier ahead, and each of the others once the view is on him; three seconds after the
			// last, the mission is won, with its bonus points.
			string won = m.Do("wait 4", "aim EnemySoldier(Clone)", "wait 1", "aim EnemySoldier(Clone)", "wait 7", "screen", "prefs");
			Assert.Contains("Sound: missionPass", won);
			Assert.Contains("accuracyGameOverText: ", won);
			Assert.Matches(@"BonusPointsGameOverText: \+[1-9]", won);
			Assert.DoesNotContain("NaN", won);
			Assert.Contains("totalCahsOnSuccessText: 65", won);
			Assert.Contains("StatstotalCash = 565", won);
			Assert.Contains("StatstotalKills = 3", won);
			Assert.Contains("MissionsCompleted = 1", won);
			Assert.Contains("MissionUnlockedNumber1 = 1", won);
			Assert.Matches("rewardsHeroic1 = [1-3]", won);
			// The third win asks for a rating; the end screen's buttons are on.
			Assert.Contains("missionsSucceeded = 3", won);
			Assert.True(Named("ratePopup").activeSelf);
			Assert.True(Named("Next").GetComponent<UnityEngine.UI.Button>().interactable);

			// The gift box gives a grenade, medals or an armor.
			Assert.Matches("grenadeCount: 1X|medalCount: (5|10|15)X|armorCount: 1X", m.Do("click GUIManagerInGame.TrigGift", "wait 0.5", "screen"));
			// Next: the following mission, through its intro.
			Assert.Contains("currentLevel = 2", m.Do("click GUIManagerInGame.Next", "prefs"));
			Assert.Equal(GameState.AllMissions.k_JungleDay_Hostages, GameState.GetInstance.currentMission);
			Assert.Equal("MissionIntro", Scene());
		}
	}

	[Fact]
	public void LossOffersRetryAndMenuAndPlayPausesResumesAndTakesSettings()
	{
		using (Mission m = new Mission("k_CompoundDay_Gunners", "GamePlay3", 10, "Knife", "autofire=0", "music=1", "soundfx=1"))
		{
			// The player walks up into the gunner's fire and is shot down.
			m.Do("wait 1", "axis Vertical 1");
			string lost = m.Until(() => GUIManagerInGame.Instance.stateGame == GUIManagerInGame.GamePlayState.FAILED) + m.Do("axis Vertical 0", "wait 1", "screen");
			Assert.Contains("hintOnFailed: ", lost);
			Assert.True(Named("failedPanelObj").activeSelf);
			Assert.False(Named("succesPanelObj").activeSelf);

			// Retry: the mission again from its start.
			string again = m.Do("click GUIManagerInGame.Retry", "wait 6", "screen");
			Assert.Contains("killCounter: 0 / 2", again);
			Assert.DoesNotContain("hintOnFailed", again);

			// Pause stops the game (after a second) and shows the hints; resume goes on.
			string paused = m.Do("click GUIManagerInGame.PauseBtn", "wait 1.5", "screen");
			Assert.Equal(0f, Time.timeScale);
			Assert.Contains("MissionTitle: Machine Guns", paused);
			Assert.Contains("hint: ", paused);
			m.Do("click GUIManagerInGame.Resume");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(GUIManagerInGame.GamePlayState.GAME, GUIManagerInGame.Instance.stateGame);
			// A pause or the settings left before the game stops: it doesn't stop afterwards.
			m.Do("click GUIManagerInGame.PauseBtn", "click GUIManagerInGame.Resume", "click GUIManagerInGame.SettingsButton", "click GUIManagerInGame.SettingDone", "wait 1.5");
			Assert.Equal(1f, Time.timeScale);
			// The settings: music off, then back to play.
			Assert.Contains("music = 2", m.Do("click GUIManagerInGame.SettingsButton", "wait 1", "click SettingsManager.MusicOnOff", "click GUIManagerInGame.SettingDone", "prefs"));
			Assert.True(Named("backGroundSource").GetComponent<AudioSource>().mute);
			Assert.Equal(1f, Time.timeScale);

			// Menu: back to the main menu, at its missions.
			m.Do("click GUIManagerInGame.Menu");
			Assert.Equal("Menu 1", Scene());
			Assert.True(GameState.GetInstance.openMissionScreen);
		}
	}

	[Fact]
	public void EndlessMissionSpawnsPacksUntilThePlayerDies()
	{
		using (Mission m = new Mission("k_JungleDay_Endless", "GamePlay4", 37, "M4", "autofire=0"))
		{
			string first = m.Do("wait 2", "screen");
			Assert.Contains("killCounter: 0 / ∞", first);
			Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<EnemyAINew>().Length);
			// Each pack killed (a burst at each soldier), another comes from the sector's packs, bigger from the fourth on.
			string packs = "";
			for (int i = 0; i < 10; i++)
				packs += m.Do("aim EnemySoldierCover(Clone)", "click InputControl.FireDown", "wait 0.3", "click InputControl.FireUp", "wait 0.2");
			Assert.InRange(GUIManagerInGame.KilledAnimals, 9, 12);
			Assert.Contains("COUNT =3", packs);
			// The packs' fire hardly reaches the player: he lives on until a suicide bomber blows up by him (whose end counts
			// as a kill too); the panel shows the kills up to his death.
			string over = m.Until(() => GUIManagerInGame.Instance.stateGame == GUIManagerInGame.GamePlayState.FAILED) + m.Do("wait 4", "screen");
			Assert.True(Named("endlessPanelObj").activeSelf);
			Assert.Contains("totalKillsEndlessText: " + GUIManagerInGame.KilledAnimals, over);
		}
	}

	// Jungle Survival's packs stand apart, each soldier in the open to the player: played with a burst at one soldier at a
	// time for 40 s (the player's health topped up), no burst fells more than one soldier, and none falls to his own
	// side's blasts (a suicide bomber's vest is his own end).
	[Fact]
	public void EndlessSoldiersFallOnlyToThePlayersBursts()
	{
		using (Mission m = new Mission("k_JungleDay_Endless", "GamePlay4", 37, "M4", "autofire=0"))
		{
			FPSPlayer player = One<FPSPlayer>();
			m.Do("wait 2");
			for (int second = 2; second < 40; second++)
			{
				player.hitPoints = player.maximumHitPoints;
				CharacterDamage[] alive = UnityEngine.Object.FindObjectsOfType<CharacterDamage>().Where(c => !c.dead).ToArray();
				CharacterDamage[] soldiers = alive.Where(c => c.GetComponent<GrenadeScript>() == null).ToArray();
				m.Do("aim " + alive[0].name, "click InputControl.FireDown", "wait 0.1", "click InputControl.FireUp", "wait 0.9");
				Assert.InRange(soldiers.Count(c => c == null || c.dead), 0, 1);
			}
			Assert.InRange(GUIManagerInGame.KilledAnimals, 20, 40);
		}
	}

	[Fact]
	public void LevelPlaysItsMusicEffectsAndVoiceOversUnlessMuted()
	{
		using (Mission m = new Mission("k_JungleNight_First", "GamePlay1", 3, "Knife", "music=1", "soundfx=1"))
		{
			string heard = m.Do("wait 6");
			Assert.Contains("Sound: LevelABackGroundMusic0", heard);
			Assert.Contains("Sound: LevelASoundEffects0", heard);
			Assert.Contains("Sound: LevelAVoiceOvers0", heard);
		}
		using (Mission m = new Mission("k_JungleNight_First", "GamePlay1", 3, "Knife", "music=2", "soundfx=2"))
			Assert.DoesNotContain("Sound: Level", m.Do("wait 6"));
	}

	[Fact]
	public void NextWaveComesOnlyWhenTheWholeWaveIsDeadAndNoneAfterTheLast()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "Knife", "autofire=0"))
		{
			m.Do("wait 1");
			Assert.Equal(3, GameController.enemiesShouldDie);
			One<CharacterDamage>().Die();
			m.Do("wait 0.5");
			CharacterDamage[] second = UnityEngine.Object.FindObjectsOfType<CharacterDamage>();
			Assert.Equal(2, second.Length);
			second[0].Die();
			m.Do("wait 1");
			Assert.Single(UnityEngine.Object.FindObjectsOfType<CharacterDamage>().Where(c => !c.dead));
			second[1].Die();
			m.Do("wait 1");
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<CharacterDamage>().Where(c => !c.dead));
			Assert.Equal(1, One<GameController>().currentWaveIndex);
		}
	}

	[Fact]
	public void WinIsConfirmedThreeSecondsAfterTheLastKillUnlessThePlayerDiesMeanwhile()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "M4", "autofire=1"))
		{
			m.Do("wait 4", "aim EnemySoldier(Clone)", "wait 1", "aim EnemySoldier(Clone)");
			m.Until(() => GUIManagerInGame.KilledAnimals == 3);
			One<FPSPlayer>().ApplyDamage(1000f);
			string end = m.Do("wait 5", "prefs");
			Assert.Equal(GUIManagerInGame.GamePlayState.FAILED, GUIManagerInGame.Instance.stateGame);
			Assert.DoesNotContain("Sound: missionPass", end);
			Assert.DoesNotContain("MissionsCompleted", end);
		}
	}

	[Fact]
	public void PlayerSeesTheSoldiersAimsAtOneAndShootsItDead()
	{
		using (Mission m = new Mission("k_JungleNight_First", "GamePlay1", 3, "M4", "autofire=0"))
		{
			// Off to the side of the view at first; the drag puts the crosshair on him, and a burst kills him.
			Assert.Contains("sees: EnemySoldier(Clone) at 32.9 m\n", m.Do("wait 6", "screen"));
			Assert.Contains("sees: EnemySoldier(Clone) at 32.9 m, in the crosshair", m.Do("aim EnemySoldier(Clone)", "screen"));
			Assert.Contains("killCounter: 1 / 4", m.Do("click InputControl.FireDown", "wait 0.5", "click InputControl.FireUp", "screen"));
		}
	}

	[Fact]
	public void AutofireWaitsForTheHudOfTheBegunMission()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 1, "M4", "autofire=1"))
		{
			// The soldier ahead stands in the sights from the start, but nothing fires until the fire button shows.
			m.Do("wait 1");
			Assert.True(One<GameController>().missionBegun);
			Assert.Equal(0, One<GameStatisticsManager>().shotsFiredCurrentLevel);
			m.Until(() => GUIManagerInGame.KilledAnimals > 0);
			Assert.True(Named("gamePlayPanelObj").activeSelf);
		}
	}

	[Fact]
	public void LeavingAMissionEndsItsObjectsTimers()
	{
		using (Mission m = new Mission("k_PathwayToTunnel_Part2", "GamePlay6", 9, "M4", "autofire=0"))
		{
			// The gunner's rounds go back to their pool after a while; the player leaves before they do.
			m.Do("wait 3", "axis Vertical 1", "wait 1", "axis Vertical 0");
			m.Until(() => BulletTrailManager.Instance.bulletTrailsPool.Any(t => t.activeSelf));
			string left = m.Do("click GUIManagerInGame.PauseBtn", "click GUIManagerInGame.Menu", "wait 3");
			Assert.Equal("Menu 1", Scene());
			Assert.DoesNotContain("Exception", left);
		}
	}

	[Fact]
	public void ANewPlayerStartsWithTheFirstRunCashAndMedals()
	{
		string prefs = Play.Run("wait 4", "prefs", "quit");
		Assert.Contains("StatstotalCash = 1000\n", prefs);
		Assert.Contains("StatstotalMedals = 0\n", prefs);
	}

	// A win without a shot fired earns its stars; when the next mission isn't downloaded, the failed panel says so.
	[Fact]
	public void AWinWithoutAShotEarnsStarsAndShowsThatTheNextMissionIsNotDownloaded()
	{
		using (Mission m = new Mission("k_JungleDay_Easy", "GamePlay4", 24, "M4", "autofire=0", "MissionsCompleted=23"))
		{
			m.Do("wait 4");
			for (int i = 0; i < 3; i++)
				m.Do("send EnemySoldier(Clone) Die", "wait 1");
			Assert.Contains("rewardsHeroic24 = 1", m.Do("wait 5", "prefs"));
			Assert.True(Named("failedPanelObj").activeSelf);
		}
	}

	[Fact]
	public void AnEndlessRunEndsWithOneAd()
	{
		using (Mission m = new Mission("k_JungleDay_Endless", "GamePlay4", 37, "M4", "autofire=0", "MissionsCompleted=3"))
		{
			m.Do("wait 2");
			One<FPSPlayer>().ApplyDamage(1000f);
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(m.Do("wait 5"), "SHOWING"));
		}
	}

	[Fact]
	public void AnEndlessMissionOfOneSectorSpawnsItsPack()
	{
		System.Collections.ArrayList sectors = (System.Collections.ArrayList)GameState.GetInstance.GetLevelData("k_JungleDay_Endless")["Sectors"];
		object second = sectors[1];
		sectors.RemoveAt(1);
		try
		{
			using (Mission m = new Mission("k_JungleDay_Endless", "GamePlay4", 37, "M4", "autofire=0"))
			{
				m.Do("wait 2");
				Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<EnemyAINew>().Length);
			}
		}
		finally
		{
			sectors.Add(second);
		}
	}

	// The alarm for the hostages sends only the soldier nearest to each at him.
	[Fact]
	public void AlarmForAllHostagesSendsTheNearestSoldier()
	{
		using (Mission m = new Mission("k_JungleDay_Hostages", "GamePlay4", 2, "M4", "autofire=0"))
		{
			m.Do("wait 4");
			EnemyAI far = One<EnemyAI>();
			EnemyAI near = UnityEngine.Object.Instantiate(far.gameObject, new Vector3(2, 0, 12), Quaternion.identity).GetComponent<EnemyAI>();
			One<GameController>().RaiseAlarmAllHostages();
			Assert.Equal("Player", far.targetTag);
			Assert.Equal("Hostage", near.targetTag);
		}
	}
}

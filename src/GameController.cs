/*
 * Runs one mission scene from load to wave spawning. Awake reads the selected mission from
 * GameState, applies player preferences, may pause for an intro video, and schedules ResetValues;
 * Start places and turns the player, picks a start camera, loads the enemy waves (a fixed list, or
 * sector packs for endless missions), counts enemies into the static counters, and spawns the
 * first wave for most missions. FadeInAndBegin, reached only through BeginMission, sets
 * missionBegun, and from then on Update advances waves whenever waveIndexCounter equals
 * enemiesInCurrentWave. spawnEnemies instantiates prefabs chosen by each entry's difficulty text,
 * and AssignEnemyProperties copies preset values onto the AI components. The RaiseAlarm methods
 * retarget living enemies.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

//-------------------------------------------------------------------------------------
public class GameController : MonoBehaviour {

	//-------------------------------------------------------------------------------------
	//PRIVATE VARIABLES:
	static GameController instance;
	/// <summary>
	/// Static, so it survives scene loads; Start resets it to zero for every mission.
	/// </summary>
	public static int enemyDeathCounter;
	/// <summary>
	/// Compared with enemiesInCurrentWave in Update to decide that a wave is cleared. This class
	/// only ever resets it to zero, when a wave is spawned or forced.
	/// </summary>
	public static int waveIndexCounter;
	/// <summary>
	/// Cap on how many enemies spawnEnemies may create over the whole mission. Start sums every
	/// pack's size, removes held-back packs for the two tunnel missions, and sets 999 for endless
	/// play; the force methods add held-back counts back.
	/// </summary>
	public static int enemiesShouldDie;
	/// <summary>
	/// Running total of enemies instantiated in earlier packs; spawnEnemies subtracts it from
	/// enemiesShouldDie to see how many may still be created.
	/// </summary>
	int enemiesGenerated;
	/// <summary>
	/// Counts enemies created in the current spawnEnemies pass and is folded into enemiesGenerated
	/// once the loop reaches the pack's last entry.
	/// </summary>
	int generatedInThisWave;

	/// <summary>
	/// Start sets this to 250 for every mission.
	/// </summary>
	public static float playerHealthBarWidth;

	//-------------------------------------------------------------------------------------
	//PUBLIC VARIABLES:
	public GameObject player;
	public GameObject playerRadarScript;
	public GameObject[] playerPosition;
	
	public GameObject minimap;
	public GameObject[] gunsShop;

	public Light mainlight;

    /// <summary>
    /// Enabled together with bgmusic2 only when the "music" preference is exactly 1.
    /// </summary>
    public GameObject bgmusic;

    public GameObject bgmusic2;

    /// <summary>
    /// ResetValues parents this camera and weapon1 under playerupper so both follow it.
    /// </summary>
    public GameObject cam11;

    public GameObject weapon1;

    public GameObject player1;
    public GameObject playerupper;

    /// <summary>
    /// Used only by the legendary jungle sniper mission in Awake; Start then moves the player
    /// again, because that mission is also in the playerStartPos3 list.
    /// </summary>
    public Transform playerTempPos;

    public Transform playerStartPos;
    public Transform playerStartPosDark;
    public Transform playerStartPos3;
    public Transform playerStartPos4;
    /// <summary>
    /// Start indexes this with 0, 1 and 2, so it needs at least three entries for the sea port
    /// missions that use it.
    /// </summary>
    public Transform[] playerStartPos5Plus;

    public GameObject levelLoadFadeObject;
    /// <summary>
    /// Enemy prefabs indexed by the number spawnEnemies derives from the difficulty text. Indices 0
    /// to 10 are used, so the array needs at least eleven entries.
    /// </summary>
    public GameObject[] terrorists;
    public GameObject[] coverTerrorists;
	/// <summary>
	/// Indexed by the "wayPointIndex" value of an enemy entry in AssignPatrolling.
	/// </summary>
	public AutoWayPoint[] wayPoints;
	/// <summary>
	/// Index into enemyWaves for fixed missions. In endless play it only counts waves and drives
	/// GetEndlessWaveStep, since each pack is picked at random.
	/// </summary>
	public int currentWaveIndex;
	/// <summary>
	/// Reset at the start of each spawnEnemies pass and raised before each enemy, so it holds the
	/// 1-based position of the enemy being built; GetEndlessDifficulty reads it.
	/// </summary>
	int enemiesSpawnCount;
	/// <summary>
	/// Size of the last spawned wave, set even when entries are skipped by the enemiesShouldDie
	/// cap; Update compares waveIndexCounter with it.
	/// </summary>
	int enemiesInCurrentWave;
	/// <summary>
	/// Number of waves in a fixed mission. Endless play sets 999, so the "currentWaveIndex &lt;
	/// totalWaves - 1" checks allow advancing up to index 998.
	/// </summary>
	int totalWaves;
	
	/// <summary>
	/// The pack most recently handed to spawnEnemies.
	/// </summary>
	ArrayList spawnThisEnemyPack;

	/// <summary>
	/// Level table whose "Terrorists" entry holds the wave list; null in endless play.
	/// </summary>
	Hashtable levelData;
	/// <summary>
	/// The "TerroristsProperties" table, keyed by difficulty names and by "Grenade" plus a level
	/// number.
	/// </summary>
	Hashtable terroristsPresets;
	/// <summary>
	/// List of packs; each pack is an ArrayList of Hashtable entries carrying keys such as
	/// "difficulty", "position" or "allPositions", "rotation" and "targetTag".
	/// </summary>
	ArrayList enemyWaves;

	/// <summary>
	/// Sectors for endless missions; each gives a cornerPosition, used to choose a sector, and the
	/// randomWaves packs to draw from.
	/// </summary>
	public List<GameState.SectorData> endlessData = new List<GameState.SectorData>();

	/// <summary>
	/// Yaw in degrees that Start adds to the player's current rotation; 180 remains for any mission
	/// not listed there.
	/// </summary>
	public float startRotation = 180;

	/// <summary>
	/// Intro camera returned by GetStartCamObject, or null. FadeInAndBegin turns it off once the
	/// main camera is turned on.
	/// </summary>
	public Camera startCam;

	/// <summary>
	/// Objects switched on as waves progress. Each mission uses its own indices, such as 0, 1, 2 or
	/// the current wave index, so the array must reach the highest index a mission uses.
	/// </summary>
	public GameObject[] EnableWithWaveNumber;

	/// <summary>
	/// Set true here for several sniper, night and escape missions; Update clears it only in the
	/// legendary jungle sniper branch.
	/// </summary>
	public bool disablePlayerMovement;
	public GameObject playerStartPB1;
	public GameObject playerStartPB2;
	/// <summary>
	/// ForceNextWaveRepeated ignores calls in the tunnel destruction mission while this reports the
	/// before point and not the after point.
	/// </summary>
	public BeforeAfterSystem tunnelMapEntryPoint;

	public GameObject weaponLight;

	/// <summary>
	/// Looked up by the "Car" tag each time a wave advances in the car protect and escape missions,
	/// and its stop flag is cleared.
	/// </summary>
	public CarAI ai;

	/// <summary>
	/// Size of a pack left out of enemiesShouldDie in Start, added back by the force methods. In
	/// tunnel destruction the last assignment in Start wins, so it holds the final pack's size.
	/// </summary>
	int lastWaveCount;
	/// <summary>
	/// Set in Awake when the mission's enum value is at or past k_JungleDay_Endless, so every
	/// endless mission must sit after that member in the enum.
	/// </summary>
	public bool isEndless;

	/// <summary>
	/// Chosen by scene name in Awake; scenes not listed there get 20.
	/// </summary>
	public float actionRange;
	/// <summary>
	/// Set by FadeInAndBegin. Update advances waves only when this and startEnemySpawn are both
	/// true.
	/// </summary>
	public bool missionBegun;
	/// <summary>
	/// Set by SpawnMissionEnemies, so waves advance only once a first wave has been requested.
	/// </summary>
	public bool startEnemySpawn;

	//CHANGE MAP MATERIALS
	public Renderer[] mapRenderers;
	/// <summary>
	/// Matched by index to mapRenderers, so it needs at least as many entries as there are
	/// renderers.
	/// </summary>
	public Material[] replaceMaterials;
	public Material replaceSkyBox;
	public Color ambientReplaceColor;
	/// <summary>
	/// Copied from GameState.shouldFinishLevel every frame, so the value can be watched in the
	/// inspector.
	/// </summary>
	public bool DebugBool;
	/// <summary>
	/// Makes the sea port collection notification at the second-to-last wave show only once.
	/// </summary>
	bool callOnce;
	/// <summary>
	/// Blocks automatic wave advance in several missions. This class sets it in a few branches;
	/// since it is public, other scripts may set or clear it.
	/// </summary>
	public bool holdLastWave;
	/// <summary>
	/// Once set by any RaiseAlarm method, enemies spawned later take "Player" as their target
	/// whatever their entry says.
	/// </summary>
	public bool alarmRaised;


	//-------------------------------------------------------------------------------------
	//PROPERTIES:

	public static GameController Instance
	{
		// Returns the object stored by the most recent Awake; it is null until an Awake has run.
		get
		{ 
			return instance;
		}
	}
    
    
	//-------------------------------------------------------------------------------------
	//FUNCTIONS:
	
	IEnumerator PlayVideoFromStorage( string videoName )
	{
		// Builds a file URL from the persistent data folder, so a videoName of "intro" plays
		// persistentDataPath/intro.mp4, with no on-screen controls and a black background.
		Handheld.PlayFullScreenMovie("file://" + Application.persistentDataPath + "/" + videoName + ".mp4", Color.black, FullScreenMovieControlMode.Hidden);

		// Awake has set timeScale to 0, so a scaled wait would never finish; the realtime wait
		// lets the coroutine resume and restore normal speed.
		yield return new WaitForSecondsRealtime(1.0f);
		Time.timeScale = 1.0f;
	}
	

	void  Awake () 
	{
		// Assigned before anything else so that scripts reading Instance during their own Start
		// find this object.
		instance = this;

		// Cleared so a finish request left over from an earlier mission does not carry into this
		// one.
		GameState.GetInstance.shouldFinishLevel = false;

		Application.targetFrameRate = 60;
		// Relies on the endless missions being the last members of AllMissions.
		if ((int)(GameState.GetInstance.currentMission) >= (int)GameState.AllMissions.k_JungleDay_Endless)
		{
			this.isEndless = true;
		}

		// The stored level number is 1-based: a value of 3 reads missionsList[2]. The default 0
		// gives index -1, which takes the error branch.
		int currentLevelNum = PlayerPrefs.GetInt("currentLevel", 0);

		if (currentLevelNum-1 < MissionDetails.GetInstance.missionsList.Count && currentLevelNum-1 >= 0 )
		{
			MissionDetails.Mission mission = ( MissionDetails.Mission ) MissionDetails.GetInstance.missionsList[currentLevelNum-1];

			// Names of length 0 or 1 are treated as "no video".
			if (mission.videoName.Length > 1)
			{
				// Pauses the game while the video plays; PlayVideoFromStorage sets the time scale
				// back to 1 after one real second.
				Time.timeScale = 0.0f;
				StartCoroutine( PlayVideoFromStorage( mission.videoName ));
			}
		}
		else
		{
			Debug.LogError("INVALID CURRENT LEVEL = " + ( currentLevelNum - 1)  );
		}
		// Invoke runs on scaled time, so while a video has the game paused ResetValues is delayed
		// until the time scale is back at 1.
		Invoke("ResetValues", 1f);

		// GetInt without a default returns 0 for a missing key, so music stays off unless the
		// preference was stored as 1.
		if (PlayerPrefs.GetInt("music")==1)
		{
			this.bgmusic.SetActive (true);
            this.bgmusic2.SetActive(true);
		}
		else
		{
			this.bgmusic.SetActive (false);
            this.bgmusic2.SetActive(false);
        }
		
		// Only the stored value 2 hides the minimap; missing or other values show it.
		if (PlayerPrefs.GetInt("minimap")==2)
		{
			minimap.SetActive(false);
		}
		else
		{
			minimap.SetActive(true);
		}

		if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDaySniper_Legendary)
		{
			player.transform.position = playerTempPos.position;
		}

		// Tutorial runs send no mission-start analytics.
		if (!GameState.GetInstance.isInTutorial)
		{
			AnalyticsManager.GetInstance.MissionStart();
			AnalyticsManager.GetInstance.FunnelMission();

		}

		// The scene name comes from the mission number; a scene not listed falls through to 20.
		switch( GameState.GetInstance.SceneName((int)GameState.GetInstance.currentMission ) )
		{
		case ("GamePlay1"):
		actionRange = 20;
			break;
		case ("GamePlay2"):
		actionRange = 15;
			break;
		case ("GamePlay3"):
		actionRange = 15;
			break;
		case ("GamePlay4"):
		actionRange = 20;
			break;
		case ("GamePlay5"):
		actionRange = 15;
			break;
		case ("GamePlay6"):
		actionRange = 10;
			break;
		case ("GamePlay7"):
		actionRange = 20;
			break;
		default:
			actionRange = 20;
			break;
		}
		
	}

	void ResetValues()
	{
		// Moves the upper body onto the player body first, so the camera and weapon parented next
		// keep their positions relative to it.
		playerupper.transform.position = player1.transform.position;
		cam11.transform.parent = playerupper.transform;
		weapon1.transform.parent = playerupper.transform;
		playerupper.SetActive (true);

		// The getaway mission carries the player on the object named JeepPrefabGetAway, so that
		// object must exist and be active when this runs, one second after Awake.
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway)
		{
			player1.transform.SetParent(GameObject.Find("JeepPrefabGetAway").transform);
			// Freezing all constraints keeps physics from moving the body independently while the
			// vehicle carries it.
			player1.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

			playerupper.transform.SetParent(GameObject.Find("JeepPrefabGetAway").transform);
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Escape)
		{
			// Looked up once and reused for both the body and the upper half of the player.
			Transform vehicleEscape = GameObject.Find("VehicleEscape").transform;
			Rigidbody playerBody = player1.GetComponent<Rigidbody>();

			player1.transform.SetParent(vehicleEscape);
			playerBody.constraints = RigidbodyConstraints.FreezeAll;
			// Kinematic with no gravity and no collider, the body moves only with its vehicle
			// parent.
			playerBody.isKinematic = true;
			playerBody.useGravity = false;
			player1.GetComponent<CapsuleCollider>().enabled = false;

			playerupper.transform.SetParent(vehicleEscape);
			// The CharacterController is turned off so it does not fight the parent's movement.
			playerupper.transform.GetComponent<CharacterController>().enabled =	 false;
		}
	}

	void unlocksGuns()
	{

	}

	void Start()
	{
		// The branches are tested in order and the first match wins. k_SeaPort_Endless appears in
		// the playerStartPos3 list as well as in the later playerStartPos5Plus[2] list, so it gets
		// playerStartPos3.
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDark ||
		    GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Easy || 
		    GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First ||
		    GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Bombers ||
		    GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage ||
		    GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSecond ||
		    GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Flares) {
			player.transform.position = playerStartPosDark.position;
		} else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2 ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDaySniper_Legendary ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Documents ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortCollection ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Thunder ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPort_Endless) {
			player.transform.position = playerStartPos3.position;
		} else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNightStealth_Legendary ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarGunners ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Endless) {
			player.transform.position = playerStartPos4.position;
		} else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part1 ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayDocuments) {
			player.transform.position = playerStartPB1.transform.position;
		} else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part2) {
			player.transform.position = playerStartPB2.transform.position;
		} else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Escape) {
			player.transform.position = playerStartPos5Plus[0].transform.position;
		} else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper2) {
			player.transform.position = playerStartPos5Plus[1].transform.position;
		} else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas ||
		          GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPort_Endless) {
			player.transform.position = playerStartPos5Plus[2].transform.position;
		} else {
			player.transform.position = playerStartPos.position;
		}

		// GetStartCamObject runs twice here, and each run repeats its switching off of the unused
		// StartCam objects; the Camera on the returned object becomes startCam.
		if (GetStartCamObject())
		{
			startCam = GetStartCamObject().GetComponent<Camera>();
		}
		else
		{
			startCam = null;
		}
		int levelNum = PlayerPrefs.GetInt("currentLevel");
		
		// Waves come from the tutorial table, the mission's level table, or, for endless missions,
		// the mission's sector list.
		if (GameState.GetInstance.isInTutorial)
		{
			levelData = GameState.GetInstance.GetLevelDataTutorial();
		}
		else
		{
			if (!isEndless )
			{
				levelData = GameState.GetInstance.GetLevelData(GameState.GetInstance.currentMission.ToString());
			}
			else
			{
				levelData = null;


				// Cleared and then replaced by the list GetEndlessData returns.
				endlessData.Clear();

				endlessData = GameState.GetInstance.GetEndlessData(GameState.GetInstance.currentMission.ToString());

			}
		}

		// A null levelData means endless play. Waves are assigned only when endlessData has at
		// least one sector.
		if (levelData == null)
		{
			if (endlessData.Count > 0)
			{
				GameState.SectorData sectorData = null;
				int sectorNumber = 0;
				// A sector replaces the kept one when the kept corner is nearer to the player than
				// the new one, so the loop ends on the farthest corner. Distances 10, 30, 20 keep
				// 10, then switch to 30, then stay on 30.
				foreach(GameState.SectorData sector in endlessData)
				{
					sectorNumber++;
					if (sectorData == null)
					{
						sectorData = sector;
					}
					else if(Vector3.Distance(player.transform.position, sectorData.cornerPosition) < Vector3.Distance(player.transform.position, sector.cornerPosition) )
					{
							sectorData = sector;
						// sectorNumber is the 1-based position of the sector just chosen.
						Debug.Log("Sector" + sectorNumber);

					}

				}

				enemyWaves = sectorData.randomWaves;
				// Endless play has no real wave count; 999 keeps the advance check in Update true.
				totalWaves = 999;
				currentWaveIndex = 0;
			}
		}
		else
		{
			// Each element of the "Terrorists" list is one wave, an ArrayList of enemy entries.
			enemyWaves = levelData["Terrorists"] as ArrayList;
		
			totalWaves = enemyWaves.Count;
			currentWaveIndex = 0;
		}



		terroristsPresets = GameState.GetInstance.allGamesConfiguration["TerroristsProperties"] as Hashtable;

		// These counters are static, so they are reset here for every mission instead of keeping
		// the previous scene's values.
		enemyDeathCounter = 0;
		waveIndexCounter = 0;
		enemiesGenerated = 0;
		generatedInThisWave = 0;
		enemiesShouldDie = 0;
		// Sums pack sizes into enemiesShouldDie. With packs of 3, 4 and 2 the total is 9; tunnel
		// collection then removes the last pack, giving 7 with lastWaveCount 2, and tunnel
		// destruction keeps only the first pack's 3.
		for (int i = 0; i < enemyWaves.Count; i++)
		{
           


			ArrayList enemyPack = enemyWaves[i] as ArrayList;
			enemiesShouldDie += enemyPack.Count;

			if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection)
			{
				if (i == enemyWaves.Count - 1)
				{
					enemiesShouldDie -= enemyPack.Count;
					lastWaveCount = enemyPack.Count;
				}
			}

			if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDestruction)
			{
				if (i > 0)
				{
					enemiesShouldDie -= enemyPack.Count;
					lastWaveCount = enemyPack.Count;
				}
			}

			for (int j = 0; j < enemyPack.Count; j++)
			{
				Hashtable enemyData = enemyPack[j] as Hashtable;
				string enemyDif = (string)enemyData["difficulty"];


				//ADD TO OBJECTIVES
				if (enemyDif.Contains("Gunner"))
				{
					ObjectivesManager.Instance.gunners++;
				}
				else if (enemyDif.Contains("Suicide"))
				{
					ObjectivesManager.Instance.suicdeBombers++;
				}
				else if (enemyDif.Contains("Sniper"))
				{
					ObjectivesManager.Instance.snipers++;
				}
				else if (enemyDif.Contains("Bazooka"))
				{
					ObjectivesManager.Instance.bazookas++;
				}
			}
		}

		// Overrides the sum from the loop so the spawn cap never limits endless waves.
		if (isEndless)
		{
			enemiesShouldDie = 999;
		}

		// Missions not in this list begin at once and spawn their first wave. Those in the second
		// list only spawn, and wait for an outside call to BeginMission, since FadeInAndBegin,
		// which sets missionBegun, is reached only through it. The jungle night sniper and sea
		// port sniper missions do neither here; the sea port sniper spawns inside BeginMission.
		if (GameState.GetInstance.currentMission != GameState.AllMissions.k_JungleNight_Sniper && 
		    GameState.GetInstance.currentMission != GameState.AllMissions.k_JungleNight_First &&
		    GameState.GetInstance.currentMission != GameState.AllMissions.k_CompoundDay_Gunners &&
		    GameState.GetInstance.currentMission != GameState.AllMissions.k_TunnelBombs &&
		    GameState.GetInstance.currentMission != GameState.AllMissions.k_JungleDay_Hostages &&
		    GameState.GetInstance.currentMission != GameState.AllMissions.k_CompoundNight_Boss &&
		    GameState.GetInstance.currentMission != GameState.AllMissions.k_SeaPortFirst &&
		    GameState.GetInstance.currentMission != GameState.AllMissions.k_SeaPortSniper &&
		    GameState.GetInstance.currentMission != GameState.AllMissions.k_SeaPortEnemySnipers &&
		    GameState.GetInstance.currentMission != GameState.AllMissions.k_SeaPortEnemyBazookas) 
		{
			BeginMission ();

			SpawnMissionEnemies ();
		} 
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDaySniper_Legendary ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas) 
		{
			SpawnMissionEnemies ();
		}

			// The first wave's bombs or hostages are activated here to match wave 0; Update
			// activates later ones as waves advance.
			if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs)
			{
				BombManager.Instance.ActivateBombs(this.currentWaveIndex);
			}

			if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages ||
			    GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary ||
			    GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage ||
			    GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage)
			{
				HostageManager.Instance.ActivateHostages(this.currentWaveIndex);
			}

		playerHealthBarWidth = 250f;
		// Yaw per mission in degrees; negative values such as -90 turn the other way and equal
		// 270.
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDark)
		{
			startRotation = 235f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary)
		{
			startRotation = 5f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs 
		         || GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection
		         || GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDestruction)
		{
			Debug.Log("TUNNEL BOMBS!");
			startRotation = 330f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2)
		{
			startRotation = 45f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part1)
		{
			startRotation = 240f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage)
		{
			startRotation = 240f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayDocuments)
		{
			startRotation = 240f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part2)
		{
			startRotation = 300f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part1)
		{
			startRotation = 55f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBlockage)
		{
			startRotation = 55f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First)
		{
			startRotation = 155f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper)
		{
			startRotation = 50f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway)
		{
			startRotation = 200f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNightStealth_Legendary || GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Endless )
		{
			startRotation = 270f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage)
		{
			startRotation = 150f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Documents)
		{
			startRotation = 270f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss)
		{
			startRotation = 210f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst)
		{
			startRotation = -90f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSecond)
		{
			startRotation = 180f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortCollection)
		{
			startRotation = 270f;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper)
		{
			startRotation = -90f;
		} 
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers)
		{
			startRotation = 270f;
		} 
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper2)
		{
			startRotation = 0f;
		} 
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPort_Endless)
		{
			startRotation = 0f;
		} 
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarGunners)
		{
			startRotation = -90f;
		} 
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarProtect)
		{
			startRotation = 0f;
		} 
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Flares)
		{
			startRotation = 80f;
		} 
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Thunder ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Endless)
		{
			startRotation = -90f;
		} 
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Escape)
		{
			startRotation = 90f;
		} 
		
		// Rotate adds to the current rotation, so both halves turn by the same amount from
		// wherever the scene placed them.
		player.transform.Rotate (0f, startRotation, 0f);
		playerupper.transform.Rotate (0f, startRotation, 0f);

        // Runs a quarter second later, after the scene's cameras and lights have had their own
        // Start calls.
        Invoke("ReAdjustPlayerAndCamAccordingToLevel", 0.25f); 
	}

	
	/// <summary>
	/// wait delays FadeInAndBegin in seconds; even with 0 it runs through Invoke and not inline.
	/// </summary>
	public void BeginMission(float wait = 0)
	{
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper)
		{
			// The sea port sniper mission was skipped in Start, so its objective is shown,
			// movement is locked and its first wave is spawned here.
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
			disablePlayerMovement = true;
			SpawnMissionEnemies();
		}

		Invoke("FadeInAndBegin", wait);

		if ( (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary ||
		      GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage ||
		      GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNightStealth_Legendary ||
		      GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage))
		{
			// The localized label is joined with a fixed weapon name; the alert lasts 7 seconds
			// plus the fade delay, so it stays visible after the mission begins.
			string recWeap = GameState.GetInstance.GetLocalizedString("Recommended Weapon", LocalizationManager.CurrentLanguage);

			ObjectivesManager.Instance.ShowNotificiationAlert(recWeap + " = M1911S"
			                                                                         ,7.0f + wait);
		}
	}

	void FadeInAndBegin()
	{
		// The MainCamera-tagged object must exist, since its Camera is enabled here before the
		// intro camera is turned off.
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera>().enabled = true;

		if (startCam)
		{
			startCam.enabled = false;
		}

		// From here Update may advance waves, provided a first wave has been requested.
		missionBegun = true;
		
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper)
		{
			// Most missions show either the in-map text of objective 0 for 1 second or its plain
			// objective text for 2 seconds; sniper-style missions also lock movement.
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
			disablePlayerMovement = true;
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDaySniper_Legendary)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);

			LevelSoundManager.Instance.PlayLevelAVoiceOver(3, 2.0f);
			disablePlayerMovement = true;
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
			// Switches the player to the primary weapon as the mission starts.
			weapon1.GetComponent<PlayerWeapons>().SelectWeaponPrimary();
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
			weapon1.GetComponent<PlayerWeapons>().SelectWeaponPrimary();
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages)
		{
			weapon1.GetComponent<PlayerWeapons>().SelectWeaponPrimary();
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
			disablePlayerMovement = true;
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].objective, 2.0f);
			weapon1.GetComponent<PlayerWeapons>().SelectWeaponPrimary();
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].objective, 2.0f);
			weapon1.GetComponent<PlayerWeapons>().SelectWeaponPrimary();
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].objective, 2.0f);
			weapon1.GetComponent<PlayerWeapons>().SelectWeaponPrimary();
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper2)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
			disablePlayerMovement = true;
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarGunners)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
			disablePlayerMovement = true;
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarProtect)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Flares)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
			disablePlayerMovement = true;

			// -1 raises the alarm without a sound effect, so every enemy already in the scene
			// targets the player from the start.
			RaiseAlarm(-1);
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Thunder)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Escape)
		{
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
			disablePlayerMovement = true;
		}
	}

	public GameObject SpawnMissionEnemies()
	{
		// Second gate for Update, set whichever way the first wave is spawned.
		startEnemySpawn = true;
		if (!isEndless)
		{
			spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
		}
		else
		{
			// Random.Range with integers excludes the maximum, so any pack from 0 to Count - 1 may
			// be chosen.
			int index = UnityEngine.Random.Range(0, enemyWaves.Count );
			spawnThisEnemyPack = enemyWaves[index] as ArrayList;
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Bombers)
		{
			// The element is checked with Unity's null test, so a blank slot in
			// EnableWithWaveNumber is skipped.
			if (EnableWithWaveNumber[this.currentWaveIndex])
			{
				EnableWithWaveNumber[this.currentWaveIndex].SetActive(true);
			}
		}

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Documents)
		{
			// The documents mission always switches on element 1 here, whatever the wave.
			if (EnableWithWaveNumber[1])
			{
				EnableWithWaveNumber[1].SetActive(true);
			}
		}

		// Returns the last enemy created in the pack, or null if none was created.
		return spawnEnemies (spawnThisEnemyPack);
	}

    private void ReAdjustPlayerAndCamAccordingToLevel()
    {
        // Taken by tag before any camera is disabled, so the sea port branches below still reach
        // the main camera.
        Camera mainCam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

        if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper)
        {
            // Camera.main is disabled and the intro camera shown; the intro camera's script is
            // pointed at the object tagged Target1, which must exist.
            Camera.main.enabled = false;
            startCam.enabled = true;
            startCam.GetComponent<StartCamScript>().AssignStartCameraTarget(GameObject.FindWithTag("Target1").transform);
        }
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst)
		{
			Camera.main.enabled = false;
			startCam.enabled = true;
		}

        if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway)
        {


            // A solid background colour and a 100-unit far clip plane, together with fog, limit
            // how far the getaway mission renders.
            RenderSettings.fog = true;
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
            Camera.main.farClipPlane = 100;

            disablePlayerMovement = true;
        }

		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayDocuments ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBlockage)
		{
			//change materials

			for (int i = 0; i < mapRenderers.Length; i++)
			{
				mapRenderers[i].material = replaceMaterials[i];
			}

			RenderSettings.skybox = replaceSkyBox;
			RenderSettings.ambientSkyColor = ambientReplaceColor;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part1 ||
		         		GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part2 ||
		         		GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part1 ||
		         		GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2 )
		{
			RenderSettings.fog = true;
			Camera.main.clearFlags = CameraClearFlags.SolidColor;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper2 ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas)
		{
			// These missions turn fog off and draw the skybox out to 500 units.
			RenderSettings.fog = false;
			mainCam.clearFlags = CameraClearFlags.Skybox;
			mainCam.farClipPlane = 500;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSecond ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortCollection ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper)
		{
			// Fog fades in from 20 to 90 units, the background uses the same colour as the fog,
			// and the far clip plane stops at 150.
			RenderSettings.fog = true;
			RenderSettings.fogStartDistance = 20.0f;
			RenderSettings.fogEndDistance = 90.0f;
			RenderSettings.fogColor = new Color( 100.0f/255.0f, 140.0f/255.0f, 135.0f/255.0f);
			mainCam.clearFlags = CameraClearFlags.SolidColor;
			mainCam.backgroundColor = new Color( 100.0f/255.0f, 140.0f/255.0f, 135.0f/255.0f);
			mainCam.farClipPlane = 150;
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Flares)
		{
			// Dark ambient light and a black background, with the weapon light turned on.
			RenderSettings.ambientSkyColor = new Color(0.24f, 0.24f, 0.24f);
			mainCam.backgroundColor = Color.black;
			mainCam.clearFlags = CameraClearFlags.SolidColor;
			weaponLight.SetActive(true);

		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarGunners ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Escape ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Thunder ||
		         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarProtect)
		{
			weaponLight.SetActive(true);
		}

    }




	void Update ()
	{
		DebugBool = GameState.GetInstance.shouldFinishLevel;

		// Forces a garbage collection every 30th frame, about twice a second at the 60 fps target
		// set in Awake.
		if (Time.frameCount % 30 ==0)
		{
			System.GC.Collect();
		}

		// Each mission branch below shares one pattern: when waveIndexCounter equals
		// enemiesInCurrentWave and a later wave exists, reset the counter, step the index and
		// spawn that pack. With totalWaves 3 the index goes 0, 1, 2 and stops at 2.
		if (missionBegun && startEnemySpawn)
		{

			if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs)
			{
				// The bomb mission also needs every bomb of the current wave defused before the
				// next wave comes; the new wave's bombs are activated after its enemies spawn.
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1 && BombManager.Instance.AllBombsDiffusedForWave(this.currentWaveIndex))
				{
					if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
					{
						waveIndexCounter = 0;
						currentWaveIndex++;
						spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
						spawnEnemies (spawnThisEnemyPack);
						
						BombManager.Instance.ActivateBombs(this.currentWaveIndex);
					}
				}

			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					// Hostage missions also wait until every hostage of the current wave is saved,
					// then activate the next wave's hostages.
					if (HostageManager.Instance.AllHostagesSavedForWave(this.currentWaveIndex))
					{
						if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
						{
							waveIndexCounter = 0;
							currentWaveIndex++;
							spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
							spawnEnemies (spawnThisEnemyPack);
							
							HostageManager.Instance.ActivateHostages(this.currentWaveIndex);
						}
					}
					
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					if (HostageManager.Instance.AllHostagesSavedForWave(this.currentWaveIndex))
					{
						if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
						{
							waveIndexCounter = 0;
							currentWaveIndex++;
							spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
							spawnEnemies (spawnThisEnemyPack);
							
							HostageManager.Instance.ActivateHostages(this.currentWaveIndex);
						}
					}
					
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					if (HostageManager.Instance.AllHostagesSavedForWave(this.currentWaveIndex))
					{
						if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
						{
							waveIndexCounter = 0;
							currentWaveIndex++;
							spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
							spawnEnemies (spawnThisEnemyPack);
							
							HostageManager.Instance.ActivateHostages(this.currentWaveIndex);
						}
					}
					
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage)
			{
				// Only the first wave waits for its hostages; later waves advance on kills alone,
				// and no new hostages are activated.
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex == 0)
				{
					//wait for all hostages to be saved
					if (HostageManager.Instance.AllHostagesSavedForWave(this.currentWaveIndex))
					{
						if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
						{
							waveIndexCounter = 0;
							currentWaveIndex++;
							spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
							spawnEnemies (spawnThisEnemyPack);
						}
					}

				} 
				else if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					waveIndexCounter = 0;
					currentWaveIndex++;
					spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
					spawnEnemies (spawnThisEnemyPack);
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDark ||
			         GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners ||
			         GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss ||
			         GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part1 ||
			         GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2 ||
			         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Flares ||
			         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Thunder) 
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					waveIndexCounter = 0;
					currentWaveIndex++;
					spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
					// Shows a notice after each new wave: the gunners mission skips it on its
					// final wave, the first pathway mission warns about mines on wave 1, and
					// others pick one of two texts.
					spawnEnemies (spawnThisEnemyPack);

					if (currentWaveIndex > 0)
					{
						if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners &&
						    currentWaveIndex < (enemyWaves.Count - 1))
						{
							ObjectivesManager.Instance.ShowNotificiationAlert("More gunners spotted on radar. Eliminate all!",
							                                                  2.0f);
							LevelSoundManager.Instance.PlayLevelAVoiceOver(1, 1.0f);
						}
						else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part1 &&
						         currentWaveIndex == 1)
						{
							LevelSoundManager.Instance.PlayLevelAVoiceOver(3, 2.0f);
							ObjectivesManager.Instance.ShowNotificiationAlert("Do not step on the land mines!!"
							                                                  , 2.0f);
						}
						else
						{
							if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss)
							{
								LevelSoundManager.Instance.PlayLevelAVoiceOver(1, 1.0f);
							}


							// Integer Range(1, 100) gives 1 to 99, so the first text appears for
							// 49 of 99 values.
							if (UnityEngine.Random.Range(1, 100) < 50)
							{
								ObjectivesManager.Instance.ShowNotificiationAlert("Another terrorists group spotted. Clear area!",
								                                                  2.0f);
							}
							else
							{
								ObjectivesManager.Instance.ShowNotificiationAlert("More hostile threats in area. Eliminate all!",
								                                                  2.0f);
							}
						}
					}
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBlockage)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					waveIndexCounter = 0;
					currentWaveIndex++;
					spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
					spawnEnemies (spawnThisEnemyPack);
					
					// On reaching wave 3 the blockage mission enables a checkpoint with a
					// 140-second timer, points the GPS indicator at it and shows objective 2.
					if (currentWaveIndex == 3)
					{
						EnableWithWaveNumber[0].SetActive(true);
						EnableWithWaveNumber[0].GetComponent<Checkpoint>().Enable();
						EnableWithWaveNumber[0].GetComponent<Checkpoint>().EnableTimer(140.0f);
						GPSIndicator.Instance.EnableGPSIndicator(EnableWithWaveNumber[0].transform);
						
						ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[2].objective,
						                                                  2.0f);
					}
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Bombers)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					waveIndexCounter = 0;
					currentWaveIndex++;
					spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
					spawnEnemies (spawnThisEnemyPack);

					if (currentWaveIndex == 0)
					{
						if (EnableWithWaveNumber[this.currentWaveIndex] && !EnableWithWaveNumber[this.currentWaveIndex].activeSelf)
						{
							EnableWithWaveNumber[this.currentWaveIndex].SetActive(true);
						}
					}
					else if (currentWaveIndex == 1)
					{
						// A notice marks the second wave of bombers.
						ObjectivesManager.Instance.ShowNotificiationAlert("More Bombers Approaching. Eliminate all!",
						                                                  2.0f);
					}
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First)
            {
                if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
                {
                    waveIndexCounter = 0;
                    currentWaveIndex++;
                    spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
                    spawnEnemies(spawnThisEnemyPack);

					// On the final wave the object at that index is switched on and marked with
					// the GPS indicator, the level sound stops, a voice-over plays, objective 1 is
					// completed and objective 2 shown. On wave 1 object 0 is switched off instead.
					if (currentWaveIndex == totalWaves - 1)
					{
						//last wave
						EnableWithWaveNumber[this.currentWaveIndex].SetActive(true);
						GPSIndicator.Instance.EnableGPSIndicator(EnableWithWaveNumber[currentWaveIndex].transform);
						
						LevelSoundManager.Instance.StopLevelASoundEffect();
						
						LevelSoundManager.Instance.PlayLevelAVoiceOver(2, 3.0f);
						
						ObjectivesManager.Instance.ObjectiveCompleted(1);
						
						ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[2].objective,
						                                                  2.0f);
					}
					else if (currentWaveIndex == 1)
					{
						EnableWithWaveNumber[0].SetActive(false);
						LevelSoundManager.Instance.PlayLevelASoundEffect(1, true, 2.0f);
					}
				}
            }
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					// Only the step from wave totalWaves - 3 is held by holdLastWave. With 5
					// waves, index 2 waits while it is set, and the move to 3 also switches on the
					// object for wave 3.
					if (currentWaveIndex == totalWaves - 3)
					{
						if (!holdLastWave)
						{
							waveIndexCounter = 0;
							currentWaveIndex++;
							spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
							spawnEnemies (spawnThisEnemyPack);
							
							EnableWithWaveNumber[this.currentWaveIndex].SetActive(true);
						}
					}
					else
					{
						waveIndexCounter = 0;
						currentWaveIndex++;
						spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
						spawnEnemies (spawnThisEnemyPack);
					}
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDaySniper_Legendary)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					// Reaching wave 1 sets the hold; the index is not yet 2, so the else branch
					// still advances to wave 2.
					if (currentWaveIndex == 1)
					{
						//hold spawn
						holdLastWave = true;
					} 

					if (currentWaveIndex == 2)
					{
						// At wave 2 with the hold set, object 2 is shown once (the activeSelf
						// check), movement is freed and objective 1 shown. After the hold is
						// cleared, the next clear advances to wave 3, hides object 2, locks
						// movement and turns the GPS indicator off.
						if (holdLastWave)
						{
							if (!EnableWithWaveNumber[2].activeSelf)
							{
								EnableWithWaveNumber[2].SetActive(true);
								GPSIndicator.Instance.EnableGPSIndicator(EnableWithWaveNumber[2].transform);
								disablePlayerMovement = false;
								
								ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[1].objective,
								                                                  0.25f);
							}
						}
						else
						{
							ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 1.0f);
							LevelSoundManager.Instance.PlayLevelAVoiceOver(3, 1.0f);
							waveIndexCounter = 0;
							currentWaveIndex++;
							spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
							spawnEnemies (spawnThisEnemyPack);
							
							EnableWithWaveNumber[2].SetActive(false);
							disablePlayerMovement = true;

							GPSIndicator.Instance.DisableGPSIndicator();
						}
					}
					else
					{
						waveIndexCounter = 0;
						currentWaveIndex++;
						spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
						spawnEnemies (spawnThisEnemyPack);
					}
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Documents)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					// Waves advance only while not held. The step into wave 1 completes objective
					// 0, sets the hold and opens the checkpoint; ForceNextWave(2) moves on from
					// there.
					if (!holdLastWave)
					{
						waveIndexCounter = 0;
						currentWaveIndex++;
						spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
						spawnEnemies (spawnThisEnemyPack);
					}
					
					if (!holdLastWave && currentWaveIndex == 1)
					{
						ObjectivesManager.Instance.ObjectiveCompleted(0);
						ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[1].objective,
						                                                  1.0f);
						holdLastWave = true;
						EnableWithWaveNumber[1].GetComponent<Checkpoint>().EnableChildren();
						
						GPSIndicator.Instance.EnableGPSIndicator(EnableWithWaveNumber[1].transform);
					}
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayDocuments)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					waveIndexCounter = 0;
					currentWaveIndex++;
					spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
					spawnEnemies (spawnThisEnemyPack);
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					// The last pack was left out of enemiesShouldDie in Start; ForceNextWave adds
					// it back when moving from wave 1.
					if (!holdLastWave)
					{
						
						waveIndexCounter = 0;
						currentWaveIndex++;
						spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
						spawnEnemies (spawnThisEnemyPack);
					} 
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDestruction)
			{
				// Only the first pack counts toward enemiesShouldDie; ForceNextWaveRepeated adds
				// the held-back count when it spawns a later wave.
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1 && !holdLastWave)
				{
					waveIndexCounter = 0;
					currentWaveIndex++;
					spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
					spawnEnemies (spawnThisEnemyPack);
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					// Before the next wave, the weapon at index currentWaveIndex + 1 is shown, one
					// per cleared wave, so weaponObjects needs at least totalWaves entries.
					WeaponRepositoryManager.Instance.weaponObjects[currentWaveIndex + 1].gameObject.SetActive(true);
					
					waveIndexCounter = 0;
					currentWaveIndex++;
					spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
					spawnEnemies (spawnThisEnemyPack);
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortCollection)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					// With 4 waves: 0 to 1 switches on object 1 and sets the hold; 1 to 2
					// proceeds; at 2 objective 0 shows once and the wave waits; once the hold is
					// cleared it moves to 3 and shows object 3 with the GPS indicator and
					// objective 1.
					if (currentWaveIndex == totalWaves - 2 && !callOnce)
					{
						callOnce = true;
						if (!holdLastWave)
						{
							ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[1].objective, 1.0f);
						}
						else
						{
							ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].objective, 1.0f);
						}
					}
					
					if ((currentWaveIndex < totalWaves - 2 || (currentWaveIndex == totalWaves - 2 && !holdLastWave) ))
					{
						waveIndexCounter = 0;
						currentWaveIndex++;
						spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
						spawnEnemies (spawnThisEnemyPack);
					}
					
					if (currentWaveIndex == totalWaves - 1)
					{
						EnableWithWaveNumber[currentWaveIndex].SetActive(true);
						GPSIndicator.Instance.EnableGPSIndicator(EnableWithWaveNumber[currentWaveIndex].transform);
						
						ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[1].objective,
						                                                  2.0f);
					}
					else if (currentWaveIndex == 1)
					{
						EnableWithWaveNumber[currentWaveIndex].SetActive(true);
						holdLastWave = true;
					}
				}
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarProtect ||
			         GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Escape)
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					if (UnityEngine.Random.Range(1, 100) < 50)
					{
						ObjectivesManager.Instance.ShowNotificiationAlert("Another terrorists group spotted. Clear area!",
						                                                  2.0f);
					}
					else
					{
						ObjectivesManager.Instance.ShowNotificiationAlert("More hostile threats in area. Eliminate all!",
						                                                  2.0f);
					}

					// The vehicle is found by the "Car" tag on each advance and its stop flag
					// cleared, so it moves again as the next wave spawns.
					ai = GameObject.FindWithTag("Car").GetComponent<CarAI>();
					ai.stop = false;
					print("HEREEEEE");
					waveIndexCounter = 0;
					currentWaveIndex++;
					spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
					spawnEnemies (spawnThisEnemyPack);
				}
			}
			else if (isEndless)
			{
				// Each new endless wave picks the sector again, this time from player1's position,
				// and draws a random pack; its size comes from GetEndlessWaveStep in spawnEnemies.
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1)
				{
					if (UnityEngine.Random.Range(1, 100) < 50)
					{
						ObjectivesManager.Instance.ShowNotificiationAlert("Another terrorists group spotted. Clear area!", 2.0f);
					}
					else
					{
						ObjectivesManager.Instance.ShowNotificiationAlert("More hostile threats in area. Eliminate all!", 2.0f);
					}

					waveIndexCounter = 0;
					currentWaveIndex++;


					GameState.SectorData sectorData = null;
					int sectorNumber = 0;
					foreach(GameState.SectorData sector in endlessData)
					{
						sectorNumber++;
						if (sectorData == null)
						{
							sectorData = sector;
						}
						else if(Vector3.Distance(player1.transform.position, sectorData.cornerPosition) < Vector3.Distance(player1.transform.position, sector.cornerPosition) )
						{
							sectorData = sector;
						}

					}

					enemyWaves = sectorData.randomWaves;
					int index = UnityEngine.Random.Range(0, enemyWaves.Count );
					spawnThisEnemyPack = enemyWaves[index] as ArrayList;
					spawnEnemies (spawnThisEnemyPack);
				}

			}
			else
			{
				if (waveIndexCounter == enemiesInCurrentWave && currentWaveIndex < totalWaves - 1) 
				{
					if (UnityEngine.Random.Range(1, 100) < 50)
					{
						ObjectivesManager.Instance.ShowNotificiationAlert("Another terrorists group spotted. Clear area!", 2.0f);
					}
					else
					{
						ObjectivesManager.Instance.ShowNotificiationAlert("More hostile threats in area. Eliminate all!", 2.0f);
					}

					if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNightStealth_Legendary)
					{
						LevelSoundManager.Instance.PlayLevelAVoiceOver(1, 0.0f);
					}

					waveIndexCounter = 0;
					currentWaveIndex++;
					spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
					spawnEnemies (spawnThisEnemyPack);
				}
			}

			// Once a wave is cleared in a hostage mission, every still tied-up hostage of the
			// hostage manager's current wave is released. This repeats each frame while the
			// counters stay equal.
			if (GameState.GetInstance.IsHostageMission())
			{
				if (waveIndexCounter == enemiesInCurrentWave)
				{
					if (HostageManager.Instance && !HostageManager.Instance.AllHostagesSavedForWave(HostageManager.Instance.currentWave))
					{
						//RELEASE ALL HOSTAGES
						foreach(HostageScript hostage in HostageManager.Instance.hostages[HostageManager.Instance.currentWave])
						{
							if (hostage.hostageState == HostageScript.HostageState.TiedUp)
							{
								hostage.ReleaseHostage();
							}
						}
					}
				}
			}
		}



        // Holding left Shift while releasing K kills every EnemySoldier whose parent is not the
        // object named DeadBodies.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyUp(KeyCode.K))
        {
            GameObject[] AllLevelTerrorists;
            AllLevelTerrorists = GameObject.FindGameObjectsWithTag("EnemySoldier");

            foreach (GameObject terror in AllLevelTerrorists)
            {
                Debug.Log("My Name = " + terror.name + " , My Parent = " + terror.transform.parent.name);
                if (terror.transform.parent.name != "DeadBodies")
                {
                    terror.GetComponentInParent<CharacterDamage>().Die();
                }
            }
        }
	}

	public void ForceNextWave(int nextWaveIndex)
	{
		// Acts only when called from the wave just before nextWaveIndex, so a repeated call with
		// the same index does nothing. From wave 1, ForceNextWave(2) spawns wave 2 once.
		if (currentWaveIndex == nextWaveIndex -1 )
		{

			if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection)
			{
				// Restores the held-back last pack's size to the spawn cap when moving on from
				// wave 1, so that pack's enemies can be created.
				if (this.currentWaveIndex == 1)
				{
					enemiesShouldDie += lastWaveCount;
				}
			}

			waveIndexCounter = 0;
			currentWaveIndex++;
			spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
			spawnEnemies (spawnThisEnemyPack);
			
			// Reaching wave 2 in the documents mission shows object 2 with the GPS indicator,
			// completes objective 1 and shows objective 2.
			if ( GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Documents && this.currentWaveIndex == 2)
			{
				EnableWithWaveNumber[2].SetActive(true);
				GPSIndicator.Instance.EnableGPSIndicator(EnableWithWaveNumber[2].transform);
				ObjectivesManager.Instance.ObjectiveCompleted(1);
				ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[2].objective,
				                                                  1.0f);
			}
		}


	}

	public void ForceNextWaveRepeated(int nextWaveIndex)
	{
		// In tunnel destruction, calls are ignored until the entry point reports the after point.
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDestruction && tunnelMapEntryPoint.isBeforePoint && !tunnelMapEntryPoint.isAfterPoint)
		{
			return;
		}

		// Unlike ForceNextWave, a call made while already at nextWaveIndex spawns that pack again
		// and adds lastWaveCount to the cap once more. From wave 1, two calls with 2 spawn wave 2
		// twice.
		if (currentWaveIndex == nextWaveIndex -1 )
		{
			currentWaveIndex++;
		}
			
		if (currentWaveIndex == nextWaveIndex )
		{
			enemiesShouldDie += lastWaveCount;
			waveIndexCounter = 0;
			spawnThisEnemyPack = enemyWaves[this.currentWaveIndex] as ArrayList;
            spawnEnemies(spawnThisEnemyPack);
		}
	}

    GameObject spawnEnemies(ArrayList enemies)
    {
        // Reset for each pass so GetEndlessDifficulty sees each enemy's 1-based position in this
        // wave.
        enemiesSpawnCount = 0;
		
		int enemiesInWave = enemies.Count;
		if (isEndless)
		{
			// Endless wave size is step + 3: 3, 4, 5 or 6 enemies for steps 0 to 3, each read from
			// the chosen pack by index.
			int step = GetEndlessWaveStep();
			enemiesInWave = step+3;
		}
		// Update treats the wave as cleared when waveIndexCounter reaches this number.
		enemiesInCurrentWave = enemiesInWave;

		GameObject enemy = null;
		for (int i = 0; i < enemiesInWave; i++)
		{
			enemiesSpawnCount++;

			Debug.Log("COUNT =" + i);
			// Creates an enemy only while the mission cap allows. With cap 7, 5 already generated
			// and a pack of 4, entries 0 and 1 spawn and entries 2 and 3 are skipped.
			if (i+1 <= enemiesShouldDie - enemiesGenerated)
			{
				Hashtable enemyData = enemies[i] as Hashtable;
				string enemyDif = (string)enemyData["difficulty"];
				
				if (isEndless)
				{
					enemyDif = GetEndlessDifficulty();
				}
				
				int enemyNum = 0;
				
				// Tests run in order on substrings: Gunner 5, Suicide 3, an entry with an
				// "isTutorial" key 0, Sniper 6, Bazooka 7, Cover a random 8 to 10, anything else a
				// random pick of 0, 1, 2 or 4.
				if (enemyDif.Contains("Gunner"))
				{
					enemyNum = 5;
				}
				else if (enemyDif.Contains("Suicide"))
				{
					enemyNum = 3;
				}
				else if (enemyData.ContainsKey("isTutorial"))
				{
					enemyNum = 0;
				}
				else if (enemyDif.Contains("Sniper"))
				{
					enemyNum = 6;
				}
				else if (enemyDif.Contains("Bazooka"))
				{
					enemyNum = 7;
				}
				else if (enemyDif.Contains("Cover"))
				{
					int[] arr = new int[3] {8, 9, 10};
					enemyNum = arr[UnityEngine.Random.Range(0, arr.Length)];
				}
				else
				{
					int[] arr = new int[4] {0, 1, 2, 4};
					enemyNum = arr[UnityEngine.Random.Range(0, arr.Length)];
				}
				
				Vector3 enemyPos = Vector3.zero;
				
				ArrayList allPositions = null;
                
				// An entry with "allPositions" spawns at one of them at random, using that
				// choice's own optional rotation; otherwise it uses its single "position" and
				// "rotation".
				if (enemyData.ContainsKey("allPositions"))
				{
					allPositions = enemyData["allPositions"] as ArrayList;
					Hashtable posData = allPositions[UnityEngine.Random.Range(0, allPositions.Count)] as Hashtable;
					
					string pos = (string)posData["position"];
					
					enemyPos = GameState.GetInstance.ParseVector3(pos);
					
					enemy = Instantiate(terrorists[enemyNum], enemyPos, Quaternion.identity);
					
					if (posData.ContainsKey("rotation"))
					{
						string rot = (string)posData["rotation"];
						
						// Rotation text is parsed the same way as position and applied as local
						// Euler angles.
						enemy.transform.localEulerAngles = GameState.GetInstance.ParseVector3(rot);
					}
				}
				else
				{
					string pos = (string)enemyData["position"];				
					enemyPos = GameState.GetInstance.ParseVector3(pos);
					
					enemy = Instantiate(terrorists[enemyNum], enemyPos, Quaternion.identity);
					
					if (enemyData.ContainsKey("rotation"))
					{
						string rot = (string)enemyData["rotation"];
						
						enemy.transform.localEulerAngles = GameState.GetInstance.ParseVector3(rot);
					}
		
				}
				
				// Every created enemy is configured before the next one is created.
				AssignEnemyProperties(enemy, enemyData);
				generatedInThisWave++;
			}
			
			// The fold happens when i reaches the pack's own last index, enemies.Count - 1, so it
			// depends on the pack size and not on enemiesInWave.
			if (i+1 == enemies.Count)
			{
				enemiesGenerated = enemiesGenerated + generatedInThisWave;
				
				generatedInThisWave = 0;
			}
		}
		
		return enemy;
    }
    void AssignEnemyProperties(GameObject enemy, Hashtable enemyData)
    {
        // "Custom" entries carry their own presets under the "Custom" key; every other name is
        // looked up in terroristsPresets.
        string enemyDif = (string) enemyData["difficulty"];

        Hashtable enemyPresets = null;
        
        if (enemyDif == "Custom")
        {
            enemyPresets = enemyData[enemyDif] as Hashtable;
        }
        else
        {
			if (isEndless)
			{
				// Gives the same name spawnEnemies chose for this enemy, since enemiesSpawnCount
				// has not changed since then.
				enemyDif = GetEndlessDifficulty();
			}
            enemyPresets = terroristsPresets[enemyDif] as Hashtable;
        }

        Hashtable healthPreset = enemyPresets["Damage"] as Hashtable;
        // Preset values are stored as text, so a missing key or a malformed number throws while
        // the enemy is being configured.
        int hp = int.Parse((string)healthPreset["HP"]);

        Hashtable attackPreset = enemyPresets["Attack"] as Hashtable;
        int burstShots = int.Parse((string)attackPreset["BurstShots"]);
        float damage = float.Parse((string)attackPreset["DMG"]);
        float dmgX = float.Parse((string)attackPreset["DistanceDMGX"]);
        float fireRate = float.Parse((string)attackPreset["FireRate"]);
        float acc = float.Parse((string)attackPreset["Accuracy"]);

        Hashtable AIPreset = enemyPresets["AI"] as Hashtable;
        int shootRange = int.Parse((string)AIPreset["ShootRange"]);
        int activateRange = int.Parse((string)AIPreset["ActivateRange"]);
        int listenRange = int.Parse((string)AIPreset["ListenRange"]);

        // These are read from the enemy's root; gunner and sniper prefabs take their settings from
        // child components instead.
        NPCAttack npcAtt = enemy.GetComponent<NPCAttack>();
        CharacterDamage characterDamage = enemy.GetComponent<CharacterDamage>();
        EnemyAI enemyAI = enemy.GetComponent<EnemyAI>();

        //set hitpoints
        if (enemyDif.Contains("Gunner"))
        {
            //get attack and ai script from child
            EnemyGunnerAI  gunnerAI; 
            // Gunners get only these values and return early, so they get no patrol, targeting or
            // grenade setup.
            gunnerAI = enemy.GetComponentInChildren<EnemyGunnerAI>();

            gunnerAI.hitPoints = hp;
            gunnerAI.damage = damage;
            gunnerAI.damageX = dmgX;
            gunnerAI.fireRate = fireRate;
            gunnerAI.accuracy = acc;

            gunnerAI.shootRange = shootRange;

            return;
        }
        else if (enemyDif.Contains("Sniper"))
        {
            //get attack and ai script from child
            EnemySniperAI sniperAI; 
            // Snipers also return early, with only these values set.
            sniperAI = enemy.GetComponentInChildren<EnemySniperAI>();

            sniperAI.hitPoints = hp;
            sniperAI.damage = damage;
            sniperAI.damageX = dmgX;
            sniperAI.fireRate = fireRate;
            sniperAI.accuracy = acc;

            sniperAI.shootRange = shootRange;
            
            return;
        }
        else if (enemyDif.Contains("Suicide"))
        {
            // Suicide bombers get a fuse time and blast radius here and then continue with the
            // shared setup below.
            float explodeTimer = float.Parse((string)AIPreset["ExplodeTimer"]);
            float blastRadius = float.Parse((string)attackPreset["BlastRadius"]);

            enemyAI.isSuicideBomber = true;
            enemyAI.suicideTimer = explodeTimer;

            GrenadeScript gScript = enemy.GetComponent<GrenadeScript>();
            gScript.radius = blastRadius;
        }
        else if (enemyDif.Contains("Static"))
        {
            // Matching is by substring, so "Static1" to "Static4" all mark the enemy static.
            enemyAI.isStaticEnemy = true;
        }
        else if (enemyDif.Contains("Stealth"))
        {
            enemyAI.isStealthMode = true;

            float viewAngle = 0;

            // The capital-V "ViewAngle" key is required for stealth presets; a lowercase
            // "viewAngle" key, if present, overrides it later.
            viewAngle = float.Parse((string)AIPreset["ViewAngle"]);
            enemyAI.viewAngle = viewAngle;
        }

        // Shared values used by both the EnemyAI and EnemyAINew paths below.
        float shootMin = float.Parse((string)AIPreset["ShootDurationMin"]);
        float shootMax = float.Parse((string)AIPreset["ShootDurationMax"]);
        int dcRange = int.Parse((string)AIPreset["StopDistance"]);
        int deathRange = int.Parse((string)AIPreset["DeathAlertRadius"]);
        float spd = float.Parse((string)AIPreset["Speed"]);

        
        //set all other values directly
        characterDamage.hitPoints = hp;
        // Base health and attack values are set for every type that reaches this point, including
        // cover and bazooka enemies.
        npcAtt.burstShots = burstShots;
        npcAtt.damage = damage;
        npcAtt.damageX = dmgX;
        npcAtt.fireRate = fireRate;
        npcAtt.accuracy = acc;


        if (enemyDif.Contains("Bazooka"))
        {
            BazookaFire bazookaFire = enemy.GetComponent<BazookaFire>();
            bazookaFire.accuracy = acc;
            // The first bazooka enemy configured while the preference is still 0 gets accuracy
            // 100; the preference is then saved as 1, so later bazooka enemies, in this or later
            // runs, keep the preset accuracy.
            if (PlayerPrefs.GetInt("BazookaFireFirst", 0) == 0)
            {
                bazookaFire.accuracy = 100;
                PlayerPrefs.SetInt("BazookaFireFirst", 1);
                PlayerPrefs.Save();
            }
        }

        // Cover and bazooka enemies are driven by the child EnemyAINew, which gets its ranges,
        // speeds and cover timing here.
        if (enemyDif.Contains("Cover") || enemyDif.Contains("Bazooka"))
        {
			int burstsInCover = int.Parse((string)AIPreset["burstsInCover"]);
			int coverBurstMin = int.Parse((string)AIPreset["minBurstsInCover"]);
			float coverTime = float.Parse((string)AIPreset["stayInCover"]);
			float percentageCoverRange = float.Parse((string)AIPreset["percentageCoverRange"]);
			
			EnemyAINew newEnemy = enemy.GetComponentInChildren<EnemyAINew>();
			
			newEnemy.shootRange = shootRange;
			newEnemy.attackRange = activateRange;
			newEnemy.listenRange = listenRange;

			newEnemy.deathRange = deathRange;
			newEnemy.shootDurationMin = shootMin;
			newEnemy.shootDurationMax = shootMax;
			newEnemy.dontComeCloserRange = dcRange;
			newEnemy.runSpeed = spd;

			newEnemy.maxBurstsInCover = burstsInCover;
			newEnemy.minBurstsInCover = coverBurstMin;
			newEnemy.coverTime = coverTime;
			newEnemy.minCoverPercentage = percentageCoverRange;

			string targetTag = "Player";
			// Defaults to "Player"; an entry's own targetTag is used only while no alarm has been
			// raised.
			if ((enemyData.ContainsKey("targetTag")) || alarmRaised)
			{
				if (alarmRaised)
				{
					targetTag = "Player";
				}
				else
				{
					targetTag = (string)enemyData["targetTag"];

					if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper)
					{
						newEnemy.enemyMarker.SetActive(true);
					}
				}
			}

			// Lowercase "viewAngle" is optional here.
			if (AIPreset.ContainsKey("viewAngle"))
			{
				newEnemy.viewAngle = float.Parse((string)AIPreset["viewAngle"]);
			}

			// Integer Range excludes the maximum, so these shoot ranges are 35 to 44 and, for the
			// second sniper mission, 55 to 64.
			if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper)
			{
				newEnemy.attackRange = 999;
				newEnemy.shootRange = UnityEngine.Random.Range(35, 45);
				newEnemy.minCoverPercentage = 0;

				newEnemy.SetTarget(targetTag, true);
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper2)
			{
				newEnemy.attackRange = 999;
				newEnemy.shootRange = UnityEngine.Random.Range(55, 65);
				newEnemy.minCoverPercentage = 0;

				newEnemy.SetTarget(targetTag, true);
			}

			if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarGunners)
			{
				newEnemy.attackRange = 999;
				newEnemy.shootRange = UnityEngine.Random.Range(20, 25);
				newEnemy.minCoverPercentage = 0;

				newEnemy.SetTarget(targetTag, true);
				// Keeps the enemy 5 units inside its shooting distance: a shoot range of 22 gives
				// 17.
				newEnemy.dontComeCloserRange = newEnemy.shootRange - 5;
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarProtect)
			{
				// The car protect mission passes false as SetTarget's second argument, unlike the
				// missions above.
				newEnemy.SetTarget(targetTag, false);
			}
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Flares)
			{
				newEnemy.attackRange = 999;
				newEnemy.shootRange = UnityEngine.Random.Range(55, 65);
				newEnemy.minCoverPercentage = 0;

				newEnemy.SetTarget(targetTag, true);
			}

			if (isEndless)
			{
				// Endless enemies grow stronger with the step: at step 3 they get 150 more hit
				// points and 1.5 more damage.
				characterDamage.hitPoints += 50 * GetEndlessWaveStep();
				npcAtt.damage += 0.5f * GetEndlessWaveStep();

				newEnemy.attackRange = 999;

				newEnemy.SetTarget(targetTag, true);
			}
  


            // Bazooka enemies get no grenade setup.
            if (enemyDif.Contains("Bazooka")) 
                return;

			// The grenade level comes from the text after "Cover", rounded up: "Cover2.5" gives 3
			// and "Grenade3". Text that does not parse, as with "CoverE", keeps level 1.
			string level = enemyDif.Replace("Cover", string.Empty);

			float parsedLevel = 1.0f;
			int grenadeLevel = 1;

			if (float.TryParse(level, out parsedLevel))
			{
				grenadeLevel = Mathf.CeilToInt(parsedLevel);
			}

			Hashtable preset = terroristsPresets["Grenade" + grenadeLevel] as Hashtable;
			float throwTimer = float.Parse((string)preset["ThrowTime"]);	
			float activationRange = float.Parse((string)preset["ThrowDistanceActivate"]);
			float deactivationRange = float.Parse((string)preset["ThrowDistanceDeActivate"]);
			float damageRad = float.Parse((string)preset["DamageRadius"]);
			float dmg = float.Parse((string)preset["DMG"]);
			newEnemy.grenadeConfig.SetGrenadeConfig(true, throwTimer, activationRange, deactivationRange, damageRad, dmg);
			return;
        }
		else if (enemyDif == "Normal2" || enemyDif == "Normal3" || enemyDif == "Normal4")
		{
			string level = enemyDif.Replace("Normal", string.Empty);
			// "Normal2" to "Normal4" map to grenade presets 1 to 3.
			int grenadeLevel = int.Parse(level) - 1;

			Hashtable preset = terroristsPresets["Grenade" + grenadeLevel] as Hashtable;
			float throwTimer = float.Parse((string)preset["ThrowTime"]);	
			float activationRange = float.Parse((string)preset["ThrowDistanceActivate"]);
			float deactivationRange = float.Parse((string)preset["ThrowDistanceDeActivate"]);
			float damageRad = float.Parse((string)preset["DamageRadius"]);
			float dmg = float.Parse((string)preset["DMG"]);
			enemyAI.grenadeConfig.SetGrenadeConfig(true, throwTimer, activationRange, deactivationRange, damageRad, dmg);
		}
		else if (enemyDif == "Static1" || enemyDif == "Static2" || enemyDif == "Static3" || enemyDif == "Static4")
		{
			// Static levels use the grenade preset of the same number, but grenades are enabled
			// only when the entry has a "canThrowGrenade" key.
			string level = enemyDif.Replace("Static", string.Empty);
			Hashtable preset = terroristsPresets["Grenade" + level] as Hashtable;
			float throwTimer = float.Parse((string)preset["ThrowTime"]);	
			float activationRange = float.Parse((string)preset["ThrowDistanceActivate"]);
			float deactivationRange = float.Parse((string)preset["ThrowDistanceDeActivate"]);
			float damageRad = float.Parse((string)preset["DamageRadius"]);
			float dmg = float.Parse((string)preset["DMG"]);

			if (enemyData.ContainsKey("canThrowGrenade"))
			{
				enemyAI.grenadeConfig.SetGrenadeConfig(true, throwTimer, activationRange, deactivationRange, damageRad, dmg);
			}
			else
			{
				enemyAI.grenadeConfig.SetGrenadeConfig(false, -1, -1, -1, -1, -1);

			}
		}
		else if (!enemyDif.Contains("Cover"))
        {
			// All other EnemyAI types have grenades turned off, with -1 for every value.
			enemyAI.grenadeConfig.SetGrenadeConfig(false, -1, -1, -1, -1, -1);
        }

        enemyAI.attackRange = activateRange;
        // For suicide bombers the two preset ranges are swapped: shootRange gets StopDistance and
        // dontComeCloserRange gets ShootRange.
        if (enemyAI.isSuicideBomber)
        {
            enemyAI.shootRange = dcRange;
            enemyAI.dontComeCloserRange = shootRange;

			if (isEndless)
			{
				string targetTag = "Player";
				if ((enemyData.ContainsKey("targetTag")))
				{
					targetTag = (string)enemyData["targetTag"];
				}

				// Endless suicide bombers chase their target from any distance.
				enemyAI.attackRange = 999;
				enemyAI.SetTarget(targetTag, true);
			}
        }
        else
        {
            enemyAI.shootRange = shootRange;
            enemyAI.dontComeCloserRange = dcRange;
        }
        
        enemyAI.listenRange = listenRange;
        enemyAI.deathRange = deathRange;
        enemyAI.runSpeed = spd;
        enemyAI.shootDurationMin = shootMin;
        enemyAI.shootDurationMax = shootMax;

        // Holds the name after any endless override, so it may differ from the entry's own
        // "difficulty".
        enemyAI.enemyDifficulty = enemyDif;


        if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDaySniper_Legendary )
        {
            enemyAI.enemyMarker.SetActive(true);
        }
        

        string targetT = string.Empty;
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage && this.currentWaveIndex > 0)
		{
			// After the first wave of the rescue mission, a roll of 0 to 32 (33 of 100 values) or
			// being static sends the enemy after the player; otherwise it goes after the hostages.
			int rand = UnityEngine.Random.Range(0, 100);
			if (rand < 33 || enemyAI.isStaticEnemy)
			{
				targetT = "Player";
			}
			else
			{
				targetT = "Hostage";
			}

			enemyAI.SetTarget(targetT, false);
		}
		else if ((!isEndless && enemyData.ContainsKey("targetTag"))  || alarmRaised)
		{
			if (alarmRaised)
			{
				targetT = "Player";
			}
			else
			{
				targetT = (string)enemyData["targetTag"];
			}
			enemyAI.SetTarget(targetT, true);
		}


		if (targetT == "Target1" && GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper)
		{
			// Integer range 10 to 21, used for both the shoot and stop distances.
			int randPlayerRange = UnityEngine.Random.Range(10, 22);
			enemyAI.shootRange = randPlayerRange;
			enemyAI.dontComeCloserRange = randPlayerRange;
		}
		else if (targetT == "Player" && !isEndless && GameState.GetInstance.currentMission != GameState.AllMissions.k_PathwayRescue_Hostage)
		{
			// Enemies aimed at the player get 15 extra on each range by default. In the first
			// jungle night mission attack range grows by 1014 and the others by nothing; the
			// getaway mission adds 1014, 7 and 7.
			float moreRange = 15;
			float shootMoreRange = 15;
			float dcRangeMore = 15;
			//if is jungle night 3
			if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First)
			{
				moreRange += 999;
				shootMoreRange = 0;
				dcRangeMore = 0;
			}
			//if is jungle night 4
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway)
			{
				moreRange += 999;
				shootMoreRange = 7;
				dcRangeMore = 7;
			}
			//if is compound day 5
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Bombers)
			{
				moreRange = 15;
				shootMoreRange = 0;
				dcRangeMore = 0;
			}
			//if is legendary jungle night 4
			else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDaySniper_Legendary)
			{
				moreRange += 999;
				shootMoreRange = 15;
				dcRangeMore = 15;
			}
			
			enemyAI.attackRange += moreRange;
			enemyAI.shootRange += shootMoreRange;
			enemyAI.dontComeCloserRange +=  dcRangeMore;
		}
        
        


        // Applied after the stealth "ViewAngle" setting, so the lowercase key wins when both
        // exist.
        if (AIPreset.ContainsKey("viewAngle"))
        {
            enemyAI.viewAngle = float.Parse((string)AIPreset["viewAngle"]);
        }

        // Patrol settings are applied last, after targeting.
        AssignPatrolling(enemy, enemyData);
    }

	string GetEndlessDifficulty()
	{
		// Default type for endless enemies. With wave sizes of step + 3, step 1 adds a suicide
		// bomber in slot 4, step 2 adds one in slot 4 and a bazooka in slot 5, and step 3 adds
		// bazookas in slots 5 and 6.
		string difficulty = "CoverE";
		int step = GetEndlessWaveStep();

		if (step == 1 && enemiesSpawnCount == 4)
		{
			
			difficulty = "Suicide1";
		}

		if (step == 2 && enemiesSpawnCount == 4)
		{
			
			difficulty = "Suicide1";
		}
		
		if (step == 2 && enemiesSpawnCount == 5)
		{
			
			difficulty = "Bazooka1";
		}

		if (step == 3 && enemiesSpawnCount == 4)
		{
			
			difficulty = "Suicide1";
		}

		if (step == 3 && enemiesSpawnCount == 5)
		{
			
			difficulty = "Bazooka1";
		}

		if (step == 3 && enemiesSpawnCount == 6)
		{
			
			difficulty = "Bazooka1";
		}


		return difficulty;
	}

	int GetEndlessWaveStep()
	{
		// Waves 0 to 2 give step 0, 3 and 4 step 1, 5 and 6 step 2, and 7 onward step 3.
		if (currentWaveIndex > 2 && currentWaveIndex < 5)
		{
			return 1;
		}
		else if (currentWaveIndex > 4 && currentWaveIndex < 7)
		{
			return 2;
		}
		else if (currentWaveIndex > 6)
		{
			return 3;
		}

		return 0;
	}


	void AssignPatrolling(GameObject enemy, Hashtable enemyData)
	{
		EnemyAI enemyAI = enemy.GetComponent<EnemyAI>();
		
		// Only the presence of the key counts; its value is not read.
		if (enemyData.ContainsKey("doPatrol"))
		{
			enemyAI.doPatrol = true;
			enemyAI.walkOnPatrol = true;

			if (enemyData.ContainsKey("patrolOnce"))
			{
				enemyAI.patrolOnce = true;
			}
			else
			{
				enemyAI.patrolOnce = false;
			}
			
			if (enemyData.ContainsKey("wayPointIndex"))
			{
				// The index text is parsed and used directly on wayPoints, so it must be within
				// that array.
				int index = int.Parse((string)enemyData["wayPointIndex"]);
				enemyAI.firstWayPoint = wayPoints[index];
			}
			
		}
		else
		{
			// Entries without "doPatrol" have every patrol flag cleared.
			enemyAI.doPatrol = false;
			enemyAI.patrolOnce = false;
			enemyAI.walkOnPatrol = false;
		}

	}

	GameObject GetStartCamObject()
	{ 
		GameObject startCamObject = null;
		// Each mission with an intro view takes one StartCam object and switches the others off.
		// GameObject.Find only finds active objects, so cameras already switched off are skipped.
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper ||
		    GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners ||
		    GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs ||
		    GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages ||
		    GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss ||
		    GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst)
		{
			startCamObject = GameObject.Find("StartCam");

			if (GameObject.Find("StartCam2"))
			{
				GameObject.Find("StartCam2").SetActive(false);
			}

			if (GameObject.Find("StartCam3"))
			{
				GameObject.Find("StartCam3").SetActive(false);
			}


			if (GameObject.Find("StartCam4"))
			{
				GameObject.Find("StartCam4").SetActive(false);
			}
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First)
		{
			startCamObject = GameObject.Find("StartCam2");
			
			if (GameObject.Find("StartCam"))
			{
				GameObject.Find("StartCam").SetActive(false);
			}
			
			if (GameObject.Find("StartCam3"))
			{
				GameObject.Find("StartCam3").SetActive(false);
			}
			
			
			if (GameObject.Find("StartCam4"))
			{
				GameObject.Find("StartCam4").SetActive(false);
			}
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper)
		{
			// For the sea port sniper mission the Camera object inside StartCam2 is used, not
			// StartCam2 itself.
			startCamObject = GameObject.Find("StartCam2").GetComponentInChildren<Camera>().gameObject;
			
			if (GameObject.Find("StartCam"))
			{
				GameObject.Find("StartCam").SetActive(false);
			}
			
			if (GameObject.Find("StartCam3"))
			{
				GameObject.Find("StartCam3").SetActive(false);
			}
			
			
			if (GameObject.Find("StartCam4"))
			{
				GameObject.Find("StartCam4").SetActive(false);
			}
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers)
		{
			startCamObject = GameObject.Find("StartCam3");
			
			if (GameObject.Find("StartCam"))
			{
				GameObject.Find("StartCam").SetActive(false);
			}
			
			if (GameObject.Find("StartCam2"))
			{
				GameObject.Find("StartCam2").SetActive(false);
			}
			
			
			if (GameObject.Find("StartCam4"))
			{
				GameObject.Find("StartCam4").SetActive(false);
			}
		}
		else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas)
		{
			startCamObject = GameObject.Find("StartCam4");
			
			if (GameObject.Find("StartCam"))
			{
				GameObject.Find("StartCam").SetActive(false);
			}
			
			if (GameObject.Find("StartCam2"))
			{
				GameObject.Find("StartCam2").SetActive(false);
			}
			
			
			if (GameObject.Find("StartCam3"))
			{
				GameObject.Find("StartCam3").SetActive(false);
			}
		}
		else
		{
			// Missions without an intro view switch off all four and return null.
			if (GameObject.Find("StartCam"))
			{
				GameObject.Find("StartCam").SetActive(false);
			}
			
			if (GameObject.Find("StartCam2"))
			{
				GameObject.Find("StartCam2").SetActive(false);
			}
			
			if (GameObject.Find("StartCam3"))
			{
				GameObject.Find("StartCam3").SetActive(false);
			}
			
			
			if (GameObject.Find("StartCam4"))
			{
				GameObject.Find("StartCam4").SetActive(false);
			}
		}

		return startCamObject;
	}

	public void RaiseAlarm(int soundEffectIndex = -1)
	{
		// Set first so that enemies spawned later also target the player.
		alarmRaised = true;
		GameObject[] AllLevelTerrorists;
		AllLevelTerrorists = GameObject.FindGameObjectsWithTag("EnemySoldier");

		foreach (GameObject terror in AllLevelTerrorists)
		{
			// Enemies already moved under the object named DeadBodies are ignored.
			if (terror.transform.parent.name != "DeadBodies")
			{
				// EnemyAI is tried before EnemyAINew, so an enemy with both on its parents is
				// handled only through EnemyAI.
				if (terror.transform.GetComponentInParent<EnemyAI>())
				{
					terror.transform.GetComponentInParent<EnemyAI>().targetPlayer = true;
					terror.transform.GetComponentInParent<EnemyAI>().targetTag = "Player";
					// An attack range of 999 makes the enemy engage from nearly anywhere in the
					// map.
					terror.transform.GetComponentInParent<EnemyAI>().attackRange = 999;
					terror.transform.GetComponentInParent<EnemyAI>().GoToAttack();
				}
				else if (terror.transform.GetComponentInParent<EnemyAINew>())
				{
					terror.transform.GetComponentInParent<EnemyAINew>().targetPlayer = true;
					terror.transform.GetComponentInParent<EnemyAINew>().targetTag = "Player";
					terror.transform.GetComponentInParent<EnemyAINew>().attackRange = 999;
					terror.transform.GetComponentInParent<EnemyAINew>().GoToAttack();
				}
			}
		}

		// The default of -1 plays no sound.
		if (soundEffectIndex > -1)
		{
			LevelSoundManager.Instance.PlayLevelASoundEffect(soundEffectIndex, true, 1f);
		}
	}

	public void RaiseAlarmHostage(int soundEffectIndex = -1)
	{
		// Returns before alarmRaised is set when there is nothing left to protect.
		if (HostageManager.Instance.AllHostagesSaved() || HostageManager.Instance.AllHostagesSavedForWave(HostageManager.Instance.currentWave))
		{
			return;
		}

		alarmRaised = true;
		GameObject[] AllLevelTerrorists;
		AllLevelTerrorists = GameObject.FindGameObjectsWithTag("EnemySoldier");

		// With no current hostage the method stops here; alarmRaised stays set but no enemy is
		// retargeted and no sound plays.
		GameObject hostage = HostageManager.Instance.GetCurrentHostage();
		if (hostage == null)
		{
			return;
		}

		GameObject  closestTerror = null;
		// Only the single nearest living enemy within 9999 units of the hostage is sent.
		float closestDist = 9999.0f;
		foreach (GameObject terror in AllLevelTerrorists)
		{
			if (terror.transform.parent.name != "DeadBodies")
			{
				float dist = Vector3.Distance(terror.transform.position, hostage.transform.position);
				if ( dist < closestDist)
				{
					closestTerror = terror;
					closestDist = dist;
				}
			}
		}

		if (closestTerror != null)
		{
			EnemyAI enemyAI = closestTerror.transform.GetComponentInParent<EnemyAI>();

			// Static enemies and enemies without EnemyAI are not moved.
			if (enemyAI != null && !enemyAI.isStaticEnemy)
			{
				enemyAI.target = hostage.transform;
				enemyAI.targetTag = hostage.tag;
				enemyAI.targetPlayer = false;

				enemyAI.attackRange = 999;
				enemyAI.GoToAttack();
			}
		}

		
		if (soundEffectIndex > -1)
		{
			LevelSoundManager.Instance.PlayLevelASoundEffect(soundEffectIndex, true, 1f);
		}
	}

	public void RaiseAlarmAllHostages(int soundEffectIndex = -1)
	{
		// Unlike RaiseAlarmHostage, only the all-saved check stops the call.
		if (HostageManager.Instance.AllHostagesSaved())
		{
			return;
		}
		
		alarmRaised = true;
		GameObject[] AllLevelTerrorists;
		AllLevelTerrorists = GameObject.FindGameObjectsWithTag("EnemySoldier");


		foreach (HostageScript hostage in HostageManager.Instance.hostages[HostageManager.Instance.currentWave])
		{
			// Each activated hostage of the current wave is handled in turn, with its nearest
			// living enemy found separately.
			if (hostage.activated)
			{
				GameObject hostObj = hostage.gameObject;
				
				GameObject closestTerror = null;
				float closestDist = 9999.0f;
				foreach (GameObject terror in AllLevelTerrorists)
				{
					if (terror.transform.parent.name != "DeadBodies")
					{
						float dist = Vector3.Distance(terror.transform.position, hostObj.transform.position);
						if ( dist < closestDist)
						{
							closestTerror = terror;
							closestDist = dist;
						}
						
					}
				}

				if (closestTerror != null)
				{
					EnemyAI enemyAI = closestTerror.transform.GetComponentInParent<EnemyAI>();
					
					// An enemy already targeting this hostage's tag is left alone, so when
					// hostages share a tag, an enemy nearest to two of them keeps its first
					// assignment.
					if (enemyAI != null && !enemyAI.isStaticEnemy && enemyAI.targetTag != hostObj.tag)
					{
						enemyAI.target = hostObj.transform;
						enemyAI.targetTag = hostObj.tag;
						enemyAI.targetPlayer = false;
						
						enemyAI.attackRange = 999;
						enemyAI.GoToAttack();
					}
				}
			}

		}
		
		
		if (soundEffectIndex > -1)
		{
			LevelSoundManager.Instance.PlayLevelASoundEffect(soundEffectIndex, true, 1f);
		}
	}
}

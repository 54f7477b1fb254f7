/*
 * Turns a level's JSON text into Unity objects parented under this component: wall edges,
 * colliders, switches, enemies, traps, sound sources, markers and more. Each created object is
 * recorded in a per-type list, in a name-to-GameObject dictionary and, for area objects, in a grid
 * space partitioner. LoadLevel resets all of that state, imports the data and only then calls the
 * level controller's Init. Update advances the active sound waves, which come from a shared pool,
 * and returns dead ones afterwards. Imported coordinates are multiplied by worldImportScale and
 * have y negated. Rectangles are then lowered by their height, so a rect's y is its bottom edge.
 */
using UnityEngine;

using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Wage;

public class LevelBuilder : MonoBehaviour {
	public const string IMPORTER_VERSION = "1";
	/// <summary>
	/// Every imported coordinate, size and radius is multiplied by this value. At 0.2, a JSON x of
	/// 50 becomes 10 world units.
	/// </summary>
	public float worldImportScale = 0.2f;

	const int PREBUILT_SOUNDWAVES = 200;
	/// <summary>
	/// Passed to the shared pool's EnsureCapacity in Awake before any sound is made.
	/// </summary>
	public int soundWavePoolCapacity = PREBUILT_SOUNDWAVES;

	public GameController gameController;
	[HideInInspector]
	public BaseLevelController levelController;
	public SoundRenderOptions renderOptions;
	public MiscGameSettings options;
	public PhysicsMaterial2D wallPhysicMaterial;

	public GameObject enemyPrefab;
	public GameObject bigEnemyPrefab;
	public GameObject lightworldEnemyPrefab;
	public GameObject levelExitPrefab;
	public GameObject levelTrapPrefab;
	public GameObject switchPrefab;
	public GameObject treasurePrefab;
	public GameObject hiddenAreaPrefab;
	public GameObject footstepGeneratorPrefab;
	public PlayerController playerPrefab;

	private GameObject levelRoot;
	/// <summary>
	/// Used only to give each wall a distinct GameObject name. LoadLevel does not reset it, so
	/// numbering continues across levels.
	/// </summary>
	private int wallCount = 0;

	[HideInInspector]
	public ManagedObjectPool<SoundWave> soundWavePool;

	[HideInInspector]
	public List<SoundWave> activeSoundWaves = new List<SoundWave>();
	[HideInInspector]
	public List<SoundWave> deadWaves = new List<SoundWave>();

	[HideInInspector]
	public List<Enemy> enemies = new List<Enemy>();

	[HideInInspector]
	public List<Trap> traps = new List<Trap>();

	[HideInInspector]
	public List<ExitPoint> exitPoints = new List<ExitPoint>();

	[HideInInspector]
	public List<Switch> switches = new List<Switch>();

	[HideInInspector]
	public List<SoundSwitch> soundSwitches = new List<SoundSwitch>();

	[HideInInspector]
	public List<SoundWaveSwitch> soundWaveSwitches = new List<SoundWaveSwitch>();

	[HideInInspector]
	public List<RockPickup> rockPickups = new List<RockPickup>();  

	[HideInInspector]
	public List<DeepWater> deepWaters = new List<DeepWater>();

	[HideInInspector]
	public List<TreasurePickup> treasures = new List<TreasurePickup>();

	[HideInInspector]
	public List<SoundGenerator> soundGenerators = new List<SoundGenerator>();

	[HideInInspector]
	public List<FootstepGenerator> footstepGenerators = new List<FootstepGenerator>();
		
	public ObjectPool footprintPool;
	public SoundRenderManager soundRenderManager;

	public GridSpacePartitioner spacePartitioner;

	/// <summary>
	/// Rebuilt by every LoadLevel, and null until the first one. Keys come from each object's
	/// "name" and each mover's "moverName". Dictionary.Add throws on a duplicate key.
	/// </summary>
	private Dictionary<string, GameObject> namedObjectLookup;

	/// <summary>
	/// Both fields are set by LoadLevel. The importer reads them to skip world-specific or
	/// play-specific objects and to pick enemy prefabs and wave colours.
	/// </summary>
	private WorldType worldType;
	private bool isReplay;

	[SerializeField] private bool debugDrawPartitions = false;

	void Awake() {
		soundWavePool = GlobalPools.soundWavePool;
		soundWavePool.EnsureCapacity(soundWavePoolCapacity);
	}

	void Start() {

	}

	public bool HasNamedObject(string name) {
		return namedObjectLookup.ContainsKey(name);
	}

	/// <summary>
	/// Throws for an unknown name unless allowNulls is true, in which case it returns null. The
	/// three lookups below always throw on unknown names.
	/// </summary>
	public GameObject GetNamedObject(string name, bool allowNulls = false) {
		if (!namedObjectLookup.ContainsKey(name)) {
			if (allowNulls) {
				return null;
			}
			throw new Exception("object '" + name + "' not defined in level.");
		}

		return namedObjectLookup[name];
	}

	public Vector3 GetMarkerPos(string name) {
		return GetNamedObject(name).transform.position;
	}

	public ScriptTrigger GetTrigger(string name) {
		// GetComponent returns null when the named object has no ScriptTrigger, so a wrong name
		// type shows up later as a null.
		return GetNamedObject(name).GetComponent<ScriptTrigger>();
	}

	public Switch GetSwitch(string name) {
		return GetNamedObject(name).GetComponent<Switch>();
	}

	void Update() {
		float dt = Time.deltaTime;
		// Walks backwards, so if a wave removes itself from the list during its Update, the
		// remaining indices are still visited correctly.
		for (int i = activeSoundWaves.Count - 1; i >= 0; i--) {
			activeSoundWaves[i].Update(dt);
		}

		ClearDeadWaves();
	}

	/// <summary>
	/// Returns each collected wave to the pool, then empties the list so no wave is returned twice.
	/// </summary>
	void ClearDeadWaves() {
		for (int i = 0; i < deadWaves.Count; i++) {
			SoundWave wave = deadWaves[i];
			wave.Return();
		}
		deadWaves.Clear();
	}

	/// <summary>
	/// The order is needed here. The old controller goes first, then fresh partitioner, lists and
	/// name table, then the import. The new controller's Init runs last, when every imported object
	/// already exists and can be looked up by name.
	/// </summary>
	public void LoadLevel(BaseLevelController levelToLoad, WorldType worldType, bool isReplay) {
		this.worldType = worldType;
		this.isReplay = isReplay;

		if (levelController != null) {
			// DestroyImmediate removes the old controller's whole GameObject at once, rather than
			// at frame end, before the new controller is assigned.
			DestroyImmediate(levelController.gameObject);
		}
		levelController = levelToLoad;

		spacePartitioner = new GridSpacePartitioner();

		activeSoundWaves.Clear();
		soundRenderManager.Cleanup();
		enemies.Clear();
		traps.Clear();
		exitPoints.Clear();
		soundSwitches.Clear();
		soundWaveSwitches.Clear();
		switches.Clear();
		rockPickups.Clear();
		deepWaters.Clear();
		treasures.Clear();
		soundGenerators.Clear();
		footstepGenerators.Clear();

		namedObjectLookup = new Dictionary<string, GameObject>();

		// Only data whose first character is '{' is imported; any other string gives a level with
		// no imported objects. An empty dataStr throws IndexOutOfRangeException here.
		if (levelController.dataStr[0] == '{') {
			NewLevelImporter(levelController.dataStr);
		}

		if (gameController != null) {
			gameController.tutorialTextMesh.SetTutorialText(string.Empty, true);
		}

		levelController.gameController = gameController;
		levelController.Init();
	}


	/// <summary>
	/// Scales all four fields and negates y. For example, x 100, y 50, width 20, height 10 gives
	/// Rect(20, -10, 4, 2). That y is still the top edge; callers lower it by the height.
	/// </summary>
	private Rect GetBounds(MiniJSON.JsonObject boundsObj) {
		return new Rect() {
			x = scale(boundsObj.GetFloat("x")),
			y = -scale(boundsObj.GetFloat("y")),
			width = scale(boundsObj.GetFloat("width")),
			height = scale(boundsObj.GetFloat("height"))
		};
	}

	private void NewLevelImporter(string levelData) {
		// Parses levelController.dataStr, the same string LoadLevel passes in.
		MiniJSON.JsonObject root = new MiniJSON.JsonObject(MiniJSON.Json.Deserialize(levelController.dataStr) as Dictionary<string, object>);

		// Each wall is a four-number list x0, y0, x1, y1, read with the invariant culture. For
		// example, [0, 0, 50, 100] becomes an edge from (0, 0) to (10, -20).
		foreach (IList element in root.GetList("walls")) {
			
			CreateWall(
				Convert.ToSingle(element[0], CultureInfo.InvariantCulture) * worldImportScale,
				-Convert.ToSingle(element[1], CultureInfo.InvariantCulture) * worldImportScale, 
				Convert.ToSingle(element[2], CultureInfo.InvariantCulture) * worldImportScale,
				-Convert.ToSingle(element[3], CultureInfo.InvariantCulture) * worldImportScale);
		}

		// Each entry creates at most one object and optionally a mover. Bounds and position stay
		// zero when the entry lacks them.
		foreach (object element in root.GetList("objects")) {
			MiniJSON.JsonObject item = new MiniJSON.JsonObject(element);
			MiniJSON.JsonObject obj = new MiniJSON.JsonObject();
			Rect bounds = new Rect();
			Vector2 pos = new Vector2();
			
			string objName = item.GetString("name");
			bool isActive = item.GetBool("enabled", true);

			object instance = null;

			bool darkOnly = item.GetBool("darkonly", false);
			bool lightOnly = item.GetBool("lightonly", false);
			bool replayOnly = item.GetBool("replayonly", false);
			bool firstPlayOnly = item.GetBool("firstplayonly", false);

			// These four filters skip objects meant for another world or another play mode. An
			// entry flagged both lightonly and darkonly is always skipped, since one of the two
			// checks fails whatever the world is.
			if (lightOnly && worldType != WorldType.Lightworld) {
				continue;
			}

			if (darkOnly && worldType != WorldType.Darkworld) {
				continue;
			}

			if (replayOnly && !isReplay) {
				continue;
			}

			if (firstPlayOnly && isReplay) {
				continue;
			}

			if (item.Contains("bounds")) {
				obj = item.GetObject("bounds");
				bounds = GetBounds(obj);
			}

			if (item.Contains("position")) { 
				obj = item.GetObject("position");
				pos.x = scale(obj.GetFloat("x"));
				pos.y = -scale(obj.GetFloat("y"));
			}				

			// An unknown type, or "camera", leaves instance null, so nothing is registered by name
			// or switched. Waypoints on such an entry are still processed below.
			switch(item.GetString("type")) {
			case "box":
				instance = CreateBoxCollider(bounds.x,
				                             bounds.y,
				                             bounds.width,
				                             bounds.height,
				                             item.GetFloat("rotation"),
				                             objName);
				break;
				
			case "circle":
				instance = CreateCircleCollider(bounds.x,
				                                bounds.y, 
				                                scale(item.GetFloat("radius")),
				                                objName);
				break;

			case "switch":
				
				// The targets list must hold only strings; Cast throws InvalidCastException
				// otherwise.
				List<string> targets = item.GetList("targets").Cast<string>().ToList(); 
				string soundName = item.GetString("soundName");
				bool invisible = item.GetBool("invisible");

				Switch sw = CreateSwitch(bounds.x,
				                         bounds.y,
				                         bounds.width,
				                         bounds.height,
				                         targets,
				                         soundName,
				                         invisible,
				                         objName);

				// For a multiswitch, the trigger name list and the "targetValue" flag are passed
				// to InitMultiSwitch after the basic switch is built.
				if (item.GetBool("multiswitch")) {
					string[] triggerNames = item.GetList("triggers").Cast<string>().ToArray();

					sw.InitMultiSwitch(triggerNames, item.GetBool("targetValue"));
				}

				instance = sw;
				break;

			case "rock":
				// Rock count defaults to 1 when "count" is absent.
				instance = CreateRockPickup(bounds.x, bounds.y, bounds.width, bounds.height, item.GetInt("count", 1));
				break;

			case "enemy":
				instance = CreateEnemy(pos.x,
				                       pos.y,
				                       objName,
				                       item.GetBool("accelerated"),
				                       item.GetBool("alwaysOn"),
				                       item.GetBool("isBig"), 
				                       item.GetBool("ignoreSound"));
				break;

			case "trap":
				instance = CreateTrap(bounds.x,
				                      bounds.y, 
				                      bounds.width,
				                      bounds.height,
				                      objName);
				break;

			case "exit":
				instance = CreateExit(bounds.x, bounds.y, bounds.width, bounds.height);
				break;

			case "player":
				// Rotation in the data is in degrees; the player receives radians.
				float rot = item.GetFloat("rotation") * Mathf.Deg2Rad;
				instance = CreatePlayer(pos, rot);
				break;

			case "trigger":
				instance = CreateScriptTrigger(bounds.x, bounds.y, bounds.width, bounds.height, objName);
				break;

			case "ground":
				// innerBounds gets the same scaling and y negation as the outer bounds before
				// CreateGround lowers both rects.
				instance = CreateGround(bounds, GetBounds(item.GetObject("innerBounds")), item);
				break;

			case "sound":
				instance = CreateSoundGenerator(objName, pos, item);
				break;

			case "camera":
				// Sets the game camera's roll directly in degrees. With randomAngle the stored
				// angle is ignored and a value in [0, 360) is used.
				float angle = item.GetFloat("angle");
				if (item.GetBool("randomAngle")) {
					angle = UnityEngine.Random.Range(0.0f, 360.0f);
				}
				gameController.gameCamera.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
				break;

			case "water":
				instance = CreateDeepWater(bounds, objName);
				break;

			case "treasure":
				// A treasure entry is built only when the controller reports HasTreasure;
				// otherwise it is dropped and an error is logged.
				if (levelController.HasTreasure) {
					instance = CreateTreasure(bounds);
				} else {
					Debug.LogError("Something bad happened with guessing if the level had a treasure.");
				}
				break;

			case "hidden":
				instance = CreateHiddenArea(bounds, item.GetFloat("rotation"), objName);
				break;

			case "marker":
				instance = CreateMarker(objName, pos, item.GetFloat("rotation", 0f) * Mathf.Deg2Rad);
				break;

			case "footstep_generator":
				instance = CreateFootstepGenerator(objName, pos, item);
				break;

			case "sound_switch":
				instance = CreateSoundSwitch(objName, pos, scale(item.GetFloat("radius")), item);
				break;

			case "sound_wave_switch":
				instance = CreateSoundWaveSwitch(objName, bounds, item);
				break;

			case "screen_shaker":
				instance = CreateScreenShaker(objName, pos, item);
				break;
			}

			// Components are registered by their GameObject; hidden areas and markers are already
			// GameObjects. An entry must have a non-empty name and a created object to be looked
			// up later.
			if (!string.IsNullOrEmpty(objName) && instance != null) {
				if (instance is Component) {
					namedObjectLookup.Add(objName, ((Component)instance).gameObject);
				} else if (instance is GameObject) {
					namedObjectLookup.Add(objName, instance as GameObject);
				}
			}

			// The "enabled" flag (default true) reaches only objects implementing ISwitchable.
			if (instance != null && instance is ISwitchable) {
				(instance as ISwitchable).IsActive = isActive;
			}

			bool hasWaypoints = false;
			// This must run after the name registration above, because CreateMover looks up
			// objName and throws if it is missing. Waypoint positions get the same scaling and y
			// negation as other positions.
			if (item.Contains("waypoints")) {

				int numWaypoints = item.GetList("waypoints").Count;
				ObjectMoverWaypoint[] waypoints = new ObjectMoverWaypoint[numWaypoints];
				int i = 0;

				foreach (MiniJSON.JsonObject wp in item.GetObjectListAlloc("waypoints")) {
					waypoints[i] = new ObjectMoverWaypoint();
					waypoints[i].position.x = scale(wp.GetFloat("x"));
					waypoints[i].position.y = -scale(wp.GetFloat("y"));
					waypoints[i].speed = wp.GetFloat("speed");
					waypoints[i].triggerName = wp.GetString("trigger");
					i++;
				}

				bool isDeadly = item.GetBool("deadly");
				string name = item.GetString("moverName");
						
				ObjectMover mover = CreateMover(name, 
				                                objName,
				                                waypoints,
				                                isDeadly);
				// A mover is registered under its own name only when moverName is given. Without
				// one, CreateMover puts the mover on the target's GameObject.
				if (name != null) {
					namedObjectLookup.Add(name, mover.gameObject);
				}

				mover.IsActive = isActive;

				hasWaypoints = true;
			}

			// A disabled plain collider is turned off. One with waypoints stays enabled, and its
			// mover gets the inactive state instead.
			if (!isActive && instance is Collider2D) {
				if (!hasWaypoints) {
					(instance as Collider2D).enabled = false;
				}
			}
		}

		// Footstep generators and sound switches are initialised only after every object in the
		// level has been created and named.
		foreach(FootstepGenerator generator in footstepGenerators) {
			generator.Init();
		}

		foreach(SoundSwitch soundSwitch in soundSwitches) {
			soundSwitch.Init();
		}
	}

	private float scale(float val) {
		return val * worldImportScale;
	}

	/// <summary>
	/// Reuses gameController.player rather than playerPrefab. It reactivates the player, which
	/// CleanupLevel deactivates, and centres the camera on the spawn point, keeping the camera's z.
	/// </summary>
	private PlayerController CreatePlayer(Vector2 position, float angle) {
		gameController.player.gameObject.SetActive(true);
		gameController.player.Init(position, angle);

		gameController.gameCamera.transform.position = new Vector3(position.x, position.y, gameController.gameCamera.transform.position.z);

		return gameController.player;
	}
		
	/// <summary>
	/// With no moverName, the ObjectMover is added to the target's own GameObject. Otherwise a new
	/// GameObject under the builder carries it and moves the target's transform.
	/// </summary>
	private ObjectMover CreateMover(string moverName, string targetName, ObjectMoverWaypoint[] waypoints, bool isDeadly) {
		if (!namedObjectLookup.ContainsKey(targetName)) {
			throw new Exception("Could not find an object named " + targetName + " to move.");
		}

		GameObject target = namedObjectLookup[targetName];

		GameObject parent;
		if (moverName == null) {
			parent = namedObjectLookup[targetName];
		} else {
			parent = new GameObject("ObjectMover " + moverName);
			parent.transform.parent = transform;
		}

		ObjectMover mover = parent.AddComponent<ObjectMover>();
		mover.Init(waypoints, this, target.transform);
		mover.isDeadly = isDeadly;

		return mover;
	}

	/// <summary>
	/// The clone sits at the top-left point while rect uses the bottom-left corner. The rect is
	/// also inserted into the partitioner. A null soundName keeps whatever value the prefab already
	/// had.
	/// </summary>
	private Switch CreateSwitch(float x, float y, float width, float height, List<string> targetNames, string soundName, bool invisible, string name) {

		GameObject clone = (Instantiate(switchPrefab, new Vector3(x, y), Quaternion.identity) as GameObject);
		clone.transform.parent = transform;
		clone.name = "Switch " + name;
		
		Switch sw = clone.GetComponent<Switch>();
		sw.level = this;
		sw.targetNames = targetNames;
		sw.rect = new Rect(x, y - height, width, height);
		sw.invisible = invisible;

		if (soundName != null) {
			sw.soundName = soundName;
		}

		switches.Add(sw);
		spacePartitioner.InsertItem(new SoundAreaBucketItem(sw.rect, sw));

		return sw;
	}

	/// <summary>
	/// Positioned by a centre point and a radius rather than a rect, and not put into the
	/// partitioner. Its Init runs after the import loop.
	/// </summary>
	private SoundSwitch CreateSoundSwitch(string name, Vector2 pos, float radius, MiniJSON.JsonObject properties) {
		List<string> targetNames = properties.GetList("targets").Cast<string>().ToList();

		GameObject clone = new GameObject("SoundSwitch " + name);
		clone.transform.parent = transform;
		clone.transform.localPosition = new Vector3(pos.x, pos.y, 0f);

		SoundSwitch sw = clone.AddComponent<SoundSwitch>();
		sw.level = this;
		sw.radius = radius;
		sw.targetNames = targetNames;

		soundSwitches.Add(sw);

		return sw;
	}

	/// <summary>
	/// "threshold" is optional; without it lifetimeThreshold keeps its component default.
	/// </summary>
	private SoundWaveSwitch CreateSoundWaveSwitch(string name, Rect bounds, MiniJSON.JsonObject properties) {
		List<string> targetNames = properties.GetList("targets").Cast<string>().ToList();
		List<string> hintTargetNames = properties.GetList("hintTargets").Cast<string>().ToList();

		GameObject clone = new GameObject("SoundWaveSwitch " + name);
		clone.transform.parent = transform;
		clone.transform.localPosition = new Vector3(bounds.x, bounds.y, 0f);

		SoundWaveSwitch sw = clone.AddComponent<SoundWaveSwitch>();
		sw.level = this;

		sw.targetNames = targetNames;
		sw.hintTargetNames = hintTargetNames;

		if (properties.Contains("threshold")) {
			sw.lifetimeThreshold = properties.GetFloat("threshold");
		}

		// The transform stays at the top-left point, while the rect's y moves down to the bottom
		// edge before partitioning.
		bounds.y -= bounds.height;
		sw.rect = bounds;

		soundWaveSwitches.Add(sw);
		spacePartitioner.InsertItem(new SoundAreaBucketItem(sw.rect, sw));

		return sw;
	}

	/// <summary>
	/// Not added to any list or the partitioner; other code reaches it through the name table, for
	/// example GetTrigger.
	/// </summary>
	private ScriptTrigger CreateScriptTrigger(float x, float y, float width, float height, string name) {
		GameObject clone = new GameObject("ScriptTrigger " + name);
		clone.transform.parent = transform;
		clone.transform.localPosition = new Vector3(x, y, 0.0f);

		ScriptTrigger trigger = clone.AddComponent<ScriptTrigger>();
		trigger.level = this;
		trigger.triggerName = name;
		trigger.rect = new Rect(x, y-height, width, height);

		return trigger;
    }

	/// <summary>
	/// Lowers a rect by its height. For example, (2, -1, 4, 3) becomes (2, -4, 4, 3), whose y is
	/// the bottom edge.
	/// </summary>
	private Rect TransformRect(Rect r) {
		r.y = r.y-r.height;
		return r;
	}

    private Ground CreateGround(Rect outerBounds, Rect innerBounds, MiniJSON.JsonObject properties) {
		// name here is this builder's own GameObject name, because the method has no name
		// parameter.
		GameObject clone = new GameObject("Ground " + name);
		clone.transform.parent = transform;
		clone.transform.localPosition = new Vector3(outerBounds.x, outerBounds.y, 0.0f);
        
		Ground ground = clone.AddComponent<Ground>();
		ground.level = this;
		ground.outerRect = TransformRect(outerBounds);
        ground.innerRect = TransformRect(innerBounds);
		ground.blendScaler = properties.GetFloat("blendScaler", 1f);

		// Each listed sound name is resolved through SoundDatabase into a clip, in list order, for
		// the left and right lists.
		foreach (string soundName in properties.GetList("leftSounds")) {
			ground.leftSounds.Add(SoundDatabase.instance.GetClipByName(soundName));
		}

		foreach (string soundName in properties.GetList("rightSounds")) {
			ground.rightSounds.Add(SoundDatabase.instance.GetClipByName(soundName));
		}

		return ground;
    }

	/// <summary>
	/// Reads magnitude and falloff, which default through GetFloat when absent. The shaker is not
	/// kept in any list.
	/// </summary>
	private ScreenShaker CreateScreenShaker(string name, Vector2 pos, MiniJSON.JsonObject properties) {
		GameObject clone = new GameObject("ScreenShaker " + name);
		clone.transform.parent = transform;
		clone.transform.localPosition = new Vector3(pos.x, pos.y, 0.0f);

		ScreenShaker shaker = clone.AddComponent<ScreenShaker>();
		shaker.level = this;
		shaker.magnitude = properties.GetFloat("magnitude");
		shaker.falloff = properties.GetFloat("falloff");

		return shaker;
	}

	/// <summary>
	/// Same top-left position and bottom-left rect convention as the switches; the rect is
	/// partitioned.
	/// </summary>
	private DeepWater CreateDeepWater(Rect bounds, string name) {
		GameObject clone = new GameObject("DeepWater " + name);
		clone.transform.parent = transform;
		clone.transform.localPosition = new Vector3(bounds.x, bounds.y, 0.0f);

		DeepWater deepWater = clone.AddComponent<DeepWater>();
		bounds.y -= bounds.height;
		deepWater.rect = bounds;
		
		deepWaters.Add(deepWater);
		spacePartitioner.InsertItem(new SoundAreaBucketItem(deepWater.rect, deepWater));

		return deepWater;
	}

	/// <summary>
	/// Builds a generator whose sound list is "soundName" first, then each entry of "soundNames".
	/// The colour defaults to opaque white and is inverted in the light world unless it is
	/// greyscale.
	/// </summary>
	private SoundGenerator CreateSoundGenerator(string name, Vector2 position, MiniJSON.JsonObject properties) {
		GameObject clone = new GameObject("SoundGenerator " + name);
		clone.transform.parent = transform;
		clone.transform.localPosition = new Vector3(position.x, position.y, 0.0f);

		SoundGenerator soundGenerator = clone.AddComponent<SoundGenerator>();
		soundGenerator.level = this;
		soundGenerator.isLooping = properties.GetBool("loop");

		List<string> soundNames = new List<string>();
		string soundName = properties.GetString("soundName");
		if (soundName != null) {
			soundNames.Add(soundName);
		}

		if (properties.Contains("soundNames") && properties.GetList("soundNames") != null) {
			foreach (object soundNameObj in properties.GetList("soundNames")) {
				soundNames.Add(soundNameObj as string);
			}
		}

		soundGenerator.soundNames = soundNames.ToArray();

		soundGenerator.color = Extensions.HexRGBAToColor(properties.GetString("waveColor", "FFFFFFFF"));
		soundGenerator.numWaves = properties.GetInt("numWaves", 10);
		soundGenerator.lifetime = properties.GetFloat("waveLifetime", 2.0f);
		// timeUntilBurst and initialDelay both read the same "initialDelay" key.
		soundGenerator.timeUntilBurst = properties.GetFloat("initialDelay", 0f);
		soundGenerator.burstsPerActivation = properties.GetInt("numBursts", 1);
		soundGenerator.frequency = properties.GetFloat("frequency", 1f);
		soundGenerator.frequencyRandomness = properties.GetFloat("frequencyRandom", 0f);
		soundGenerator.initialDelay = properties.GetFloat("initialDelay", 0f);
		soundGenerator.audioLoop = properties.GetBool("audioLoop", false);
		soundGenerator.positionRandomness = properties.GetFloat("positionRandomness", 0f);
		soundGenerator.scaleNumWaves = properties.GetBool("scaleNumWaves", false);
		soundGenerator.scaleWaveLifetime = properties.GetBool("scaleWaveLifetime", false);
		soundGenerator.allowOverlap = properties.GetBool("allowOverlap", false);

		if (properties.Contains("innerRadius")) {
			soundGenerator.innerRadius = properties.GetFloat("innerRadius");
		}

		if (properties.Contains("outerRadius")) {
			soundGenerator.outerRadius = properties.GetFloat("outerRadius");
		}

		if (properties.Contains("panWidth")) {
			soundGenerator.panWidth = properties.GetFloat("panWidth");
		}

		// Only looping generators get a random initial delay, taken from "frequencyRandom";
		// one-shot generators get zero.
		if (soundGenerator.isLooping) {
			soundGenerator.initialRandomDelay = properties.GetFloat("frequencyRandom", 0f);
		} else {
			soundGenerator.initialRandomDelay = 0f;
		}

		if (worldType == WorldType.Lightworld) {
			soundGenerator.color = soundGenerator.color.InvertIfNotGreyscale();
		}

		soundGenerators.Add(soundGenerator);

		return soundGenerator;
	}

	/// <summary>
	/// Built from the prefab at the given point. Its Init is deferred until the import loop has
	/// finished.
	/// </summary>
	private FootstepGenerator CreateFootstepGenerator(string name, Vector2 position, MiniJSON.JsonObject properties) {
		GameObject clone = (Instantiate(footstepGeneratorPrefab, new Vector3(position.x, position.y), Quaternion.identity) as GameObject);
		clone.transform.parent = transform;
		clone.name = "FootstepGenerator " + name;

		FootstepGenerator generator = clone.GetComponent<FootstepGenerator>();
		generator.level = this;
		generator.gameController = gameController;
		generator.distPerFootstep = properties.GetFloat("distPerFootstep");

		footstepGenerators.Add(generator);

		return generator;
	}

	/// <summary>
	/// Object initializer members are assigned in order: parent first, then a world-space position
	/// and a local roll about z. A GameObject is returned, so the name table stores it directly.
	/// </summary>
	private GameObject CreateMarker(string name, Vector2 position, float rotation) {
		return new GameObject("Marker " + name) {
			transform = {
				parent = transform,
				position = position, 
				localRotation = Quaternion.AngleAxis(rotation, Vector3.forward)
			}
		};
	}

	/// <summary>
	/// The rotation is negated about z before use. All colliders share wallPhysicMaterial.
	/// </summary>
	private BoxCollider2D CreateBoxCollider(float x, float y, float width, float height, float rotation, string name) {
		GameObject clone = new GameObject("BoxCollider " + name);
		clone.transform.parent = transform;
		clone.transform.localPosition = new Vector3(x, y, 0.0f);
		clone.transform.localRotation = Quaternion.AngleAxis(-rotation, Vector3.forward);
	
		BoxCollider2D collider = clone.AddComponent<BoxCollider2D>();
		collider.sharedMaterial = wallPhysicMaterial;
		collider.size = new Vector3(width, height);

		return collider;
	}

	private CircleCollider2D CreateCircleCollider(float x, float y, float radius, string name) {
		GameObject clone = new GameObject("CircleCollider " + name);
		clone.transform.parent = transform;
		clone.transform.localPosition = new Vector3(x, y, 0.0f);
		
		CircleCollider2D collider = clone.AddComponent<CircleCollider2D>();
		collider.sharedMaterial = wallPhysicMaterial;
		collider.radius = radius;
		
		return collider;
	}

	/// <summary>
	/// Public and usable outside the import. The dark world uses enemyPrefab and any other world
	/// lightworldEnemyPrefab; isBigEnemy overrides both. alwaysOn also marks the enemy engaged from
	/// the start.
	/// </summary>
	public Enemy CreateEnemy(float x, float y, string name, bool isAccelerated = false, bool alwaysOn = false, bool isBigEnemy=false, bool ignoreSound=false) {
		GameObject prefabToUse = (worldType == WorldType.Darkworld) ? enemyPrefab : lightworldEnemyPrefab;
        if (isBigEnemy) {
            prefabToUse = bigEnemyPrefab;
        }


		GameObject clone = (Instantiate(prefabToUse, new Vector3(x, y), Quaternion.identity) as GameObject);
		clone.transform.parent = transform;
		clone.name = "Enemy " + name;
		
		Enemy enemy = clone.GetComponent<Enemy>();
		enemy.level = this;

		if (isAccelerated) {
			// Accelerated enemies get a fixed acceleration of 100; others keep their prefab value.
			enemy.acceleration = 100;
		}

		enemy.ignoreSounds = ignoreSound;

        if (alwaysOn)
        {
			enemy.alwaysOn = true;
            enemy.isEngaged = true;
		}

		enemies.Add(enemy);

		return enemy;
	}

	private Trap CreateTrap(float x, float y, float width, float height, string name) {
		GameObject clone = (Instantiate(levelTrapPrefab, new Vector3(x,y), Quaternion.identity) as GameObject);
		clone.transform.parent = transform;
		clone.name = "Trap " + name;
		
		Trap trap = clone.GetComponent<Trap>();
		trap.rect = new Rect(x, y - height, width, height);
		
		traps.Add(trap);
		spacePartitioner.InsertItem(new SoundAreaBucketItem(trap.rect, trap));
		return trap;
	}

	/// <summary>
	/// The object stays at the builder's origin; only rect says where the pickup is. It is not
	/// partitioned.
	/// </summary>
	public RockPickup CreateRockPickup(float x, float y, float width, float height, int count) {
		GameObject clone = new GameObject("RockPickup");
		clone.transform.parent = transform;
		clone.transform.localPosition = Vector3.zero;

		RockPickup pickup = clone.AddComponent<RockPickup>();

		pickup.gameController = gameController;
		pickup.rect = new Rect(x, y - height, width, height);
		pickup.rockCount = count;

		rockPickups.Add(pickup);

		return pickup;
	}
		
	/// <summary>
	/// The GameObject keeps its prefab clone name, but the importer still registers it when the
	/// entry has a name.
	/// </summary>
	private ExitPoint CreateExit(float x, float y, float width, float height) {
		GameObject clone = (Instantiate(levelExitPrefab, new Vector3(x, y), Quaternion.identity) as GameObject);
		clone.transform.parent = transform;
		
		ExitPoint exit = clone.GetComponent<ExitPoint>();
		exit.rect = new Rect(x, y- height, width, height);
		
		exitPoints.Add(exit);
		spacePartitioner.InsertItem(new SoundAreaBucketItem(exit.rect, exit));

		return exit;
	}

	private TreasurePickup CreateTreasure(Rect bounds) {
		// Placed at the top-left point; rect is lowered to the bottom edge below. Not partitioned.
		var clone = (Instantiate(treasurePrefab, new Vector3(bounds.x, bounds.y), Quaternion.identity) as GameObject);
		clone.transform.parent = transform;

		var pickup = clone.GetComponent<TreasurePickup>();
		bounds.y -= bounds.height;
		pickup.rect = bounds;

		treasures.Add(pickup);
		return pickup;
	}

	/// <summary>
	/// The GameObject sits at local zero, so the two edge points are the wall's coordinates
	/// relative to the builder.
	/// </summary>
	void CreateWall(float x0, float y0, float x1, float y1) {
		GameObject clone = new GameObject("Wall" + wallCount);
		clone.transform.parent = transform;
		clone.transform.localPosition = Vector3.zero;
		
		EdgeCollider2D collider = clone.AddComponent<EdgeCollider2D>();
		collider.points = new Vector2[]{ new Vector2(x0, y0), new Vector2(x1, y1) };
		wallCount++;
	}

	/// <summary>
	/// Every overload ends in the full MakeSound. This one fixes four bounces and a full circle,
	/// and adds extraVelocity to each wave.
	/// </summary>
	public void MakeSound(Vector2 position, int numWaves, float lifetime, Color color, Vector2 extraVelocity, SoundType type) {
		MakeSound(position, numWaves, lifetime, color, 4, type, renderOptions.lineWidth, 0f, Mathf.PI * 2.0f, extraVelocity);
	}

	public void MakeSound(Vector2 position, int numWaves, float lifetime, Color color, int maxBounces = 4, SoundType type = SoundType.AlwaysPlay) {
		MakeSound(position, numWaves, lifetime, color, maxBounces, type, renderOptions.lineWidth, 0f, Mathf.PI * 2.0f, Vector2.zero);
	}

	/// <summary>
	/// Like the overload above, but passes a start offset range that pushes each wave outward along
	/// its direction.
	/// </summary>
	public void MakeSound(Vector2 position, int numWaves, float lifetime, Color color, int maxBounces, SoundType type, float startOffsetMin, float startOffsetMax) {
		MakeSound(position, numWaves, lifetime, color, maxBounces, type, renderOptions.lineWidth, 0f, Mathf.PI * 2.0f, Vector2.zero, startOffsetMin, startOffsetMax);
	}

	/// <summary>
	/// Lifetime is first multiplied by 1.4. Each wave also gets a random extra of up to lifetime
	/// times lineLifetimeRandomScaler. A maxBounces of 0 becomes 4, and numWaves 0 creates nothing.
	/// </summary>
	public void MakeSound(Vector2 position, int numWaves, float lifetime, Color color, int maxBounces, SoundType soundType, float lineWidth, float minAngle = 0f, float maxAngle = Mathf.PI * 2.0f, Vector3 extraVelocity = default(Vector3), float startOffsetMin = 0f, float startOffsetMax = 0f) {
		lifetime *= 1.4f;
		bool useRandomStartOffset = startOffsetMax != 0f;
		Vector2 startPosOffset = Vector2.zero;

		float startAngle = Mathf.PI * 2.0f;
		float speed = renderOptions.soundSpeed;
		
		// The random offset in [0, 4π) only rotates the pattern, since the modulo below wraps it
		// to a fraction of a turn.
		float randAngle = UnityEngine.Random.Range(0.0f, Mathf.PI * 4.0f);
		for (int i = 0; i < numWaves; i++) {
			float angle = startAngle / numWaves * i + randAngle;
			// Maps an even share of a turn into [minAngle, maxAngle]. With 4 waves and offset 0,
			// the shares are 0, .25, .5 and .75. That gives 0, π/2, π and 3π/2 for a full circle,
			// or 0, π/4, π/2 and 3π/4 for 0 to π.
			angle = Mathf.Lerp(minAngle, maxAngle, angle / startAngle % 1.0f);

			SoundWave wave = soundWavePool.GetObject();
			wave.level = this;
			Vector3 velocity = new Vector3(Mathf.Cos(angle) * speed, Mathf.Sin(angle) * speed);
			velocity += extraVelocity;

			if (useRandomStartOffset) {
				// The start offset follows each wave's own direction, including extraVelocity, so
				// each wave starts pushed out along its path.
				startPosOffset = velocity.normalized * UnityEngine.Random.Range(startOffsetMin, startOffsetMax);
			}

			wave.StartJourney(position + startPosOffset, velocity, lifetime + UnityEngine.Random.Range(0.0f, lifetime * renderOptions.lineLifetimeRandomScaler), color, maxBounces == 0 ? 4 : maxBounces, lineWidth, soundType);
		}
	}

	/// <summary>
	/// Rotated by the negated rotation like box colliders. The sprite is scaled to a tenth of the
	/// bounds size, so bounds 20 by 10 give scale (2, 1).
	/// </summary>
	private GameObject CreateHiddenArea(Rect bounds, float rotation, string name) {
		GameObject clone = (Instantiate(hiddenAreaPrefab, new Vector3(bounds.x, bounds.y), Quaternion.AngleAxis(-rotation, Vector3.forward) ) as GameObject);
		clone.transform.parent = transform;
		clone.name = "HiddenArea " + name;

		HiddenArea hiddenArea = clone.GetComponent<HiddenArea>();

		hiddenArea.sprite.scale = new Vector3(
			bounds.width * 0.1f, 
			bounds.height * 0.1f);

		return clone;
	} 

	/// <summary>
	/// Destroy is deferred to frame end, so the children still exist for the rest of this frame.
	/// </summary>
	public void CleanupLevelElements() {
		foreach (Transform child in transform) {
			Destroy(child.gameObject);
		}
	}

	public void CleanupSoundWaves() {
		// Iterating an array copy lets End or Return change activeSoundWaves without breaking the
		// loop.
		foreach (var wave in activeSoundWaves.ToArray()) {
			wave.End();
			wave.Return();
		}
		activeSoundWaves.Clear();
		soundRenderManager.Cleanup();
	}

	/// <summary>
	/// Destroy here removes only the controller component, whereas LoadLevel destroys the previous
	/// controller's whole GameObject.
	/// </summary>
	public void CleanupLevel(bool cleanupLevelController = true) {
		CleanupLevelElements();
		CleanupSoundWaves();

		footprintPool.Cleanup();

		if (cleanupLevelController) {
			Destroy(levelController);
			levelController = null;
		}
	
		gameController.player.StopMonsterSound();
		gameController.player.gameObject.SetActive(false);
	}

	/// <summary>
	/// Draws a magenta cell for each grid bucket the partitioner returns a non-null list for. It
	/// covers 60 by 60 cells around the origin, and only while playing with debugDrawPartitions on.
	/// </summary>
	private void OnDrawGizmosSelected() {
		if (Application.isPlaying && debugDrawPartitions) {
			float xStep = GridSpacePartitioner.GRID_SIZE_X;
			float yStep = GridSpacePartitioner.GRID_SIZE_Y;
			for (int y = -30; y < 30; y++) {
				for (int x = -30; x < 30; x++) {
					Gizmos.color = Color.magenta;
					uint key = spacePartitioner.BuildKey((x * xStep), y * yStep);
					var bucketObjects = spacePartitioner.GetItems(key);
					if (bucketObjects != null) {
						var center = new Vector3((x * xStep) + (xStep*.5f), (y * yStep) + (yStep*.5f));
						var size = new Vector3(xStep, yStep, 1f);
						Gizmos.DrawWireCube(center, size);
					}
				}
			}
		}
	}
}

/*
 * Builds the game's whole object graph in code and then starts it, filling in the field values
 * each component needs. Every object starts inactive. Root objects that should run are recorded in
 * executionOrder as they are made, and Load activates them in that order once Build has wired all
 * references, so each Awake already sees its fields set. Build creates the parameters, settings
 * and cameras first, then the player, missiles, collectibles, world and HUD, menus and services,
 * then the game controller. It hooks the menu buttons up last because their listeners refer to
 * objects made in every earlier step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the part of Unity's scene file: builds every object of the game in code, inactive, with
/// the fields the editor would set, then activates them in script-execution order. Missing art is
/// left out: no sprites at all.
/// </summary>
public class GameScene
{
	public GameParamsProvider paramsProvider;
	public Settings settings;
	public GameState gameState;
	public GameController gameController;
	public Camera gameCamera;
	public CameraController cameraController;
	public Camera hudCamera;
	public Player player;
	public PlayerBoost playerBoost;
	public CNJoystick joystick;
	public ButtonsInput buttonsInput;
	public MissilesManager missilesManager;
	public SingleSpawner singleSpawner;
	public MissileSingleSpawner missileSingleSpawner;
	public MissileSwarmSpawner missileSwarmSpawner;
	public MissileMultiSpawner missileMultiSpawner;
	public MissileLineSpawner missileLineSpawner;
	public MissileRoundSpawner missileRoundSpawner;
	public ObjectPool missilePool;
	public ObjectPool fastMissilePool;
	public StarsManager starsManager;
	public PowerUpManager shieldManager;
	public PowerUpManager boostManager;
	public CloudsManager cloudsManager;
	public HUDManager hudManager;
	public GUIManager guiManager;
	public ScreenManager screenManager;
	public EndGameMenu endGameMenu;
	public Tutorial tutorial;
	public ReportManager reportManager;
	public AdsManager adsManager;
	public IAPManager iapManager;
	public CloudSaveManager cloudSaveManager;
	public PlayerProfile playerProfile;
	public Planes planes;
	public SocialController socialController;
	public SoundController soundController;

	public Button playButton;
	public Button playHardButton;
	public Button pauseButton;
	public Button restartButton;
	public Button menuButton;
	public Button removeAdsButton;

	/// <summary>
	/// Roots in creation order; Load activates them in this order, so e.g. the Game Params object
	/// wakes before any missile reads GameParamsProvider.instance.
	/// </summary>
	private readonly List<GameObject> executionOrder = new List<GameObject>();

	/// <summary>
	/// Unloads whatever ran before, as entering play mode does, and loads a fresh scene.
	/// </summary>
	public static GameScene Load()
	{
		// Clears earlier engine state before any new object exists, so each call starts from an
		// empty scene.
		Engine.Unload();
		GameScene scene = new GameScene();
		scene.Build();
		// Activation is deferred until Build returns, so components added to inactive objects only
		// wake once every cross-reference is assigned.
		foreach (GameObject gameObject in scene.executionOrder) {
			gameObject.SetActive(true);
		}
		return scene;
	}

	private void Build()
	{
		GameObject paramsObject = Make("Game Params", true);
		paramsProvider = paramsObject.AddComponent<GameParamsProvider>();
		// Two GameParams components share one object; the normal one keeps its defaults and only
		// the hard one is tuned below.
		paramsProvider.normalParams = paramsObject.AddComponent<GameParams>();
		paramsProvider.hardParams = paramsObject.AddComponent<GameParams>();
		// Missile.SetAngle scales velocity by this, so in Hard mode a Missile of speed 18 moves at
		// 18 × 1.2 = 21.6 units per second.
		paramsProvider.hardParams.speedMultiplier = 1.2f;
		paramsProvider.hardParams.delayMultiplier = 0.7f;
		paramsProvider.hardParams.scoreMultiplier = 1.5f;
		paramsProvider.hardParams.missilesDistanceMultiplier = 0.9f;

		settings = Make("Settings", true).AddComponent<Settings>();
		gameState = Make("Game State", true).AddComponent<GameState>();
		socialController = Make("Social", true).AddComponent<SocialController>();
		soundController = Make("Sound", true).AddComponent<SoundController>();

		GameObject cameraObject = Make("Game Camera", true);
		// CameraController keeps the camera's own z when easing, so this -10 persists for the
		// whole game.
		cameraObject.transform.position = new Vector3(0f, 0f, -10f);
		gameCamera = cameraObject.AddComponent<Camera>();
		// CameraController.CameraHeight reports 2 × 50 = 100 world units for this camera.
		gameCamera.orthographicSize = 50f;
		cameraController = cameraObject.AddComponent<CameraController>();

		GameObject hudCameraObject = Make("HUD Camera", true);
		hudCameraObject.transform.position = new Vector3(1000f, 0f, -10f);
		hudCamera = hudCameraObject.AddComponent<Camera>();

		BuildPlayer();
		// Set after BuildPlayer because the player is made there; CameraController.Update reads
		// target on every frame once active.
		cameraController.target = player.transform;
		cameraController.offset = Vector2.zero;

		BuildMissiles();
		BuildCollectibles();
		BuildWorldAndHud();
		BuildMenus();
		BuildServices();

		GameObject controllerObject = Make("Game Controller", true);
		gameController = controllerObject.AddComponent<GameController>();
		gameController.player = player;
		gameController.endGameMenu = endGameMenu;
		gameController.tutorial = tutorial;
		gameController.state = gameState;

		// The lambdas pass their game mode on to Play; the other buttons call their targets
		// directly.
		playButton.onClick.AddListener(() => Play(GameMode.Normal));
		playHardButton.onClick.AddListener(() => Play(GameMode.Hard));
		pauseButton.onClick.AddListener(guiManager.OnPause);
		// These listeners need gameController, guiManager and iapManager, so they can only be
		// added after every Build step has run.
		restartButton.onClick.AddListener(gameController.Restart);
		menuButton.onClick.AddListener(gameController.EndGame);
		removeAdsButton.onClick.AddListener(iapManager.BuyRemoveAds);
	}

	private void Play(GameMode gameMode)
	{
		// Swaps the main menu for the HUD and keeps the end-game object active, so EndGameMenu
		// stays subscribed to state changes; its panel itself stays hidden.
		screenManager.mainMenu.SetActive(false);
		screenManager.gameHUD.SetActive(true);
		screenManager.endGameMenu.SetActive(true);
		// PrepareGame runs before StartGame, so the chosen mode is applied before the round
		// starts.
		gameController.PrepareGame(gameMode);
		gameController.StartGame();
	}

	private void BuildPlayer()
	{
		// The "Player" tag is what Missile.OnTriggerEnter2D checks to explode on contact.
		GameObject playerObject = Make("Player", true, "Player");
		playerObject.AddComponent<Rigidbody2D>();
		playerObject.AddComponent<CircleCollider2D>().radius = 1.5f;
		playerObject.AddComponent<AudioSource>();
		// Added before Player so it can be handed to player.animator below.
		Animator animator = playerObject.AddComponent<Animator>();

		PlayerTrail trail = playerObject.AddComponent<PlayerTrail>();
		// Child emitters share the plane's transform; the left and right trails are mirrored about
		// x.
		trail.trailLeft = MakeParticles("Trail Left", playerObject.transform, new Vector3(-1f, 1.5f, 0f));
		trail.trailRight = MakeParticles("Trail Right", playerObject.transform, new Vector3(1f, 1.5f, 0f));
		trail.additionalParticleSystems = new ParticleSystem[] { MakeParticles("Smoke", playerObject.transform, Vector3.zero) };
		trail.adjustment1Up = 1.7f;
		trail.adjustment1Down = 1.3f;
		trail.adjustment2Up = 1.9f;
		trail.adjustment2Down = 1.1f;
		trail.adjustment3Up = 2.1f;
		trail.adjustment3Down = 0.9f;
		trail.adjustment4Up = 2.3f;
		trail.adjustment4Down = 0.7f;

		playerBoost = playerObject.AddComponent<PlayerBoost>();

		player = playerObject.AddComponent<Player>();
		player.angularSpeed = 3f;
		player.menuSpeed = 8f;
		player.speed = 15f;
		player.render = Make("Render", playerObject.transform);
		player.shield = Make("Shield", playerObject.transform);
		// Given no parent, so the explosion stays inactive and out of the execution order, and it
		// does not follow the plane's transform.
		player.explostion = MakeParticles("Explosion", null, Vector3.zero);
		player.explotionAudio = player.explostion.gameObject.AddComponent<AudioSource>();
		player.gameCamera = gameCamera;
		player.animator = animator;

		// Both input objects are activated roots; ButtonsInput reports no turn whenever its object
		// is inactive.
		joystick = Make("Joystick", true).AddComponent<CNJoystick>();
		buttonsInput = Make("Turn Buttons", true).AddComponent<ButtonsInput>();

		PlayerInput input = playerObject.AddComponent<PlayerInput>();
		input.gameCamera = gameCamera;
		input.joystick = joystick;
		input.buttonsInput = buttonsInput;
	}

	private void BuildMissiles()
	{
		// A plain Missile turns at up to 0.9 radians per second. A fast one is quicker, 24 against
		// 18, but turns at only 0.6, so it bends less.
		missilePool = MakePool("Missiles", MakeMissile("Missile", 18f, 0.9f));
		fastMissilePool = MakePool("Fast Missiles", MakeMissile("Fast Missile", 24f, 0.6f));

		GameObject managerObject = Make("Missiles Manager", true);
		missilesManager = managerObject.AddComponent<MissilesManager>();
		missilesManager.firstSpawnDelay = 1f;
		missilesManager.spawnTimeRange = new FloatRange(3f, 7f);
		// Function.Value gives 0.5 × x + 3, e.g. 5 for x = 4.
		missilesManager.spawnFunction = new Function.Parameters { a = 0.5f, b = 3f };

		singleSpawner = Make("Single Spawner", managerObject.transform).AddComponent<SingleSpawner>();
		// The single spawner is the only one that draws from both pools.
		singleSpawner.missilePools = new ObjectPool[] { missilePool, fastMissilePool };

		missileSingleSpawner = Make("Volley Spawner", managerObject.transform).AddComponent<MissileSingleSpawner>();
		missileSingleSpawner.missilePool = missilePool;
		missileSingleSpawner.activeAtMissiles = new IntRange(2, -1);
		missileSingleSpawner.spawnFunction = new Function.Parameters { a = 0.2f, b = 2f };

		missileSwarmSpawner = Make("Swarm Spawner", managerObject.transform).AddComponent<MissileSwarmSpawner>();
		missileSwarmSpawner.missilePool = missilePool;
		missileSwarmSpawner.activeAtMissiles = new IntRange(5, -1);
		missileSwarmSpawner.repeatable = false;
		missileSwarmSpawner.probability = 0.5f;
		missileSwarmSpawner.spawnFunction = new Function.Parameters { a = 0f, b = 1f };
		missileSwarmSpawner.swarmSpawnFunction = new Function.Parameters { a = 0.1f, b = 3f };

		missileMultiSpawner = Make("Multi Spawner", managerObject.transform).AddComponent<MissileMultiSpawner>();
		missileMultiSpawner.missilesPool = missilePool;
		missileMultiSpawner.numMissiles = 3;
		missileMultiSpawner.activeAtMissiles = new IntRange(1, -1);

		missileLineSpawner = Make("Line Spawner", managerObject.transform).AddComponent<MissileLineSpawner>();
		missileLineSpawner.missilesPool = missilePool;
		missileLineSpawner.numMissiles = 4;
		missileLineSpawner.spawnDelay = 0.2f;
		missileLineSpawner.activeAtMissiles = new IntRange(3, -1);

		missileRoundSpawner = Make("Round Spawner", managerObject.transform).AddComponent<MissileRoundSpawner>();
		// The round spawner uses only the fast missiles, and its activeAtMissiles range is the
		// only one with a positive max, 12.
		missileRoundSpawner.missilesPool = fastMissilePool;
		missileRoundSpawner.numMissiles = 5;
		missileRoundSpawner.spawnDelay = 0.1f;
		missileRoundSpawner.activeAtMissiles = new IntRange(4, 12);
		missileRoundSpawner.repeatable = false;
		missileRoundSpawner.probability = 0.5f;

		// All six spawners are handed to the manager in this order.
		missilesManager.spawners = new MissileSpawner[] {
			singleSpawner, missileSingleSpawner, missileSwarmSpawner, missileMultiSpawner, missileLineSpawner, missileRoundSpawner
		};
	}

	private void BuildCollectibles()
	{
		starsManager = Make("Stars Manager", true).AddComponent<StarsManager>();
		// The pickup name doubles as its tag.
		starsManager.pool = MakePool("Stars", MakePickup("Star"));
		starsManager.spawnInterval = 2f;
		// Stars spawn closer than the CollectiblesManager default of 30 to 60; shields and boosts
		// keep that default.
		starsManager.spawnDistance = new FloatRange(20f, 40f);
		starsManager.spawnAngle = new FloatRange(200f, 340f);

		shieldManager = Make("Shield Manager", true).AddComponent<PowerUpManager>();
		shieldManager.pool = MakePool("Shields", MakePickup("Shield"));
		shieldManager.spawnInterval = 10f;
		shieldManager.spawnAngle = new FloatRange(200f, 340f);

		boostManager = Make("Boost Manager", true).AddComponent<PowerUpManager>();
		boostManager.pool = MakePool("Boosts", MakePickup("Boost"));
		boostManager.spawnInterval = 12f;
		boostManager.spawnAngle = new FloatRange(200f, 340f);
	}

	private void BuildWorldAndHud()
	{
		cloudsManager = Make("Clouds", true).AddComponent<CloudsManager>();
		cloudsManager.gameCamera = gameCamera;
		// Cloud prefabs are bare, inactive objects with no components.
		cloudsManager.cloudPools = new ObjectPool[] { MakePool("Small Clouds", Make("Small Cloud")), MakePool("Big Clouds", Make("Big Cloud")) };

		hudManager = Make("HUD", true).AddComponent<HUDManager>();
		hudManager.gameCamera = gameCamera;
		hudManager.hudCamera = hudCamera;
		hudManager.starIndicatorsPool = MakePool("Star Indicators", Make("Star Indicator"));
		hudManager.powerUpIndicatorsPool = MakePool("Power-up Indicators", Make("Power-up Indicator"));
		hudManager.missileIndicatorsPool = MakePool("Missile Indicators", Make("Missile Indicator"));
		hudManager.detectorMargin = 2f;
		hudManager.indicatorMargin = 0.5f;
	}

	private void BuildMenus()
	{
		GameObject screens = Make("Screens", true);
		screenManager = screens.AddComponent<ScreenManager>();
		screenManager.player = player;
		// Each screen is active itself, so it shows as soon as Screens is activated unless hidden
		// just below.
		screenManager.mainMenu = Make("Main Menu", screens.transform);
		screenManager.gameHUD = Make("Game HUD", screens.transform);
		screenManager.endGameMenu = Make("End Game Menu", screens.transform);
		screenManager.shop = Make("Shop", screens.transform);
		// After this, only the main menu and the end-game object are visible when Screens wakes.
		screenManager.gameHUD.SetActive(false);
		screenManager.shop.SetActive(false);

		playButton = MakeButton("Play", screenManager.mainMenu.transform);
		playHardButton = MakeButton("Play Hard", screenManager.mainMenu.transform);
		removeAdsButton = MakeButton("Remove Ads", screenManager.mainMenu.transform);

		guiManager = Make("GUI", true).AddComponent<GUIManager>();
		guiManager.timeText = MakeText("Time", screenManager.gameHUD.transform);
		guiManager.starsText = MakeText("Stars", screenManager.gameHUD.transform);
		// One assignment stores the same button in both guiManager and this scene.
		guiManager.pauseButton = pauseButton = MakeButton("Pause", screenManager.gameHUD.transform);

		endGameMenu = screenManager.endGameMenu.AddComponent<EndGameMenu>();
		endGameMenu.panel = Make("End Game Panel", screenManager.endGameMenu.transform);
		// The panel stays hidden until EndGameMenu.Show activates it.
		endGameMenu.panel.SetActive(false);
		endGameMenu.scoreText = MakeText("Score", endGameMenu.panel.transform);
		endGameMenu.timeText = MakeText("Time", endGameMenu.panel.transform);
		endGameMenu.starsText = MakeText("Stars", endGameMenu.panel.transform);
		restartButton = MakeButton("Restart", endGameMenu.panel.transform);
		menuButton = MakeButton("Menu", endGameMenu.panel.transform);

		tutorial = Make("Tutorial", true).AddComponent<Tutorial>();
		tutorial.panel = Make("Tutorial Panel", tutorial.transform);
		tutorial.panel.SetActive(false);

		planes = screenManager.shop.AddComponent<Planes>();
		// One shop item is made per price, so this array also sets the plane count: three planes
		// with ids 0 to 2.
		int[] prices = { 0, 50, 150 };
		planes.planes = new PlaneShopItem[prices.Length];
		for (int i = 0; i < prices.Length; i++) {
			PlaneShopItem item = Make("Plane " + i, screenManager.shop.transform).AddComponent<PlaneShopItem>();
			item.price = prices[i];
			// Only plane 0, priced 0, starts available; PlaneShopItem.Refresh would show "Owned"
			// for it and "50" or "150" with a lock for the others.
			item.available = i == 0;
			item.priceText = MakeText("Price", item.transform);
			item.lockObject = Make("Lock", item.transform);
			planes.planes[i] = item;
		}
	}

	private void BuildServices()
	{
		reportManager = Make("Reports", true).AddComponent<ReportManager>();

		adsManager = Make("Ads", true).AddComponent<AdsManager>();
		adsManager.androidUnityAdUnitId = "1000001";
		adsManager.androidAdMobId = "ca-app-pub-0000000000000000/1000000001";
		adsManager.androidAdMobRewardedId = "ca-app-pub-0000000000000000/1000000002";

		iapManager = Make("IAP", true).AddComponent<IAPManager>();

		cloudSaveManager = Make("Cloud Save", true).AddComponent<CloudSaveManager>();
		playerProfile = Make("Player Profile", true).AddComponent<PlayerProfile>();
		// PlayerProfile.Start uses both references, so they must be set before activation. Planes
		// comes from BuildMenus, which runs earlier.
		playerProfile.cloudSaveManager = cloudSaveManager;
		playerProfile.planes = planes;
	}

	/// <summary>
	/// A new inactive object; a root one that is activated with the scene goes in the execution
	/// order, and a child is active in itself so it wakes with its parent.
	/// </summary>
	private GameObject Make(string name, bool activate = false, string tag = null)
	{
		// Deactivated at once so no component added afterwards runs before Load activates it or
		// its parent.
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		if (tag != null) {
			gameObject.tag = tag;
		}
		if (activate) {
			// Inactive prefabs pass false and stay out of the list, so they never wake themselves.
			executionOrder.Add(gameObject);
		}
		return gameObject;
	}

	private GameObject Make(string name, Transform parent)
	{
		GameObject gameObject = Make(name);
		// Setting the parent keeps the world position, which is the origin for a new object.
		gameObject.transform.parent = parent;
		// Active in itself but inactive in the hierarchy until its root is activated.
		gameObject.SetActive(true);
		return gameObject;
	}

	private ParticleSystem MakeParticles(string name, Transform parent, Vector3 localPosition)
	{
		// A null parent yields a loose, never-activated object, as for the explosion.
		GameObject gameObject = parent != null ? Make(name, parent) : Make(name);
		// Set after parenting, so the offset is relative to the parent.
		gameObject.transform.localPosition = localPosition;
		ParticleSystem particles = gameObject.AddComponent<ParticleSystem>();
		particles.emissionRate = 20f;
		return particles;
	}

	private GameObject MakeMissile(string name, float speed, float turnRate)
	{
		// Tagged "Missile" so two missiles colliding recognise each other. Missiles also get a
		// Rigidbody2D below, which pickups do not.
		GameObject prefab = Make(name, false, "Missile");
		prefab.AddComponent<Rigidbody2D>();
		prefab.AddComponent<CircleCollider2D>().radius = 1f;
		Missile missile = prefab.AddComponent<Missile>();
		missile.missileName = name;
		missile.speed = speed;
		missile.turnRate = turnRate;
		return prefab;
	}

	private GameObject MakePickup(string tag)
	{
		// The tag equals the name, so a pickup's name and tag always match.
		GameObject prefab = Make(tag, false, tag);
		prefab.AddComponent<CircleCollider2D>().radius = 2f;
		prefab.AddComponent<Rotate>().rotationSpeed = 90f;
		return prefab;
	}

	private ObjectPool MakePool(string name, GameObject prefab)
	{
		// Every pool is an activated root named after its prefab with " Pool" added. Each pool is
		// handed its prefab here, and ObjectPool.Obtain instantiates it on demand.
		ObjectPool pool = Make(name + " Pool", true).AddComponent<ObjectPool>();
		pool.prefab = prefab;
		return pool;
	}

	private Text MakeText(string name, Transform parent)
	{
		return Make(name, parent).AddComponent<Text>();
	}

	private Button MakeButton(string name, Transform parent)
	{
		GameObject gameObject = Make(name, parent);
		// The Image gives the button a graphic on its own object.
		gameObject.AddComponent<Image>();
		return gameObject.AddComponent<Button>();
	}
}

/*
 * Assembles in code the objects and components the game's scene needs, and fills the fields an
 * inspector would otherwise set. Build makes an inactive root and adds the UI, the managers, the
 * prefabs, the player with its abilities, a food box and a home, then returns the references; the
 * caller starts everything by activating root. Animal gives each creature the same body, model,
 * reach trigger and Health. Ability puts each ability on a child object and wires its trigger
 * field by reflection. BotPrefab uses both to make the neutral, ally and child bots.
 */
using System.Reflection;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's scene holds and sets the fields its inspector would, then lets the
/// stand-in engine run it.
/// </summary>
public class ExampleScene
{
	/// <summary>
	/// Handles to the built objects, kept so the caller can start the scene and read its state.
	/// </summary>
	public GameObject root;
	public Transform canvas;
	public Player player;
	public Food food;
	public GameObject home;
	public GameManager gameManager;
	public UIController ui;
	public GamePrefabs prefabs;
	public BotManager botManager;
	public MissionManager missions;
	public AdsControl ads;
	public DayAndNight dayAndNight;

	/// <summary>
	/// Every helper goes through here: a named object at the given local position under the parent;
	/// a null parent leaves it at the top level.
	/// </summary>
	public static GameObject Object(string name, Transform parent, Vector3 position)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.SetParent(parent);
		gameObject.transform.localPosition = position;
		return gameObject;
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Object(name, parent, Vector3.zero).AddComponent<T>();
	}

	/// <summary>
	/// The tag lets code match the object with CompareTag: Food's box is tagged food, and Home's
	/// box Home, which MakeChildAbility checks for.
	/// </summary>
	public static Collider Box(string name, Transform parent, Vector3 position, Vector3 size, string tag)
	{
		BoxCollider box = Object(name, parent, position).AddComponent<BoxCollider>();
		box.size = size;
		box.tag = tag;
		return box;
	}

	/// <summary>
	/// A body with its model, sound, rigidbody, reach trigger and Health, as every animal has.
	/// </summary>
	public static T Animal<T>(GameObject body, Animal.Side side) where T : Animal
	{
		body.AddComponent<Rigidbody>().useGravity = false;
		// The solid box matches the model's scale below, 0.2 by 0.1 by 0.3.
		body.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.1f, 0.3f);
		AudioSource audio = body.AddComponent<AudioSource>();
		GameObject model = Object("Model", body.transform, Vector3.zero);
		model.transform.localScale = new Vector3(0.2f, 0.1f, 0.3f);
		model.AddComponent<Animator>();
		model.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		// The reach is 0.8 by 0.4 by 0.8 around the body. Items inside it are what the abilities
		// see through PlayerTriggerCollider, in CheckItem and in collidedObjects.
		Collider reach = Box("Trigger", body.transform, Vector3.zero, new Vector3(0.8f, 0.4f, 0.8f), "Untagged");
		reach.isTrigger = true;
		reach.gameObject.AddComponent<PlayerTriggerCollider>();
		// The animal component is added after the trigger exists, because Ability looks the
		// trigger up under the animal when it wires each ability.
		T animal = body.AddComponent<T>();
		animal.side = side;
		Health health = Ability<Health>(animal);
		health.KsotylChangeMusicOnDeath = audio;
		// -1 sets every bit, so the mask takes all layers.
		health.resurrectPositionRaycastMask = -1;
		return animal;
	}

	/// <summary>
	/// An ability on a child object; its trigger field gets the animal's trigger, as dragged in the inspector.
	/// </summary>
	public static T Ability<T>(Animal animal) where T : Ability
	{
		T ability = Add<T>(typeof(T).Name, animal.transform);
		// GetField finds public fields only, and tries triggerCollider first, then trigger; an
		// ability with neither gets no trigger.
		FieldInfo trigger = typeof(T).GetField("triggerCollider") ?? typeof(T).GetField("trigger");
		if (trigger != null)
		{
			// The true argument also searches inactive children, and every child is inactive while
			// its root or prefab is switched off.
			trigger.SetValue(ability, animal.GetComponentInChildren<PlayerTriggerCollider>(true));
		}
		return ability;
	}

	public Button Button(string name)
	{
		return Add<Button>(name, this.canvas);
	}

	public Image Image(string name, Transform parent)
	{
		// A null parent puts the image straight under the canvas.
		return Add<Image>(name, parent == null ? this.canvas : parent);
	}

	/// <summary>
	/// A bot prefab that walks its path; allies can be recruited and fight beside their leader.
	/// </summary>
	public static Bot BotPrefab(string name, bool ally)
	{
		GameObject body = new GameObject(name);
		// The object is switched off before any component is added, so none of them wakes while
		// the prefab is half built.
		body.SetActive(false);
		Bot bot = Animal<Bot>(body, ally ? global::Animal.Side.Ally : global::Animal.Side.Neutral);
		Ability<MoveAbility>(bot);
		Ability<PathFindAbility>(bot);
		Ability<PeacefulAbility>(bot);
		Ability<AttackAbility>(bot);
		// Allies get AllyAbility, which GetAllysAbility recruits through. Neutral bots get
		// NeutralAbility and AgressiveAbility, whose Act aims path finding at the player and hits
		// whatever is in reach.
		if (ally)
		{
			// -1 takes every layer.
			Ability<AllyAbility>(bot).allyDefenseMask = -1;
		}
		else
		{
			Ability<NeutralAbility>(bot);
			Ability<AgressiveAbility>(bot);
		}
		Engine.Prefab(bot.gameObject);
		return bot;
	}

	public static ExampleScene Build()
	{
		ExampleScene scene = new ExampleScene();
		scene.root = new GameObject("Scene");
		// The whole scene stays off until the caller activates root, so Awake and Start run only
		// after every field below is set. GrowEggAbility, for one, reads perLevelGrowTime in
		// Awake.
		scene.root.SetActive(false);
		Transform root = scene.root.transform;
		scene.canvas = Object("Canvas", root, Vector3.zero).transform;
		// The box is 1 high and centred at y -0.5, so its top face lies at y 0, where the other
		// objects are placed.
		Box("Ground", root, new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f), "Untagged");

		scene.gameManager = Add<GameManager>("GameManager", root);
		scene.gameManager.mapMarksContainer = Object("MapMarks", root, Vector3.zero).transform;
		scene.gameManager.loseScreen = Object("LoseScreen", scene.canvas, Vector3.zero);
		// The lose screen starts hidden; GameManager.DelayedLose shows it.
		scene.gameManager.loseScreen.SetActive(false);

		scene.ui = Add<UIController>("UIController", root);
		scene.ui.damageFader = scene.Image("DamageFader", null);
		// Both faders start clear; UIController.FadeTo lerps fader from whatever color it has.
		scene.ui.damageFader.color = Color.clear;
		scene.ui.fader = scene.Image("Fader", null);
		scene.ui.fader.color = Color.clear;
		scene.ui.progressBar = Add<ProgressBar>("ProgressBar", scene.canvas);
		scene.ui.progressBar.icon = scene.Image("Icon", scene.ui.progressBar.transform);
		scene.ui.progressBar.fill = scene.Image("Fill", scene.ui.progressBar.transform);
		// The bar stays hidden until UIController shows it; NewProgressBar clones it under the
		// same parent.
		scene.ui.progressBar.gameObject.SetActive(false);

		scene.prefabs = Add<GamePrefabs>("GamePrefabs", root);
		GameObject mark = new GameObject("MapMark");
		mark.SetActive(false);
		mark.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		scene.prefabs.mapMark = Engine.Prefab(mark);
		scene.prefabs.childGrowUpParticles = Engine.Prefab(new GameObject("GrowUpParticles"));
		scene.prefabs.bots = new GameObject[] { BotPrefab("Bot", false).gameObject };
		scene.prefabs.allys = new GameObject[] { BotPrefab("Ally", true).gameObject };
		scene.prefabs.cockroachSimulatorItems = new GamePrefabs.CockroachSimulatorItems();
		scene.prefabs.cockroachSimulatorItems.humanWaypoints = new Transform[] { Object("HumanWaypoint", root, new Vector3(5f, 0f, 5f)).transform };

		scene.botManager = Add<BotManager>("BotManager", root);
		scene.botManager.maxBots = 4;
		scene.botManager.bots = new System.Collections.Generic.List<Bot>();
		scene.botManager.wayPoints = new Transform[]
		{
			Object("WayPoint", root, new Vector3(4f, 0f, 4f)).transform,
			Object("WayPoint", root, new Vector3(-4f, 0f, 4f)).transform,
			Object("WayPoint", root, new Vector3(0f, 0f, 8f)).transform
		};

		scene.missions = Add<MissionManager>("MissionManager", root);
		Mission grow = new Mission();
		grow.task = TaskType.GrowCockroach;
		grow.goal = 1;
		// There is a single mission. Mission.Progress completes it at progress >= goal, so one
		// GrowCockroach report is enough.
		scene.missions.missions = new Mission[] { grow };
		scene.ads = Add<AdsControl>("AdsControl", root);
		scene.ads.timerLog = Add<Text>("TimerLog", scene.canvas);
		scene.dayAndNight = Add<DayAndNight>("DayAndNight", root);
		RenderSettings.skybox = new Material();

		scene.player = scene.BuildPlayer(root);
		// The food sits 0.4 ahead of the player at the origin. That is inside the player's 0.8
		// wide reach box, so it starts in reach. Its size of 2 is eaten bit by bit before it is
		// destroyed.
		scene.food = Box("Food", root, new Vector3(0f, 0f, 0.4f), new Vector3(0.2f, 0.2f, 0.2f), "food").gameObject.AddComponent<Food>();
		scene.food.size = 2f;
		// Home lies 6 behind the origin, out of reach at the start.
		scene.home = Box("Home", root, new Vector3(0f, 0f, -6f), Vector3.one, "Home").gameObject;
		return scene;
	}

	private Player BuildPlayer(Transform root)
	{
		// The player is on the Ally side, so AttackAbility hits the Neutral bots and not the
		// recruited allies.
		Player player = Animal<Player>(Object("Cockroach", root, Vector3.zero), global::Animal.Side.Ally);
		// One sprite serves every button and icon that needs one.
		Sprite sprite = new Sprite();
		player.GetComponentInChildren<Health>(true).attackedSound = new AudioClip();
		Ability<Satiety>(player);
		Ability<Endurance>(player);
		Ability<Sleepinness>(player);
		// Per-level tables have three entries, which covers levels 0 to 2.
		Ability<LayEggStatus>(player).perLevelMultiplyer = new float[] { 1f, 1.5f, 2f };
		Ability<MoveAbility>(player).moveSound = new AudioClip();
		SprintAbility sprint = Ability<SprintAbility>(player);
		sprint.button = this.Button("SprintButton");
		sprint.perLevelSpeedMultipliers = new float[] { 2f, 2.5f, 3f };
		EatAbility eat = Ability<EatAbility>(player);
		eat.button = this.Button("EatButton");
		eat.buttonSprite = sprite;
		SleepAbility sleep = Ability<SleepAbility>(player);
		sleep.button = this.Button("SleepButton");
		sleep.sleepSprite = sprite;
		AttackAbility attack = Ability<AttackAbility>(player);
		attack.button = this.Button("AttackButton");
		attack.enemyHealthBar = this.Image("EnemyHealth", null);
		Ability<SuperAttackAbility>(player).button = this.Button("SuperAttackButton");
		CustomizeAbillity customize = Ability<CustomizeAbillity>(player);
		// The start model is the Model child, the one that holds the Animator.
		customize.startModel = player.GetComponentInChildren<Animator>(true).gameObject;
		customize.customizable = new Customizable[] { new Customizable() };
		Ability<GetAllysAbility>(player).button = this.Button("GetAllysButton");
		LayEggAbility layEgg = Ability<LayEggAbility>(player);
		layEgg.button = this.Button("LayEggButton");
		GameObject egg = new GameObject("Egg");
		egg.SetActive(false);
		egg.AddComponent<CockroachEgg>().eggProgressSprite = sprite;
		// The egg prefab must carry CockroachEgg, because LayEggAbility sets the parent on each
		// copy.
		layEgg.eggPrefab = Engine.Prefab(egg);
		// GrowEggAbility reads this table in Awake; level 0 gives 10.
		Ability<GrowEggAbility>(player).perLevelGrowTime = new float[] { 10f, 8f, 6f };
		MakeChildAbility makeChild = Ability<MakeChildAbility>(player);
		makeChild.button = this.Button("MakeChildButton");
		makeChild.childsTimerBar = Add<ProgressBar>("ChildsTimer", this.canvas);
		makeChild.childsTimerBar.fill = this.Image("Fill", makeChild.childsTimerBar.transform);
		Bot child = BotPrefab("Child", true);
		// ChildAbility is added after BotPrefab returns. MakeChildAbility.Act fetches it from each
		// spawned copy, so the prefab must have it.
		Ability<ChildAbility>(child);
		makeChild.childPrefab = child.gameObject;
		return player;
	}
}

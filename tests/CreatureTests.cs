/*
 * Check bots and creatures: spawning and map marks, aggression and fleeing, random wandering,
 * predators, food, allies, children, eggs and armed humans. Bots come from the scene's prefabs
 * through Spawn, or are assembled by hand with ExampleScene helpers, as Human does. Each test then
 * advances time with Run and asserts on path targets, health, money, PlayerPrefs counters and
 * which buttons are visible. Distances, colours and timings are compared to fixed numbers, so they
 * tie these tests to the prefabs' tuning.
 */
using System.Linq;
using LANRIDOR;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CreatureTests : SceneTest
{
	/// <summary>
	/// Clones the prefab at ground level (y 0) with no rotation and returns its Bot, or null if the
	/// clone has none.
	/// </summary>
	static Bot Spawn(GameObject prefab, float x, float z)
	{
		return Object.Instantiate(prefab, new Vector3(x, 0f, z), Quaternion.identity).GetComponent<Bot>();
	}

	static float Far(Component a, Component b)
	{
		return (a.transform.position - b.transform.position).magnitude;
	}

	/// <summary>
	/// Colour of the shared material on the bot's map mark. Below, red marks spawned bots, yellow
	/// an ally and green a child.
	/// </summary>
	static Color Mark(Animal bot)
	{
		return bot.mapMark.GetComponent<Renderer>().sharedMaterial.color;
	}

	[Fact]
	public void BotManagerSpawnsSwitchesSteersAndMarksBots()
	{
		// A hand-built boss prefab becomes the only bot prefab, and at most two bots may exist.
		Bot boss = ExampleScene.BotPrefab("Boss", false);
		ExampleScene.Ability<BossAbility>(boss);
		this.scene.prefabs.bots = new[] { boss.gameObject };
		this.scene.botManager.maxBots = 2;
		Play();
		Transform marks = this.scene.gameManager.mapMarksContainer;
		var bots = this.scene.botManager.bots;
		// Both bots start within 0.2 of a waypoint and get red marks. Two objects named
		// BossStartPos sit under the marks container.
		Assert.Equal(2, bots.Count);
		Assert.All(bots, b => Assert.Contains(this.scene.botManager.wayPoints, w => Far(w, b) < 0.2f));
		Assert.All(bots, b => Assert.Equal(Color.red, Mark(b)));
		Assert.Equal(2, marks.GetComponentsInChildren<Transform>().Count(t => t.name == "BossStartPos"));
		// Moving the player 50 away deactivates the bots but keeps them in the list; coming back
		// reactivates them.
		this.player.transform.position = new Vector3(50f, 0f, 0f);
		Run(0.1f);
		Assert.All(bots, b => Assert.False(b.gameObject.activeSelf));
		Assert.Equal(2, bots.Count);
		this.player.transform.position = Vector3.zero;
		Run(0.1f);
		Assert.All(bots, b => Assert.True(b.gameObject.activeSelf));
		// A spawned ally gets a yellow mark parented under the marks container.
		Bot ally = Spawn(this.scene.prefabs.allys[0], 2f, 0f);
		Run(0.1f);
		Assert.Equal(Color.yellow, Mark(ally));
		Assert.Same(marks, ally.mapMark.transform.parent);
		// With its peaceful behaviour held off by a deactivator, the ally walks home within 8 s.
		// Its mark then matches its x and z exactly.
		ally.GetAbility<PeacefulAbility>().AddDeactivator(this);
		ally.GetAbility<PathFindAbility>().target = this.scene.home.transform;
		Run(8f);
		Assert.True(ally.GetAbility<PathFindAbility>().TargetReached);
		Assert.Equal(ally.transform.position.x, ally.mapMark.transform.position.x);
		Assert.Equal(ally.transform.position.z, ally.mapMark.transform.position.z);
	}

	[Fact]
	public void HurtNeutralBotTurnsAggressiveAndBitesBack()
	{
		Play();
		// A standPossibility of 1 keeps the bot standing, and 0.3 s later it is still peaceful and
		// not aggressive.
		Bot bot = Spawn(this.scene.prefabs.bots[0], 0f, 0.5f);
		PeacefulAbility peaceful = bot.GetAbility<PeacefulAbility>();
		peaceful.standPossibility = 1f;
		AgressiveAbility agressive = bot.GetAbility<AgressiveAbility>();
		Run(0.3f);
		Assert.False(agressive.activated);
		Assert.True(peaceful.active);
		AttackAbility attack = Get<AttackAbility>();
		Assert.True(attack.button.gameObject.activeSelf);
		// One press of attack does 10 damage, and the enemy health bar reads 0.9 to three
		// decimals.
		attack.button.onClick.Invoke();
		Assert.Equal(90f, bot.GetAbility<Health>().Value);
		Assert.Equal(0.9f, attack.enemyHealthBar.fillAmount, 3);
		// 0.3 s after the hit the bot is aggressive, and its peaceful and neutral behaviours are
		// both off.
		Run(0.3f);
		Assert.True(agressive.activated);
		Assert.False(peaceful.active);
		Assert.False(bot.GetAbility<NeutralAbility>().active);
		// For a full second, checked at each 1/60 s step, it keeps chasing the player, and by the
		// end it has bitten.
		for (int i = 0; i < 60; i++)
		{
			Run(1f / 60f);
			Assert.Same(this.player.transform, bot.GetAbility<PathFindAbility>().target);
		}
		Assert.True(Get<Health>().Value < 100f);
	}

	[Fact]
	public void PeacefulBotStandsUntilHurtThenFlees()
	{
		Play();
		Bot bot = Spawn(this.scene.prefabs.allys[0], 2f, 0f);
		bot.GetAbility<PeacefulAbility>().standPossibility = 1f;
		PathFindAbility path = bot.GetAbility<PathFindAbility>();
		// A standing bot's path target is its own transform.
		Run(0.5f);
		Assert.Same(bot.transform, path.target);
		// One point of damage makes it flee. For 2.5 s every target is a waypoint of the bot
		// manager, and it ends past 1 on z after starting at 0.
		bot.GetAbility<Health>().ApplyDamage(1f, false);
		for (int i = 0; i < 5; i++)
		{
			Run(0.5f);
			Assert.Contains(path.target, this.scene.botManager.wayPoints);
		}
		Assert.True(bot.transform.position.z > 1f);
	}

	[Fact]
	public void RandomMoveWalksForwardTurningAtRandomTimes()
	{
		// A bare beetle with only movement and random movement, turning every 0.5 to 1 s.
		Animal beetle = ExampleScene.Animal<Animal>(ExampleScene.Object("Beetle", this.scene.root.transform, new Vector3(3f, 0f, 0f)), Animal.Side.Neutral);
		MoveAbility move = ExampleScene.Ability<MoveAbility>(beetle);
		RandomMoveAbility random = ExampleScene.Ability<RandomMoveAbility>(beetle);
		random.randomTimeRange = new Vector2(0.5f, 1f);
		Play();
		// Play has already chosen a timed refresh and a heading that is mostly forward, with x at
		// most half of y either way.
		Vector3 first = move.moveDirection;
		Assert.Equal(Ability.RefreshType.TimedDelay, random.type);
		Assert.InRange(random.refreshTime, 0.5f, 1f);
		Assert.InRange(first.x / first.y, -0.5f, 0.5f);
		// 1.1 s is longer than the longest delay of 1 s, so the direction must have changed. The
		// beetle is then 0.9 to 1.3 from where it started.
		Run(1.1f);
		Assert.NotEqual(first.x, move.moveDirection.x);
		Assert.InRange(Vector3.Distance(beetle.transform.position, new Vector3(3f, 0f, 0f)), 0.9f, 1.3f);
	}

	[Fact]
	public void PredatorTurnsKilledPreyIntoFoodToGrabAndEat()
	{
		// The player gets a predator and a grab ability, with a grab button and a hold point 0.2
		// ahead.
		ExampleScene.Ability<PredatorAbility>(this.player);
		GrabAbility grab = ExampleScene.Ability<GrabAbility>(this.player);
		grab.button = this.scene.Button("GrabButton");
		grab.holdPoint = ExampleScene.Object("Jaws", this.player.transform, new Vector3(0f, 0f, 0.2f)).transform;
		Play();
		// A bot moved 5 units off and then killed by ApplyDamage keeps its tag and does not become
		// food.
		Bot away = Spawn(this.scene.prefabs.bots[0], 0f, 0.5f);
		Run(0.1f);
		away.transform.position = new Vector3(5f, 0f, 5f);
		Run(0.1f);
		away.GetAbility<Health>().ApplyDamage(999f, false);
		Run(0.2f);
		Assert.NotEqual("food", away.tag);
		// With 100 damage one press kills the standing prey. 0.2 s later it is tagged food, its
		// Food size equals its body size, EatAbility targets it and the grab button shows.
		Get<AttackAbility>().damage = 100f;
		Bot prey = Spawn(this.scene.prefabs.bots[0], 0f, 0.5f);
		prey.GetAbility<PeacefulAbility>().standPossibility = 1f;
		Run(0.2f);
		Assert.False(grab.button.gameObject.activeSelf);
		Get<AttackAbility>().button.onClick.Invoke();
		Run(0.2f);
		Food food = prey.GetComponent<Food>();
		Assert.Equal("food", prey.tag);
		Assert.Equal(prey.size, food.size);
		Assert.Same(food, Get<EatAbility>().food);
		Assert.True(grab.button.gameObject.activeSelf);
		// Grabbing parents the prey to the hold point, exactly at its position; pressing again
		// unparents it.
		grab.button.onClick.Invoke();
		Assert.Same(grab.holdPoint, prey.transform.parent);
		Assert.Equal(grab.holdPoint.position, prey.transform.position);
		grab.button.onClick.Invoke();
		Assert.Null(prey.transform.parent);
		// Eating destroys the prey and pays 10.
		Get<EatAbility>().button.onClick.Invoke();
		Run(0.2f);
		Assert.False(prey);
		Assert.Equal(10, GameManager.Instance.Money);
	}

	[Fact]
	public void FoodIsEatenUpToItsSizeOnce()
	{
		Play();
		EatAbility eat = Get<EatAbility>();
		Food food = this.scene.food;
		// Food.Check returns the Food component of the given object.
		Assert.Same(food, Food.Check(food.gameObject));
		// 1.5 eaten makes 0.75 progress, so this food has size 2. Asking for 1 more yields only
		// the 0.5 left, progress caps at 1 and the eater's food is cleared.
		Assert.Equal(1.5f, food.Eat(eat, 1.5f));
		Assert.Equal(0.75f, food.progress);
		Assert.Equal(0.5f, food.Eat(eat, 1f));
		Assert.Equal(1f, food.progress);
		Assert.Null(eat.food);
		// The next tick destroys the eaten food and pays 10. Check on the home object answers a
		// Food of size 1.
		Run(0.1f);
		Assert.False(food);
		Assert.Equal(10, GameManager.Instance.Money);
		Assert.Equal(1f, Food.Check(this.scene.home).size);
	}

	[Fact]
	public void RecruitedAlliesFollowFightAndLeaveTheLists()
	{
		Play();
		GetAllysAbility get = Get<GetAllysAbility>();
		// Two allies in reach, a set to Neutral, and a third spawned and killed at once.
		// Recruiting must take a and b in that order, skip the dead one and move a to the Ally
		// side.
		Bot a = Spawn(this.scene.prefabs.allys[0], 0.2f, 0.2f), b = Spawn(this.scene.prefabs.allys[0], -0.2f, 0.2f);
		AllyAbility allyA = a.GetAbility<AllyAbility>(), allyB = b.GetAbility<AllyAbility>();
		a.side = Animal.Side.Neutral;
		Spawn(this.scene.prefabs.allys[0], 0f, 0.3f).GetAbility<Health>().ApplyDamage(999f, false);
		Run(0.1f);
		Assert.True(get.button.gameObject.activeSelf);
		// Recruiting stores alliesCount 2, removes a from the bot manager's bots and hides the
		// button.
		get.button.onClick.Invoke();
		Assert.Equal(new[] { allyA, allyB }, get.allies);
		Assert.True(allyA.isAlly && allyB.isAlly);
		Assert.Equal(2, PlayerPrefs.GetInt("alliesCount"));
		Assert.Equal(Animal.Side.Ally, a.side);
		Assert.DoesNotContain(a, this.scene.botManager.bots);
		Assert.False(get.button.gameObject.activeSelf);
		// Followers close to within 0.5 of the player, who has moved 3 away, in 8 s.
		this.player.transform.position = new Vector3(0f, 0f, -3f);
		Run(8f);
		Assert.InRange(Far(a, this.player), 0f, 0.5f);
		// The enemy stands inside a's defence radius of 3, unable to move or hurt. Once the enemy
		// is damaged, a picks it as its target.
		allyA.allyDefenseRadius = 3f;
		Bot enemy = Spawn(this.scene.prefabs.bots[0], 2f, -3f);
		enemy.GetAbility<MoveAbility>().moveSpeed = 0f;
		enemy.GetAbility<AttackAbility>().damage = 0f;
		Run(0.1f);
		enemy.GetAbility<Health>().ApplyDamage(1f, false);
		Run(0.3f);
		Assert.Same(enemy.transform, a.GetAbility<PathFindAbility>().target);
		// After b is hurt too, the enemy is dead within 5 s.
		b.GetAbility<Health>().ApplyDamage(1f, false);
		Run(5f);
		Assert.Equal(0f, enemy.GetAbility<Health>().Value);
		// For 10 s (600 steps of 1/60 s), b's target stays the player every frame, and b ends
		// within 0.5 of the player.
		for (int i = 0; i < 600; i++)
		{
			Run(1f / 60f);
			Assert.Same(this.player.transform, b.GetAbility<PathFindAbility>().target);
		}
		Assert.InRange(Far(b, this.player), 0f, 0.5f);
		// Killing a drops it from the list and the stored count; destroying b empties the list
		// after one tick.
		a.GetAbility<Health>().ApplyDamage(999f, false);
		Assert.Equal(new[] { allyB }, get.allies);
		Assert.Equal(1, PlayerPrefs.GetInt("alliesCount"));
		Object.Destroy(b.gameObject);
		Run(0.1f);
		Assert.Empty(get.allies);
	}

	[Fact]
	public void ChildMadeAtHomeGrowsUpOrDiesAfterNinetySeconds()
	{
		Play();
		// The player stands at home, and a nearby ally is recruited to be the mother.
		this.player.transform.position = this.scene.home.transform.position;
		Bot mother = Spawn(this.scene.prefabs.allys[0], 0.2f, -6f);
		Run(0.1f);
		Get<GetAllysAbility>().Act();
		MakeChildAbility make = Get<MakeChildAbility>();
		Assert.True(make.button.gameObject.activeSelf);
		// The child records its maker, home and mother, and childsCount becomes 1. The button
		// hides, the mark is green, the child moves at a quarter speed and the mother follows it.
		make.button.onClick.Invoke();
		Run(0.1f);
		ChildAbility child = this.scene.botManager.bots.Last().GetAbility<ChildAbility>();
		Assert.Same(make, child.parent);
		Assert.Same(this.scene.home.transform, child.home);
		Assert.Same(mother, child.parentFemale);
		Assert.Equal(1, PlayerPrefs.GetInt("childsCount"));
		Assert.False(make.button.gameObject.activeSelf);
		Assert.Equal(Color.green, Mark(child.animal));
		Assert.Equal(0.25f, child.GetAbility<MoveAbility>().speedMultiplyer);
		Assert.Same(child.transform, mother.GetAbility<PathFindAbility>().target);
		// After 9 s the child's target is within 0.71 of home, and the timer bar reads 1 − 9/90 =
		// 0.9, compared to one decimal place.
		Run(9f);
		Assert.InRange(Far(child.GetAbility<PathFindAbility>().target, this.scene.home.transform), 0f, 0.71f);
		Assert.Equal(1f - 9f / 90f, make.childsTimerBar.FillAmount, 1);
		// GrowUp restores full speed and shows the button again, and the mother is gone.
		child.GrowUp();
		Run(0.2f);
		Assert.Equal(1f, child.GetAbility<MoveAbility>().speedMultiplyer);
		Assert.True(make.button.gameObject.activeSelf);
		Assert.False(mother);
		// A second child left for 91 s dies once its 90 s run out: its health and the bar read 0
		// and the button returns. The grown child is untouched, and a third child starts at 100
		// health.
		make.button.onClick.Invoke();
		Run(0.1f);
		Health second = this.scene.botManager.bots.Last().GetAbility<Health>();
		Run(91f, 0.25f);
		Assert.Equal(0f, second.Value);
		Assert.NotEqual(0f, child.GetAbility<Health>().Value);
		Assert.Equal(0f, make.childsTimerBar.FillAmount);
		Assert.True(make.button.gameObject.activeSelf);
		make.button.onClick.Invoke();
		Run(0.1f);
		Assert.Equal(100f, this.scene.botManager.bots.Last().GetAbility<Health>().Value);
	}

	[Fact]
	public void FullEggStatusLaysAnEggThatHatchesAnAlly()
	{
		Play();
		// Level 1 egg growth is applied through UpdateLevel before the status is filled.
		GrowEggAbility grow = Get<GrowEggAbility>();
		grow.level = 1;
		grow.UpdateLevel();
		LayEggStatus status = Get<LayEggStatus>();
		Button button = Get<LayEggAbility>().button;
		Assert.False(button.gameObject.activeSelf);
		// A full status shows the lay button, and laying empties the status.
		status.Value = status.maxValue;
		Run(0.05f);
		Assert.True(button.gameObject.activeSelf);
		button.onClick.Invoke();
		Assert.Equal(0f, status.Value);
		// After 4 s the button is hidden and the cloned progress bar is about half full, so
		// hatching takes about 8 s.
		Run(4f);
		Assert.False(button.gameObject.activeSelf);
		ProgressBar bar = this.scene.canvas.GetComponentsInChildren<ProgressBar>().Single(p => p.name == "ProgressBar(Clone)");
		Assert.InRange(bar.FillAmount, 0.45f, 0.55f);
		// No bot exists yet. 4.2 s more hatch one Ally clone, pay up to 40, complete the first
		// mission and destroy the bar.
		Assert.Empty(this.scene.botManager.bots);
		Run(4.2f);
		Assert.Equal("Ally(Clone)", this.scene.botManager.bots.Single().name);
		Assert.Equal(40, GameManager.Instance.Money);
		Assert.True(this.scene.missions.missions[0].completed);
		Assert.False(bar);
	}

	/// <summary>
	/// Assembles an enemy human: movement, path finding, attack, and a BipedIK whose right hand
	/// starts at full weight. It gets eyes that sphere-cast every layer and collect trigger
	/// colliders including inactive ones. It also gets a weapon arm and a carrier with one inactive
	/// weapon prefab of the given type and two hands.
	/// </summary>
	Bot Human(float x, Weapon.Type type)
	{
		Bot human = ExampleScene.Animal<Bot>(ExampleScene.Object("Human", this.scene.root.transform, new Vector3(x, 0f, 0f)), Animal.Side.Enemie);
		ExampleScene.Ability<MoveAbility>(human);
		ExampleScene.Ability<PathFindAbility>(human);
		ExampleScene.Ability<AttackAbility>(human);
		BipedIK ik = human.gameObject.AddComponent<BipedIK>();
		ik.solvers.rightHand.IKPositionWeight = 1f;
		HumanAbility eyes = ExampleScene.Ability<HumanAbility>(human);
		eyes.eyesPos = ExampleScene.Object("Eyes", human.transform, Vector3.zero).transform;
		eyes.sphereCastMask = -1;
		eyes.ik = ik;
		eyes.seenTimeDelay = 1f;
		eyes.triggerColliders = human.GetComponentsInChildren<PlayerTriggerCollider>(true);
		WeaponAttackAbility arm = ExampleScene.Ability<WeaponAttackAbility>(human);
		arm.ik = ik;
		arm.handTarget = ExampleScene.Object("HandTarget", human.transform, Vector3.zero).transform;
		arm.handOriginPos = arm.handOriginSprayPos = ExampleScene.Object("HandOrigin", human.transform, Vector3.zero).transform;
		CarryWeaponAbility carry = ExampleScene.Ability<CarryWeaponAbility>(human);
		GameObject weapon = new GameObject("Weapon");
		weapon.SetActive(false);
		weapon.AddComponent<Weapon>().type = type;
		carry.weapons = new[] { Engine.Prefab(weapon) };
		carry.hands = new[] { ExampleScene.Object("Left", human.transform, Vector3.zero).transform, ExampleScene.Object("Right", human.transform, Vector3.zero).transform };
		return human;
	}

	[Fact]
	public void HumanArmsChasesPunchesAndGivesUp()
	{
		Bot human = this.Human(2f, Weapon.Type.Punch);
		BipedIK ik = human.GetComponent<BipedIK>();
		Play();
		// Play puts a punch weapon in each hand and drops the right-hand IK weight to 0.
		Assert.All(human.GetAbility<CarryWeaponAbility>().hands, h => Assert.Equal(Weapon.Type.Punch, h.GetComponentInChildren<Weapon>().type));
		Assert.Equal(0f, ik.solvers.rightHand.IKPositionWeight);
		PathFindAbility path = human.GetAbility<PathFindAbility>();
		// Within 0.2 s he targets the player and starts looking. After 4 s more the hand is raised
		// and the player has lost 10, one punch.
		Run(0.2f);
		Assert.Same(this.player.transform, path.target);
		Assert.True(ik.solvers.lookAt.IKPositionWeight > 0f);
		Run(4f);
		Assert.True(ik.solvers.rightHand.IKPositionWeight > 0.1f);
		Assert.Equal(90f, Get<Health>().Value);
		// A neutral bug appears on the human and leaves after one tick; the last check expects him
		// to have forgotten it.
		Bot bug = ExampleScene.Animal<Bot>(ExampleScene.Object("Bug", this.scene.root.transform, human.transform.position), Animal.Side.Neutral);
		Run(0.1f);
		bug.transform.position = new Vector3(9f, 0f, 9f);
		Run(0.1f);
		// A wall at x −5 stands between the human and the player at −10. Within 3 s he returns to
		// the first human waypoint and the look weight falls.
		ExampleScene.Box("Wall", this.scene.root.transform, new Vector3(-5f, 0f, 0f), new Vector3(1f, 2f, 20f), "Untagged");
		this.player.transform.position = new Vector3(-10f, 0f, 0f);
		float look = ik.solvers.lookAt.IKPositionWeight;
		Run(3f);
		Assert.Same(this.scene.prefabs.cockroachSimulatorItems.humanWaypoints[0], path.target);
		Assert.True(ik.solvers.lookAt.IKPositionWeight < look);
		Assert.Empty(human.GetAbility<HumanAbility>().collidedAnimals);
	}

	[Fact]
	public void HumanWithSprayAimsItAtThePlayer()
	{
		Bot human = this.Human(1f, Weapon.Type.Spray);
		Play();
		// Within 0.9 s the hand target with the spray is within 0.2 of the player.
		Transform hand = human.GetAbility<WeaponAttackAbility>().handTarget;
		Run(0.9f);
		Assert.InRange(Far(hand, this.player), 0f, 0.2f);
	}
}

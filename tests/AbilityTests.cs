/*
 * Run the scene built by the base test class through simulated time and check the player's
 * abilities: damage and death, hunger, eating, sleep, sprint, wall climbing and attacks. Where a
 * test needs extra bugs, walls or food, it builds them with ExampleScene helpers. It then calls
 * Play, advances the clock with Run and reads ability state through Get. The assertions pin exact
 * rates, costs and thresholds, so changing a tuning value in an ability shows up here as a failing
 * number.
 */
using UnityEngine;
using Xunit;

public class AbilityTests : SceneTest
{
	/// <summary>
	/// Places a Bot named Bug under the scene root at the given point, on the given side; used
	/// below as a wall climber, an enemy and an ally.
	/// </summary>
	Bot Bug(Vector3 at, Animal.Side side)
	{
		return ExampleScene.Animal<Bot>(ExampleScene.Object("Bug", this.scene.root.transform, at), side);
	}

	[Fact]
	public void DamageFlashesKillsOnceAndResurrectRestores()
	{
		Play();
		Health health = Get<Health>();
		Assert.False(this.player.audioSource.isPlaying);
		// ApplyDamage answers whether this hit killed: 100 minus 30 leaves 70, so false. The hit
		// also makes the damage fader fully opaque and starts the player's sound.
		Assert.False(health.ApplyDamage(30f, true));
		Assert.Equal(70f, health.Value);
		Assert.Equal(1f, this.scene.ui.damageFader.color.a);
		Assert.True(this.player.audioSource.isPlaying);
		// Half a second later the fader has gone back to transparent.
		Run(0.5f);
		Assert.Equal(0f, this.scene.ui.damageFader.color.a);
		// 70 more reaches zero and reports the kill. A further hit on the dead body reports false,
		// so a death is counted once.
		Assert.True(health.ApplyDamage(70f, true));
		Assert.False(health.ApplyDamage(10f, true));
		// Dying switches every ability off and hides the eat button.
		Assert.All(this.player.abilities, a => Assert.False(a.active));
		Assert.False(Get<EatAbility>().button.gameObject.activeSelf);
		// The lose screen is not up 1 s after death but is up after 2.1 s, so it appears somewhere
		// in between.
		Run(1f);
		Assert.False(this.scene.gameManager.loseScreen.activeSelf);
		Run(1.1f);
		Assert.True(this.scene.gameManager.loseScreen.activeSelf);
		// Satiety and endurance are lowered first so the test can see Resurrect refill them to 100
		// along with health.
		Get<Satiety>().Value = 5f;
		Get<Endurance>().Value = 5f;
		health.Resurrect();
		Assert.Equal(100f, health.Value);
		Assert.Equal(100f, Get<Satiety>().Value);
		Assert.Equal(100f, Get<Endurance>().Value);
		Assert.True(Get<MoveAbility>().active);
		Assert.True(Get<EatAbility>().active);
		// 0.5 less satiety after one second shows hunger running again after resurrection, at the
		// same rate HungerDrainsThenStarves measures.
		Run(1f, 0.1f);
		Assert.Equal(99.5f, Get<Satiety>().Value, 0.001f);
	}

	[Fact]
	public void HungerDrainsThenStarves()
	{
		Play();
		Satiety satiety = Get<Satiety>();
		float before = satiety.Value;
		// With nothing else happening, satiety falls 0.5 per second.
		Run(1f, 0.1f);
		Assert.Equal(before - 0.5f, satiety.Value, 0.001f);
		// With 0.01 left, satiety empties early in the second and stays clamped at 0, and starving
		// takes health from 100 down to 99 within that second.
		satiety.Value = 0.01f;
		Run(1f, 0.1f);
		Assert.Equal(0f, satiety.Value);
		Assert.Equal(99f, Get<Health>().Value, 0.001f);
	}

	[Fact]
	public void EatingFeedsAndPays()
	{
		Play();
		EatAbility eat = Get<EatAbility>();
		Health health = Get<Health>();
		Satiety satiety = Get<Satiety>();
		Assert.True(eat.button.gameObject.activeSelf);
		// Health 70 and satiety 95 leave room to see both refill. One 0.05 s step of eating lifts
		// health above 80, caps satiety at 100 and starts the egg status.
		health.Value = 70f;
		satiety.Value = 95f;
		eat.button.onClick.Invoke();
		Run(0.05f);
		Assert.True(health.Value > 80f);
		// The UI progress bar mirrors the share of the food already eaten.
		Assert.Equal(this.scene.food.progress, this.scene.ui.progressBar.FillAmount);
		Assert.Equal(100f, satiety.Value);
		Assert.True(Get<LayEggStatus>().Value > 0f);
		float eaten = this.scene.food.progress;
		// Moving the food 3 units off stops eating and hides the button, and the food's progress
		// stays where it was.
		this.scene.food.transform.position = new Vector3(0f, 0f, 3f);
		Run(0.1f);
		Assert.False(eat.isEating);
		Assert.False(eat.button.gameObject.activeSelf);
		Assert.Equal(eaten, this.scene.food.progress);
		// A second food of size 0.6 is placed near the player, and the first is then brought back
		// to 0.4 on z, so two foods are in reach. Once the first is eaten up, the ability has to
		// move on to the second.
		Food second = ExampleScene.Box("Food", this.scene.root.transform, new Vector3(0.1f, 0f, 0.4f), new Vector3(0.2f, 0.2f, 0.2f), "food").gameObject.AddComponent<Food>();
		second.size = 0.6f;
		Run(0.1f);
		this.scene.food.transform.position = new Vector3(0f, 0f, 0.4f);
		Run(0.1f);
		eat.button.onClick.Invoke();
		Run(0.5f);
		// The first food is gone, health is full and eating it paid 10. EatAbility.food now holds
		// the second food, and the button shows again.
		Assert.True(this.scene.food == null);
		Assert.Equal(100f, health.Value);
		Assert.Equal(10, this.scene.gameManager.Money);
		Assert.Same(second, eat.food);
		Assert.True(eat.button.gameObject.activeSelf);
		// Finishing the second pays another 10, and with no food left in reach the button hides.
		eat.button.onClick.Invoke();
		Run(0.5f);
		Assert.Equal(20, this.scene.gameManager.Money);
		Assert.False(eat.button.gameObject.activeSelf);
	}

	[Fact]
	public void SleepAtHomeAndForcedSleepRestore()
	{
		Play();
		SleepAbility sleep = Get<SleepAbility>();
		Sleepinness sleepiness = Get<Sleepinness>();
		Health health = Get<Health>();
		// The sleep ability stays hidden away from home and appears once the player stands on the
		// home position.
		Assert.False(sleep.gameObject.activeSelf);
		this.player.transform.position = this.scene.home.transform.position;
		Run(0.1f);
		Assert.True(sleep.gameObject.activeSelf);
		Assert.True(sleep.button.gameObject.activeSelf);
		// Runs one sleep from start and checks the whole sequence. Movement hides within 0.2 s,
		// and by 2.2 s the screen is black with timeScale at 0. Time stays frozen 5 s later and
		// runs again 1 s after that; 1 s more clears the fader. Health ends at 100 from 40, and
		// sleepiness lands 0.2 to 0.6 below the expected value.
		void Sleeps(System.Action start, float expected)
		{
			health.Value = 40f;
			start();
			Run(0.2f);
			Assert.False(Get<MoveAbility>().gameObject.activeSelf);
			Run(2f);
			Assert.Equal(Color.black, this.scene.ui.fader.color);
			Assert.Equal(0f, Time.timeScale);
			Run(5f);
			Assert.Equal(0f, Time.timeScale);
			Run(1f);
			Assert.Equal(1f, Time.timeScale);
			Run(1f);
			Assert.Equal(0f, this.scene.ui.fader.color.a);
			Assert.InRange(sleepiness.Value, expected - 0.6f, expected - 0.2f);
			Assert.Equal(100f, health.Value);
			Assert.True(Get<MoveAbility>().gameObject.activeSelf);
		}
		// From 50, a sleep started by the button refills sleepiness to 100.
		sleepiness.Value = 50f;
		Sleeps(sleep.button.onClick.Invoke, 100f);
		// At 5.02 nothing is pressed, so sleep must start on its own. The expected 34.99 instead
		// of 100 shows that this forced sleep restores only part of sleepiness.
		sleepiness.Value = 5.02f;
		Sleeps(() => { }, 34.99f);
	}

	[Fact]
	public void SprintScalesSpeedAndDrainsEndurance()
	{
		Play();
		SprintAbility sprint = Get<SprintAbility>();
		MoveAbility move = Get<MoveAbility>();
		Endurance endurance = Get<Endurance>();
		// Forward input is y in moveDirection, and the assertions below read it as movement along
		// world z.
		move.moveDirection = new Vector3(0f, 1f, 0f);
		// Sprint doubles the speed multiplier. One second then costs 5 endurance and covers 2
		// units of z, twice the 1 unit MovingTurnsAndClimbs sees without sprint.
		sprint.Enable();
		Assert.Equal(2f, move.speedMultiplyer);
		Run(1f, 0.1f);
		Assert.Equal(95f, endurance.Value, 0.001f);
		Assert.Equal(2f, this.player.transform.position.z, 0.001f);
		// Disabling sprint restores 1. Lowering endurance from 5 to 3 then drops the multiplier to
		// 0.5 even though sprint is off.
		sprint.Disable();
		Assert.Equal(1f, move.speedMultiplyer);
		endurance.Value = 5f;
		endurance.Value = 3f;
		Assert.Equal(0.5f, move.speedMultiplyer);
		// Sprinting on 0.05 endurance empties it, disables the sprint button and keeps the tired
		// 0.5 multiplier.
		sprint.Enable();
		endurance.Value = 0.05f;
		Run(0.2f, 0.1f);
		Assert.Equal(0f, endurance.Value);
		Assert.False(sprint.button.interactable);
		Assert.Equal(0.5f, move.speedMultiplyer);
		// Standing still for 1.5 s lets endurance recover enough to re-enable the button and bring
		// speed back to 1.
		move.moveDirection = Vector3.zero;
		Run(1.5f, 0.1f);
		Assert.True(sprint.button.interactable);
		Assert.Equal(1f, move.speedMultiplyer);
	}

	[Fact]
	public void MovingTurnsAndClimbs()
	{
		// The bug gets a WallMoveAbility that casts against every layer, a collider of its own and
		// a fall button. It starts at (5, 0, 0), facing a wall whose near face is at z 0.7 (centre
		// 0.8 minus half of 0.2).
		Bot bug = Bug(new Vector3(5f, 0f, 0f), Animal.Side.Neutral);
		WallMoveAbility wall = ExampleScene.Ability<WallMoveAbility>(bug);
		wall.raycastMask = -1;
		wall.gameObject.AddComponent<BoxCollider>();
		wall.buttonFall = ExampleScene.Object("Fall", this.scene.canvas, Vector3.zero);
		ExampleScene.Box("Wall", this.scene.root.transform, new Vector3(5f, 0.5f, 0.8f), new Vector3(2f, 2f, 0.2f), "Untagged");
		Play();
		MoveAbility move = Get<MoveAbility>();
		Transform body = this.player.transform;
		Animator animator = this.player.animator;
		move.moveDirection = new Vector3(0f, 1f, 0f);
		// frames of refreshTime: MoveAbility measures its speed per frame
		Run(1f, 0.1f);
		// Without sprint the player covers one unit per second.
		Assert.Equal(1f, body.position.z, 0.001f);
		Assert.True(animator.GetFloat("moveForward") > 0.9f);
		// Input along x turns the body to face +x, a yaw of 90 degrees, and the animator's rotate
		// parameter saturates at 1.
		move.moveDirection = new Vector3(1f, 0f, 0f);
		Run(1f, 0.1f);
		Assert.Equal(90f, body.eulerAngles.y, 0.01f);
		Assert.Equal(1f, animator.GetFloat("rotate"));
		// One 0.1 s frame of backward input after turning to +x moves the body 0.03 along -x.
		move.moveDirection = new Vector3(0f, -1f, 0f);
		Run(0.1f, 0.1f);
		Assert.Equal(-0.03f, body.position.x, 0.001f);
		// The climber keeps gravity off. Adding a deactivator turns gravity on, and removing it
		// turns gravity off again.
		Assert.False(bug.rb.useGravity);
		wall.AddDeactivator(this);
		Assert.True(bug.rb.useGravity);
		wall.RemoveDeactivator(this);
		Assert.False(bug.rb.useGravity);
		// Two seconds forward carry the bug onto the wall. The wall faces -z, so the bug's up
		// vector points towards -z, and the fall button shows.
		wall.moveDirection = new Vector3(0f, 1f, 0f);
		Run(2f);
		Assert.True(bug.transform.up.z < -0.5f);
		Assert.True(wall.buttonFall.activeSelf);
		// FallOff restores gravity, hides the button and levels the pitch back to 0.
		wall.FallOff();
		Assert.True(bug.rb.useGravity);
		Assert.False(wall.buttonFall.activeSelf);
		Assert.Equal(0f, bug.transform.eulerAngles.x, 0.01f);
		// At (5, 2, -3), away from any surface, gravity stays on; back at the start point it turns
		// off.
		bug.transform.position = new Vector3(5f, 2f, -3f);
		Run(0.1f);
		Assert.True(bug.rb.useGravity);
		bug.transform.position = new Vector3(5f, 0f, 0f);
		Run(0.1f);
		Assert.False(bug.rb.useGravity);
		// The table top is at y 1.5 (centre 0.75 plus half of 1.5). Starting there, the bug must
		// end below 1.45 after four seconds.
		ExampleScene.Box("Table", this.scene.root.transform, new Vector3(10f, 0.75f, -3f), new Vector3(2f, 1.5f, 2f), "Untagged");
		bug.transform.position = new Vector3(10f, 1.5f, -3f);
		Run(4f);
		Assert.True(bug.transform.position.y < 1.45f);
	}

	[Fact]
	public void SuperAttackNeedsAttackAndEnduranceVelosipedHurts()
	{
		// Scene for the attack: an enemy 3 ahead, an ally 0.3 to the side, a trigger box carrying
		// Velosiped at (3, 0, 3), and a small crumb box that is destroyed right after Play.
		Bot enemy = Bug(new Vector3(0f, 0f, 3f), Animal.Side.Enemie);
		Bot ally = Bug(new Vector3(0.3f, 0f, 0f), Animal.Side.Ally);
		Collider velosiped = ExampleScene.Box("Velosiped", this.scene.root.transform, new Vector3(3f, 0f, 3f), Vector3.one, "Untagged");
		velosiped.isTrigger = true;
		velosiped.gameObject.AddComponent<Velosiped>();
		Collider crumb = ExampleScene.Box("Crumb", this.scene.root.transform, new Vector3(0f, 0f, 0.2f), new Vector3(0.1f, 0.1f, 0.1f), "Untagged");
		Play();
		Object.Destroy(crumb.gameObject);
		SuperAttackAbility super = Get<SuperAttackAbility>();
		Endurance endurance = Get<Endurance>();
		Health health = enemy.GetAbility<Health>();
		// The super attack button stays hidden while the enemy is 3 away and shows once the enemy
		// is 0.5 in front.
		Assert.False(super.button.gameObject.activeSelf);
		enemy.transform.position = new Vector3(0f, 0f, 0.5f);
		Run(0.1f);
		Assert.True(super.button.gameObject.activeSelf);
		// Level 2 enters the damage sum below: 100 − 26 leaves the enemy at 74. The nearby ally
		// takes nothing, and the press costs 25 endurance.
		super.level = 2;
		super.button.onClick.Invoke();
		// 10 × 2.5 + 2 × 0.5
		Assert.Equal(74f, health.Value);
		Assert.Equal(100f, ally.GetAbility<Health>().Value);
		Assert.Equal(75f, endurance.Value);
		// With 20 endurance, below the 25 cost, the press does nothing.
		endurance.Value = 20f;
		super.button.onClick.Invoke();
		Assert.Equal(74f, health.Value);
		// Inside the Velosiped trigger the enemy loses 50, going from 74 to 24, and the player's
		// super attack switches off.
		enemy.transform.position = velosiped.transform.position;
		Run(0.1f);
		Assert.Equal(24f, health.Value);
		Assert.False(super.active);
	}
}

/*
 * Tests shop, skin, ability-upgrade, ad timing and scene-helper behaviour on the example scene
 * built by SceneTest, mainly by changing Money and PlayerPrefs and checking the Shown and Events
 * string lists. Shops builds a skins shop and an abilities shop under the scene root, and the shop
 * tests call it before anything else. Tests that use only the base scene wire what they need and
 * then call Play. Each case reads the scene's GameManager money, PlayerPrefs keys and the two
 * lists after each action.
 */
using System.Collections.Generic;
using System.IO;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : SceneTest
{
	SkinsShop skins;
	AbilitiesShop abilities;
	UpgradableAbility row;
	SkinShopItem[] items;

	/// <summary>
	/// Shorthand views over the shared lists and money, which the SceneTest constructor clears or
	/// resets before each test.
	/// </summary>
	List<string> Shown => GBNHZshow.Instance.shown;
	List<string> Events => LANRIDORFlurry.Instance.events;
	int Money => this.scene.gameManager.Money;

	/// <summary>
	/// Searches inactive children too (the true argument), and replaces the player's skin list so
	/// each test controls prices and bought flags.
	/// </summary>
	CustomizeAbillity Customize(params Customizable[] customizable)
	{
		CustomizeAbillity customize = this.player.GetComponentInChildren<CustomizeAbillity>(true);
		customize.customizable = customizable;
		return customize;
	}

	void Shops()
	{
		// Two skins to match the shop below: index 0 is already owned and index 1 costs 50, which
		// the skins test buys with 60 to leave 10.
		Customize(new Customizable { bought = true }, new Customizable { price = 50 });
		Transform shops = ExampleScene.Object("Shops", this.scene.root.transform, Vector3.zero).transform;
		this.skins = ExampleScene.Add<SkinsShop>("Skins", shops);
		this.skins.skins = new[] { new SkinsShop.Skin { name = "Brown", sprite = new Sprite(), maxValue = 2 }, new SkinsShop.Skin { name = "Gold", sprite = new Sprite() } };
		this.skins.pushSelectedSkinImages = new[] { this.scene.Image("Pushed", null) };
		SkinShopItem item = ExampleScene.Add<SkinShopItem>("Item", ExampleScene.Object("Items", shops, Vector3.zero).transform);
		item.shop = this.skins;
		item.customizable = new Customizable();
		item.priceText = ExampleScene.Add<Text>("Price", item.transform);
		item.stateText = ExampleScene.Add<Text>("State", item.transform);
		item.skinName = item.descriptionText = ExampleScene.Add<Text>("Name", item.transform);
		item.skinImage = item.gameObject.AddComponent<Image>();
		this.skins.templateSkin = item;
		this.abilities = ExampleScene.Add<AbilitiesShop>("Abilities", shops);
		this.abilities.buyableAbilities = new BuyableAbility[0];
		this.row = ExampleScene.Add<UpgradableAbility>("Row", this.abilities.transform);
		// Points the upgrade row at Satiety by full type name, which ties it to the
		// "Ability_Satiety_skin0_level" PlayerPrefs key checked later.
		this.row.abilityTypeName = typeof(Satiety).FullName;
		// Level 1 costs 10 and level 2 costs 20. With two prices and a bar of two tiles, level 2
		// is the cap.
		this.row.levelsPrices = new[] { 10, 20 };
		Bar bar = this.row.bar = ExampleScene.Add<Bar>("Bar", this.row.transform);
		bar.total = 2;
		bar.startBarTile = this.scene.Image("Tile", bar.transform);
		// Each of the two bar tiles gets an "On" child. The upgrade test reads the start tile's
		// child and the second tile's child (bar child 1) to check the fill.
		this.scene.Image("On", this.scene.Image("Tile", bar.transform).transform);
		this.scene.Image("On", bar.startBarTile.transform);
		this.row.buyButton = ExampleScene.Object("Buy", this.row.transform, Vector3.zero);
		this.row.priceText = ExampleScene.Add<Text>("Price", this.row.transform);
		// Standard error is redirected while the scene starts, so any error written during Play
		// fails the empty-log assertion. It is restored first so later output is not swallowed.
		TextWriter error = System.Console.Error, log = new StringWriter();
		System.Console.SetError(log);
		Play();
		System.Console.SetError(error);
		Assert.Empty(log.ToString());
		// Collects every item under the Items parent, the template included, and the skins test
		// expects one item per skin.
		this.items = item.transform.parent.GetComponentsInChildren<SkinShopItem>();
	}

	[Fact]
	public void UpgradeRaisesLevelRefillsAndHidesAtCap()
	{
		Satiety satiety = this.player.GetComponentInChildren<Satiety>(true);
		satiety.perLevelMaxValues = new[] { 100f, 150f, 200f };
		Shops();
		// Worked money: 25 minus the level-1 price of 10 leaves 15. Then 15 is below the level-2
		// price of 20, so the second upgrade fails, and adding 5 makes the third succeed at 0.
		this.scene.gameManager.AddMoney(25);
		satiety.Value = 50f;
		this.abilities.Upgrade(0);
		Assert.Equal(new[] { 1, 15, 1 }, new[] { satiety.level, Money, PlayerPrefs.GetInt("Ability_Satiety_skin0_level") });
		// The value 50 is refilled to the level-1 maximum of 150 from perLevelMaxValues, not
		// raised by the difference.
		Assert.Equal(150f, satiety.Value);
		Assert.Equal(new[] { "upgrade" }, Shown);
		Assert.Contains("Upgraded Satiety ability to 1 level", Events);
		Assert.Equal(1, this.row.bar.Fill);
		Assert.True(this.row.bar.startBarTile.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(this.row.bar.transform.GetChild(1).GetChild(0).gameObject.activeSelf);
		// After level 1 the price text shows the next price, 20.
		Assert.Equal("20", this.row.priceText.text);
		this.abilities.Upgrade(0);
		Assert.Equal(new[] { 1, 15 }, new[] { satiety.level, Money });
		Assert.Contains("Tried to upgrade Satiety ability", Events);
		this.scene.gameManager.AddMoney(5);
		this.abilities.Upgrade(0);
		Assert.Equal(new[] { 2, 0 }, new[] { satiety.level, Money });
		Assert.Equal(200f, satiety.Value);
		// At the last level the buy button and price text are hidden.
		Assert.False(this.row.buyButton.activeSelf);
		Assert.False(this.row.priceText.gameObject.activeSelf);
	}

	[Fact]
	public void SkinsShopBuysAndSelects()
	{
		Shops();
		Assert.Equal(2, this.items.Length);
		Assert.Same(this.skins.skins[1].sprite, this.items[1].skinImage.sprite);
		Assert.Equal("50", this.items[1].priceText.text);
		// With no money, selecting the unowned Gold skin only logs an attempt and leaves skin 0
		// selected.
		this.items[1].Select();
		Assert.Contains("Tried to buy Gold skin", Events);
		Assert.Equal(0, this.skins.customize.selected);
		this.scene.gameManager.AddMoney(60);
		this.items[1].Select();
		Assert.Equal(10, Money);
		Assert.Equal(new[] { "buyitem" }, Shown);
		Assert.Contains("Bought Gold skin", Events);
		Assert.Equal(1, PlayerPrefs.GetInt("Customizable_CustomizeAbillity_1_bought"));
		Assert.Equal(1, PlayerPrefs.GetInt("Customizable_CustomizeAbillity_selected"));
		Assert.False(this.items[1].priceText.gameObject.activeSelf);
		Assert.Same(this.skins.skins[1].sprite, this.skins.pushSelectedSkinImages[0].sprite);
		Assert.Equal(new[] { "Select", "Selected" }, new[] { this.items[0].stateText.text, this.items[1].stateText.text });
		// Reselecting an owned skin costs nothing, so money stays at 10.
		this.items[0].Select();
		Assert.Equal(new[] { 0, 10 }, new[] { this.skins.customize.selected, Money });
		Assert.Equal(new[] { "Selected", "Select" }, new[] { this.items[0].stateText.text, this.items[1].stateText.text });
		Assert.Same(this.skins.skins[0].sprite, this.skins.pushSelectedSkinImages[0].sprite);
	}

	[Fact]
	public void CustomizeLoadsSwapsAndBuys()
	{
		GameObject skin = new GameObject("Skin");
		skin.SetActive(false);
		skin.AddComponent<MeshRenderer>();
		skin.AddComponent<Animator>();
		Material m0 = new Material(), m2 = new Material();
		CustomizeAbillity customize = Customize(new Customizable { changeMaterial = true, material = m0 }, new Customizable { changeModel = true, model = Engine.Prefab(skin) }, new Customizable { price = 5, changeMaterial = true, material = m2 });
		// Preset prefs make skin 1 both selected and bought before start, so loading must restore
		// them rather than fall back to defaults.
		PlayerPrefs.SetInt("Customizable_CustomizeAbillity_selected", 1);
		PlayerPrefs.SetInt("Customizable_CustomizeAbillity_1_bought", 1);
		GameObject model = customize.startModel;
		Play();
		Assert.Equal(1, customize.selected);
		Assert.True(customize.customizable[1].bought);
		Assert.False(customize.customizable[2].bought);
		// A destroyed Unity object compares as false, so this checks that the original model was
		// replaced by a clone of the skin prefab.
		Assert.False(model);
		Assert.Equal("Skin(Clone)", customize.startModel.name);
		Assert.Same(this.player.transform, customize.startModel.transform.parent);
		Assert.Same(customize.startModel.GetComponent<Animator>(), this.player.animator);
		// Skin 2 costs 5, so the first buy fails at 0 money and the second succeeds, leaving 0.
		Assert.False(customize.BuyCustom(2));
		this.scene.gameManager.AddMoney(5);
		Assert.True(customize.BuyCustom(2));
		Assert.Equal(new[] { 2, 0, 1 }, new[] { customize.selected, Money, PlayerPrefs.GetInt("Customizable_CustomizeAbillity_2_bought") });
		Assert.Same(m2, customize.startModel.GetComponent<Renderer>().sharedMaterial);
		customize.SetCustom(0);
		Assert.Same(m0, customize.startModel.GetComponent<Renderer>().sharedMaterial);
	}

	[Fact]
	public void OtherAnimalTakesRandomSkinAndSwitchesAnimator()
	{
		GameObject body = ExampleScene.Object("Beetle", this.scene.root.transform, new Vector3(3f, 0f, 3f));
		Animator[] animators = { ExampleScene.Add<Animator>("A", body.transform), ExampleScene.Add<Animator>("B", body.transform), ExampleScene.Add<Animator>("C", body.transform) };
		Animal animal = body.AddComponent<Animal>();
		CustomizeModelAbility customize = ExampleScene.Add<CustomizeModelAbility>("Customize", body.transform);
		customize.animators = animators;
		customize.customizable = new[] { new Customizable(), new Customizable(), new Customizable() };
		Play();
		int s = customize.selected;
		// The test expects the random pick never to be index 0 among three choices, and expects
		// only the chosen animator's object to be active.
		Assert.NotEqual(0, s);
		Assert.Same(animators[s], animal.animator);
		Assert.Equal(new[] { s == 0, s == 1, s == 2 }, System.Array.ConvertAll(animators, a => a.gameObject.activeSelf));
		// This ability keeps its choice out of PlayerPrefs.
		Assert.False(PlayerPrefs.HasKey("Customizable_CustomizeModelAbility_selected"));
		customize.SetCustom(0);
		Assert.Same(animators[0], animal.animator);
		Assert.True(animators[0].gameObject.activeSelf);
		Assert.False(animators[s].gameObject.activeSelf);
	}

	[Fact]
	public void TimedAdsOutsideLevelZeroAfterQuietTime()
	{
		AdsControl.lastFreeModeAds = 0f;
		Play();
		// On level 0, 151 seconds pass without any ad shown.
		Run(151f, 1f);
		Assert.Empty(Shown);
		Application.LoadLevel(1);
		ExampleScene s = ExampleScene.Build();
		s.botManager.maxBots = 0;
		s.missions.gameObject.SetActive(false);
		s.root.SetActive(true);
		// On level 1 nothing shows while missions are disabled. After re-enabling and taking
		// damage, nothing shows by 9.5 seconds, and "missiontrigger2" appears within the next
		// second.
		Run(2f, 1f);
		Assert.Empty(Shown);
		s.missions.gameObject.SetActive(true);
		s.player.GetAbility<Health>().ApplyDamage(1f, false);
		Run(9.5f, 0.5f);
		Assert.Empty(Shown);
		Run(1f, 0.5f);
		Assert.Equal(new[] { "missiontrigger2" }, Shown);
		Assert.Equal(AdsControl.lastFreeModeAds + "\n", s.ads.timerLog.text);
		// With time scale zero, the 5-second delayed ad still appears between 4.5 and 5.5 seconds
		// of stepped frames.
		Time.timeScale = 0f;
		s.ads.ShowDelayedAds(5f);
		Run(4.5f, 0.5f);
		Assert.Single(Shown);
		Run(1f, 0.5f);
		Assert.Equal(2, Shown.Count);
		// After that ad, 143 more seconds bring none, and the next 2 seconds bring a third.
		Run(143f, 1f);
		Assert.Equal(2, Shown.Count);
		Run(2f, 1f);
		Assert.Equal(3, Shown.Count);
	}

	[Fact]
	public void DayAndNightCyclesLight()
	{
		Play();
		Run(240f, 1f);
		// Expected curve: at t=0 exposure is 0.8+0.3 = 1.1, at t=360 it is 0.5, and it repeats
		// every 720 seconds.
		float exposure = 0.8f + 0.3f * Mathf.Cos(Time.time * Mathf.PI / 360f);
		Assert.Equal(exposure, RenderSettings.skybox.GetFloat("_Exposure"), 4);
		Assert.Equal(exposure, RenderSettings.ambientIntensity, 4);
	}

	[Fact]
	public void ChangeCamCyclesAndWraps()
	{
		CamChanger changer = ExampleScene.Add<CamChanger>("Cams", this.scene.root.transform);
		changer.cams = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			changer.cams[i] = ExampleScene.Object("Cam", changer.transform, Vector3.zero);
		}
		Play();
		Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(changer.cams, c => c.activeSelf));
		changer.ChangeCam();
		Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(changer.cams, c => c.activeSelf));
		changer.ChangeCam();
		changer.ChangeCam();
		// Three calls from camera 0 land back on camera 0.
		Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(changer.cams, c => c.activeSelf));
	}

	[Fact]
	public void HelpersPulseEnableAndLift()
	{
		Transform root = this.scene.root.transform;
		Text text = ExampleScene.Add<Text>("Tap", root);
		text.color = Color.red;
		ColorTweener tweener = text.gameObject.AddComponent<ColorTweener>();
		tweener.text = text;
		tweener.speed = 2f;
		EnableMeshCollider enabler = ExampleScene.Add<EnableMeshCollider>("Enabler", root);
		enabler.meshCollider = new List<MeshCollider> { enabler.gameObject.AddComponent<MeshCollider>(), enabler.gameObject.AddComponent<MeshCollider>() };
		enabler.meshCollider.ForEach(c => c.enabled = false);
		GameObject key = ExampleScene.Object("Key", root, Vector3.zero);
		Satiety satiety = this.player.GetComponentInChildren<Satiety>(true);
		key.AddComponent<AbilityDelayedDeactivator>().parent = satiety;
		Play();
		Time.timeScale = 0f;
		satiety.AddDeactivator(key);
		Assert.Equal(new List<bool> { true, false }, enabler.meshCollider.ConvertAll(c => c.enabled));
		Run(1f);
		// The alpha pulses with unscaled real time at speed 2, so it moves while time scale is
		// zero. Red is left at 1.
		Assert.Equal((1f + Mathf.Cos(Time.realtimeSinceStartup * 2f)) / 2f, text.color.a, 4);
		Assert.Equal(1f, text.color.r);
		// After one second both colliders are enabled and the enabler still exists. After 1.1 more
		// seconds the enabler object is destroyed.
		Assert.True(enabler.meshCollider[1].enabled && enabler);
		Run(1.1f);
		Assert.False(enabler);
		// Satiety stays inactive while the deactivator key exists, and comes back once the key is
		// destroyed.
		Assert.False(satiety.active);
		Object.Destroy(key);
		Run(0.1f);
		Assert.True(satiety.active);
	}

	[Fact]
	public void LoseScreenWaitsAndMissionCompletesAtGoal()
	{
		Mission mission = this.scene.missions.missions[0];
		mission.goal = 2;
		Play();
		this.scene.gameManager.DelayedLose();
		// The lose screen appears between 1.9 and 2.1 seconds after DelayedLose.
		Run(1.9f);
		Assert.False(this.scene.gameManager.loseScreen.activeSelf);
		Run(0.2f);
		Assert.True(this.scene.gameManager.loseScreen.activeSelf);
		Mission.Progress(TaskType.GrowCockroach, 1);
		Assert.False(mission.completed);
		Mission.Progress(TaskType.GrowCockroach, 1);
		// A third step past the goal of 2 leaves progress at 2, so progress is capped at the goal.
		Mission.Progress(TaskType.GrowCockroach, 1);
		Assert.Equal(2, mission.progress);
		Assert.True(mission.completed);
	}
}

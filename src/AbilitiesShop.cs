/*
 * Shop screen that loads, shows and sells per-skin ability levels and bought flags, all stored in
 * PlayerPrefs. On enable it rebinds each UpgradableAbility child to the player's ability, reads
 * the selected skin from SkinsShop, loads saved values and redraws. Upgrade spends currency
 * through the game manager for the next level, raises the level and saves every entry.
 * UpdateScreen also runs every frame to refresh bars, prices and buy buttons. Keys combine the
 * ability's full type name with the selected skin index, so each skin keeps its own progress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BuyableAbility
{
	public Ability ability;

	public GameObject container;

	public int price;

	public bool bought;

	public Text priceText;
}

public class AbilitiesShop : MonoBehaviour
{
	private static AbilitiesShop instance;

	public bool baseUpgrade;

	public bool perSkinAbilityUpgrade = false;

	public BuyableAbility[] buyableAbilities;

	public UpgradableAbility[] upgradableAbilities;

	public StatAbility[] stats;

	private SkinsShop.Skin skin;

	private int selectedSkin;

	public static AbilitiesShop Instance
	{
		get
		{
			if (AbilitiesShop.instance == null)
			{
				AbilitiesShop.instance = UnityEngine.Object.FindObjectOfType<AbilitiesShop>();
			}
			return AbilitiesShop.instance;
		}
	}

	private void Awake()
	{
		this.Initialize();
	}

	private void Initialize()
	{
		// Includes inactive children (true), so hidden upgrade rows are bound too; the array is
		// replaced on every call, overwriting any Inspector assignment.
		this.upgradableAbilities = base.GetComponentsInChildren<UpgradableAbility>(true);
		foreach (UpgradableAbility upgradableAbility in this.upgradableAbilities)
		{
			// Awake finds the player's ability by its stored type name; it has to run before
			// LoadPlayerPrefs reads upgradableAbility.ability.
			upgradableAbility.Awake();
			upgradableAbility.bar.Initialize();
		}
	}

	private void OnEnable()
	{
		this.Initialize();
		SkinsShop skinsShop = SkinsShop.Instance;
		this.selectedSkin = skinsShop.selectedSkin;
		this.skin = skinsShop.skins[this.selectedSkin];
		this.LoadPlayerPrefs();
		this.UpdateScreen();
	}

	public void Start()
	{
		this.OnEnable();
		this.LoadPlayerPrefs();
		this.UpdateScreen();
	}

	private string AbilityName(Ability ability, int skin)
	{
		// The skin parameter is ignored and the key always uses selectedSkin, e.g.
		// "Ability_Health_skin2" for a Health ability while skin 2 is selected.
		return "Ability_" + ability.GetType().FullName + "_skin" + this.selectedSkin;
	}

	private void LoadPlayerPrefs()
	{
		// With baseUpgrade, stored levels are relative to the skin's minValue: a saved 2 on a skin
		// with minValue 3 loads as level 5, and SavePlayerPrefs subtracts the same offset.
		int deltaLevel = (!this.baseUpgrade) ? 0 : this.skin.minValue;
		foreach (UpgradableAbility upgradableAbility in this.upgradableAbilities)
		{
			if (upgradableAbility.ability == null)
			{
				upgradableAbility.Awake();
			}
			// A missing key reads as 0, so an unsaved skin starts at deltaLevel.
			int savedLevel = PlayerPrefs.GetInt(this.AbilityName(upgradableAbility.ability, this.selectedSkin) + "_level");
			upgradableAbility.ability.level = savedLevel + deltaLevel;
			upgradableAbility.ability.UpdateLevel();
		}
		foreach (BuyableAbility buyableAbility in this.buyableAbilities)
		{
			buyableAbility.bought = (PlayerPrefs.GetInt(this.AbilityName(buyableAbility.ability, this.selectedSkin) + "_bought") != 0);
			if (!buyableAbility.bought)
			{
				// Unbought abilities get this shop registered as a deactivator.
				buyableAbility.ability.AddDeactivator(this);
			}
		}
	}

	private void SavePlayerPrefs()
	{
		int deltaLevel = (!this.baseUpgrade) ? 0 : this.skin.minValue;
		foreach (UpgradableAbility upgradableAbility in this.upgradableAbilities)
		{
			PlayerPrefs.SetInt(this.AbilityName(upgradableAbility.ability, this.selectedSkin) + "_level", upgradableAbility.ability.level - deltaLevel);
		}
		foreach (BuyableAbility buyableAbility in this.buyableAbilities)
		{
			PlayerPrefs.SetInt(this.AbilityName(buyableAbility.ability, this.selectedSkin) + "_bought", (!buyableAbility.bought) ? 0 : 1);
		}
	}

	public void Upgrade(int index)
	{
		UpgradableAbility upgradableAbility = this.upgradableAbilities[index];
		Ability ability = upgradableAbility.ability;
		// The cap here is always skin.maxValue, while UpdateScreen uses levelsPrices.Length when
		// baseUpgrade is false.
		if (ability.level < this.skin.maxValue)
		{
			int level = ability.level;
			// The price is indexed by the current level, so level 0 pays levelsPrices[0]; if Buy
			// returns false the level stays unchanged.
			if (LANRIDOR.GameManager.Instance.Buy(upgradableAbility.levelsPrices[level]))
			{
				ability.level++;
				ability.UpdateLevel();
				StatAbility statAbility = ability as StatAbility;
				if (statAbility != null)
				{
					statAbility.UpdateToMaxValue();
				}
				this.SavePlayerPrefs();
				GBNHZshow.Instance.Show("upgrade");
				LANRIDORFlurry.Instance.pSetEventStr("Upgraded " + ability.GetType().FullName + " ability to " + ability.level + " level");
			}
			else
			{
				LANRIDORFlurry.Instance.pSetEventStr("Tried to upgrade " + ability.GetType().FullName + " ability");
			}
		}
		this.UpdateScreen();
	}

	private void Update()
	{
		this.UpdateScreen();
	}

	private void UpdateScreen()
	{
		foreach (UpgradableAbility upgradableAbility in this.upgradableAbilities)
		{
			Ability ability = upgradableAbility.ability;
			upgradableAbility.bar.Fill = ability.level;
			// Without baseUpgrade the bar has one step per price, e.g. 5 prices give 5 steps; with
			// it the skin's maxValue is the length.
			upgradableAbility.bar.MaxValue = ((!this.baseUpgrade) ? upgradableAbility.levelsPrices.Length : this.skin.maxValue);
			if (ability.level >= ((!this.baseUpgrade) ? upgradableAbility.levelsPrices.Length : this.skin.maxValue))
			{
				// At the cap the button and price are hidden, and levelsPrices[ability.level]
				// below is not read.
				upgradableAbility.buyButton.SetActive(false);
				upgradableAbility.priceText.gameObject.SetActive(false);
			}
			else
			{
				upgradableAbility.buyButton.SetActive(true);
				upgradableAbility.priceText.gameObject.SetActive(true);
				upgradableAbility.priceText.text = upgradableAbility.levelsPrices[ability.level].ToString();
			}
		}
	}
}

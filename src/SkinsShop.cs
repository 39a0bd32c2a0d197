/*
 * Skin shop that builds one SkinShopItem for each customizable entry of the player's
 * CustomizeAbillity, cloning the template for every entry after the first. SelectSkin applies an
 * owned skin directly; otherwise it tries to buy it and, on success, marks the row bought and
 * applies it. In every case it relabels all rows and marks the requested index as selected.
 * AbilitiesShop reads selectedSkin to key per-skin ability progress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkinsShop : MonoBehaviour
{
	[Serializable]
	public class Skin
	{
		public Sprite sprite;

		public string name;

		public string description;

		public int minValue;

		public int maxValue;
	}

	private static SkinsShop instance;

	public SkinsShop.Skin[] skins;

	public CustomizeAbillity customize;

	public SkinShopItem templateSkin;

	private SkinShopItem[] skinsItems;

	public int selectedSkin;

	public Image[] pushSelectedSkinImages;

	public static SkinsShop Instance
	{
		get
		{
			if (SkinsShop.instance == null)
			{
				SkinsShop.instance = UnityEngine.Object.FindObjectOfType<SkinsShop>();
			}
			return SkinsShop.instance;
		}
	}

	public void Awake()
	{
		// Claims the static instance even if another one was already cached.
		if (SkinsShop.instance != this)
		{
			SkinsShop.instance = this;
		}
		this.customize = Player.Instance.GetAbility<CustomizeAbillity>();
		Transform parent = this.templateSkin.transform.parent;
		this.templateSkin.skin = this.skins[0];
		this.templateSkin.price = this.customize.customizable[0].price;
		// Rows are built only once per component.
		if (this.skinsItems == null)
		{
			this.skinsItems = new SkinShopItem[this.customize.customizable.Length];
			this.skinsItems[0] = this.templateSkin;
			for (int i = 1; i < this.customize.customizable.Length; i++)
			{
				Customizable customizable = this.customize.customizable[i];
				this.skinsItems[i] = UnityEngine.Object.Instantiate<SkinShopItem>(this.templateSkin);
				this.skinsItems[i].transform.parent = parent;
				this.skinsItems[i].transform.localScale = this.templateSkin.transform.localScale;
				// skins and customizable entries are matched by index, so skins needs at least as
				// many entries.
				this.skinsItems[i].skin = this.skins[i];
				this.skinsItems[i].customizable = customizable;
				this.skinsItems[i].index = i;
			}
		}
		this.Start();
	}

	private void Start()
	{
		this.SelectSkin(this.customize.selected);
	}

	private void Update()
	{
	}

	public void SelectSkin(int index)
	{
		if (this.customize.customizable[index].bought)
		{
			this.selectedSkin = index;
			this.customize.SetCustom(this.selectedSkin);
			foreach (Image image in this.pushSelectedSkinImages)
			{
				image.sprite = this.skins[this.selectedSkin].sprite;
			}
		}
		else if (this.customize.BuyCustom(index))
		{
			this.skinsItems[index].Bought = true;
			this.skinsItems[index].priceText.gameObject.SetActive(false);
			this.selectedSkin = index;
			this.customize.SetCustom(this.selectedSkin);
			foreach (Image image in this.pushSelectedSkinImages)
			{
				image.sprite = this.skins[this.selectedSkin].sprite;
			}
			// Calls itself again with the same index after the purchase; if the entry is now
			// bought, it takes the owned branch.
			this.SelectSkin(index);
			GBNHZshow.Instance.Show("buyitem");
			LANRIDORFlurry.Instance.pSetEventStr("Bought " + this.skins[this.selectedSkin].name + " skin");
		}
		else
		{
			LANRIDORFlurry.Instance.pSetEventStr("Tried to buy " + this.skins[index].name + " skin");
		}
		foreach (SkinShopItem skinShopItem in this.skinsItems)
		{
			skinShopItem.stateText.text = "Select";
		}
		// This also runs after a failed purchase, so the unbought row reads Selected while
		// selectedSkin keeps its old value.
		this.skinsItems[index].stateText.text = "Selected";
	}
}

/*
 * UI row for one skin, filled from its skin data and customizable entry, that forwards clicks to
 * the shop; Bought switches between showing the price and the state text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinShopItem : MonoBehaviour
{
	public Text priceText;

	public Text stateText;

	public Text skinName;

	public Text descriptionText;

	public Image skinImage;

	public Outline selectedOutline;

	public int price;

	public int index;

	public SkinsShop.Skin skin;

	public Customizable customizable;

	public SkinsShop shop;

	public bool Bought
	{
		set
		{
			this.priceText.gameObject.SetActive(!value);
			this.stateText.gameObject.SetActive(value);
		}
	}

	private void Start()
	{
		this.Initialize();
	}

	private void Initialize()
	{
		this.priceText.text = this.customizable.price.ToString();
		// Index 0 always shows as bought, whatever the stored flag says.
		this.Bought = ((this.index == 0) || this.customizable.bought);
		this.skinImage.sprite = this.skin.sprite;
		this.skinName.text = this.skin.name;
		this.descriptionText.text = this.skin.description;
	}

	public void Select()
	{
		this.shop.SelectSkin(this.index);
	}
}

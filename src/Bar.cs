/*
 * Drives a segmented UI bar of total tiles, either by toggling each tile's child image or by
 * stretching one tiled image's width. Initialize runs once, from Awake or earlier from a caller.
 * It collects the tile backgrounds, taking startBarTile and its siblings by index, and the first
 * child of each. Fill and MaxValue use those arrays, so set them only after Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour
{
	public Type type;

	[SerializeField]
	int fill;
	[SerializeField]
	int maxValue;

	public int total = 10;
	public Image startBarTile;
	public Image onTiles;

	public Sprite availableSprite;
	public Color availableColor;
	public Sprite unavailableSprite;
	public Color unavailableColor;

	Image[] backgrounds;
	Image[] childsBgs;

	Vector2 originSize;
	Rect originRect;

	bool initialized;

	public int Fill
	{
		get
		{
			return fill;
		}
		set
		{
			fill = value; 
			switch (type)
			{
				case Type.LayoutGroup:
					for (int i = 0; i < childsBgs.Length; i++)
					{
						childsBgs[i].gameObject.SetActive(i < fill);
					}
					break;

				case Type.Tiled:
					Vector2 size = originSize;
					// Width scales with fill/total: with originSize.x 200, total 10 and fill 3,
					// the width is 600 / 10 = 60.
					size.x = originSize.x * fill / total;
					onTiles.rectTransform.sizeDelta = size;
					break;
			}
		}
	}

	public int MaxValue
	{
		get
		{
			return maxValue;
		}
		set
		{
			maxValue = value;

			// Tiles below maxValue get the available look and the rest the unavailable one; this
			// is skipped when no unavailable sprite is set.
			if (unavailableSprite != null)
			{
				for (int i = 0; i < maxValue; i++)
				{
					backgrounds[i].sprite = availableSprite;
					backgrounds[i].color = availableColor;
				}

				for (int i = maxValue; i < backgrounds.Length; i++)
				{
					backgrounds[i].sprite = unavailableSprite;
					backgrounds[i].color = unavailableColor;
				}
			}
		}
	}

	void Awake()
	{
		Initialize();
	}

	public void Initialize()
	{
		if (!initialized)
		{
			if (type == Type.Tiled)
			{
				originSize = onTiles.rectTransform.sizeDelta;
			}

			// Find all backgrounds and childs
			//home->background->HP->bg box->childs
			backgrounds = new Image[total];

			backgrounds[0] = startBarTile;
			for (int i = 1; i < total; i++)
			{
				backgrounds[i] = startBarTile.transform.parent.GetChild(i).GetComponent<Image>();
			}

			childsBgs = new Image[total];
			for (int i = 0; i < childsBgs.Length; i++)
			{
				childsBgs[i] = backgrounds[i].transform.GetChild(0).GetComponent<Image>();
			}

			Fill = 0;
			MaxValue = childsBgs.Length;

			initialized = true;
		}
	}

	public enum Type
	{
		LayoutGroup, Tiled
	}
}

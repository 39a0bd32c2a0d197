/*
 * A bar whose FillAmount reads and writes its fill image's fillAmount, with an icon image beside
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
	public Image icon;

	public Image fill;

	public float FillAmount
	{
		get
		{
			return this.fill.fillAmount;
		}
		set
		{
			this.fill.fillAmount = value;
		}
	}
}

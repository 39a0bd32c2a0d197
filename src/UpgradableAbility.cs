/*
 * Shop row that binds to a player ability by its full type name. OnValidate records that name from
 * the ability assigned in the editor, so Awake can find the runtime instance; without a match,
 * ability keeps its previous value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpgradableAbility : MonoBehaviour
{
	public string abilityTypeName;

	public Ability ability;

	public GameObject buyButton;

	public int[] levelsPrices;

	public Bar bar;

	public Text priceText;

	private void OnValidate()
	{
		if (this.ability != null)
		{
			this.abilityTypeName = this.ability.GetType().FullName;
		}
	}

	public void Awake()
	{
		foreach (Ability candidate in Player.Instance.abilities)
		{
			string fullName = candidate.GetType().FullName;
			if (string.Equals(fullName, this.abilityTypeName))
			{
				this.ability = candidate;
				break;
			}
		}
	}
}

/*
 * CheckItem activates the ability when a Home-tagged object is in reach, and remembers it as home.
 * Act spawns childPrefab at home and links the child to this maker and to the home. It then counts
 * and saves the child. Finally it adds the child as a deactivator, so the ability stays off until
 * something removes that key.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes a child at home; the maker waits until the child grows up.
/// </summary>
public class MakeChildAbility : ActiveAbility
{
	public PlayerTriggerCollider triggerCollider;

	public GameObject childPrefab;

	public ProgressBar childsTimerBar;

	public int childsCount;

	private Transform home;

	private List<ChildAbility> children = new List<ChildAbility>();

	protected override void Start()
	{
		base.Start();
		this.childsCount = PlayerPrefs.GetInt("childsCount");
		this.triggerCollider.itemCheckers.Add(this);
	}

	public override bool CheckItem(GameObject item)
	{
		if (item.CompareTag("Home"))
		{
			this.home = item.transform;
			base.AddActivator(item);
			return true;
		}
		return false;
	}

	public override void Act()
	{
		base.Act();
		GameObject child = UnityEngine.Object.Instantiate<GameObject>(this.childPrefab, this.home.position, this.home.rotation);
		ChildAbility childAbility = child.GetComponent<Animal>().GetAbility<ChildAbility>();
		childAbility.parent = this;
		childAbility.home = this.home;
		// A random recruited ally becomes the mother; with no allies, RandomItem gives null and
		// the field is left unset.
		AllyAbility female = base.GetAbility<GetAllysAbility>().allies.RandomItem();
		if (female != null)
		{
			childAbility.parentFemale = female.animal;
		}
		this.children.Add(childAbility);
		this.childsCount++;
		PlayerPrefs.SetInt("childsCount", this.childsCount);
		// The child itself is the key, so only removing that child turns the ability back on.
		base.AddDeactivator(childAbility);
	}

	public void AllDie()
	{
		foreach (ChildAbility child in this.children)
		{
			if (child != null && !child.grown)
			{
				// 9999 damage is meant to kill outright. The null check skips children that were
				// already destroyed, and grown ones are spared.
				child.GetAbility<Health>().ApplyDamage(9999f, false);
			}
		}
	}
}

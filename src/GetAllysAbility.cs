/*
 * Recruits animals that can become allies. An animal counts when its AllyAbility is active and not
 * yet an ally; CheckItem offers the button for it. Act turns each such animal in reach into an
 * ally of this animal and keeps it in allies. Only the count is saved in PlayerPrefs, so the list
 * starts empty on each run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The leader's: recruits the animals in its trigger that can become allies.
/// </summary>
public class GetAllysAbility : ActiveAbility
{
	public PlayerTriggerCollider triggerCollider;

	public List<AllyAbility> allies = new List<AllyAbility>();

	public int alliesCount;

	protected override void Start()
	{
		base.Start();
		this.alliesCount = PlayerPrefs.GetInt("alliesCount");
		this.triggerCollider.itemCheckers.Add(this);
	}

	private AllyAbility Recruit(GameObject item)
	{
		Animal animal = (item != null) ? item.GetComponent<Animal>() : null;
		AllyAbility ally = (animal != null) ? animal.GetAbility<AllyAbility>() : null;
		return (ally != null && !ally.isAlly && ally.active) ? ally : null;
	}

	public override bool CheckItem(GameObject item)
	{
		if (this.Recruit(item) != null)
		{
			base.AddActivator(item);
			return true;
		}
		return false;
	}

	public override void Act()
	{
		base.Act();
		foreach (GameObject item in this.triggerCollider.collidedObjects)
		{
			AllyAbility ally = this.Recruit(item);
			if (ally != null)
			{
				ally.SetAlly(this.animal);
				this.allies.Add(ally);
				this.alliesCount++;
				// Recruited items drop their activator, so the button hides once no recruit is
				// left in reach.
				base.RemoveActivator(item);
			}
		}
		PlayerPrefs.SetInt("alliesCount", this.alliesCount);
	}
}

/*
 * Lets a predator eat animals of another side once they are dead. The trigger collider passes
 * items to CheckItem: dead prey is tagged food and handed to the eat ability, while living prey
 * with Health goes into a watch list. Each Act tick rechecks that list and hands over any prey
 * that has died, also to the grab ability if there is one. UncheckItem drops the prey from the
 * list and clears food when the eat ability loses that activator.
 */
using UnityEngine;

public class PredatorAbility : PassiveAbility
{
	public PlayerTriggerCollider triggerCollider;

	private EatAbility eatAbility;

	private GrabAbility grabAbility;

	public bool playerCanMoveAnimals;

	private System.Collections.Generic.List<Health> itemsToCheck;

	protected override void Start()
	{
		base.Start();
		this.eatAbility = this.animal.GetAbility<EatAbility>();
		this.grabAbility = this.GetAbility<GrabAbility>();
		this.triggerCollider.itemCheckers.Add(this);
		this.itemsToCheck = new System.Collections.Generic.List<Health>();
	}

	public override void Act()
	{
		base.Act();
		foreach (Health health in this.itemsToCheck)
		{
			if (health != null)
			{
				if (health.Value == 0f)
				{
					Animal animal = health.animal;
					animal.tag = "food";
					this.eatAbility.food = Food.Check(animal.gameObject);
					this.eatAbility.CheckItem(animal.gameObject);
					if (this.grabAbility != null)
					{
						this.grabAbility.CheckItem(animal.gameObject);
					}
				}
			}
			else
			{
				// Removing inside foreach would break the enumerator, so the loop stops after one
				// removal; other null entries are pruned on later ticks.
				this.itemsToCheck.Remove(health);
				break;
			}
		}
	}

	public override bool CheckItem(GameObject item)
	{
		Animal prey = item.GetComponentInChildren<Animal>(true);
		if (prey != null && prey.side != this.animal.side)
		{
			Health health = prey.GetAbility<Health>();
			if (health != null)
			{
				if (health.Value == 0f)
				{
					prey.tag = "food";
					this.eatAbility.food = Food.Check(item);
					this.eatAbility.CheckItem(item);
					return true;
				}
				this.itemsToCheck.Add(health);
			}
		}
		return false;
	}

	public override void UncheckItem(GameObject item)
	{
		base.UncheckItem(item);
		Animal prey = item.GetComponentInChildren<Animal>(true);
		if (prey != null)
		{
			this.itemsToCheck.Remove(prey.GetAbility<Health>());
		}
		if (this.eatAbility.RemoveActivator(item))
		{
			this.eatAbility.food = null;
		}
	}
}

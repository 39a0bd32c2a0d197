/*
 * The basic hit. Start registers the ability with the trigger's itemCheckers, so CheckItem sees
 * what enters the reach and adds an activator for animals of another side. Act plays the attack
 * trigger and damages every such animal that is in reach at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The basic hit, offered while an animal of another side is in reach.
/// </summary>
public class AttackAbility : ActiveAbility
{
	public PlayerTriggerCollider triggerCollider;

	public float damage = 10f;

	public Image enemyHealthBar;

	protected override void Start()
	{
		base.Start();
		// triggerCollider must be set before Start runs, or this line fails.
		this.triggerCollider.itemCheckers.Add(this);
	}

	private Animal Enemy(GameObject item)
	{
		Animal animal = (item != null) ? item.GetComponent<Animal>() : null;
		return (animal != null && animal.side != this.animal.side) ? animal : null;
	}

	public override bool CheckItem(GameObject item)
	{
		if (this.Enemy(item) != null)
		{
			base.AddActivator(item);
			return true;
		}
		return false;
	}

	public override void Act()
	{
		base.Act();
		this.animal.animator.SetTrigger("attack");
		foreach (GameObject item in this.triggerCollider.collidedObjects)
		{
			Animal enemy = this.Enemy(item);
			Health health = (enemy != null) ? enemy.GetAbility<Health>() : null;
			if (health != null)
			{
				health.ApplyDamage(this.damage, true);
				if (this.playerAbility)
				{
					// The bar shows the remaining share of health; 40 of 100 gives 0.4.
					this.ShowEnemyHealth(health.Value / health.maxValue);
				}
			}
		}
	}

	public void ShowEnemyHealth(float fraction)
	{
		this.enemyHealthBar.gameObject.SetActive(true);
		this.enemyHealthBar.fillAmount = fraction;
	}
}

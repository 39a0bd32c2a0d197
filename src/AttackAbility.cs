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
		this.triggerCollider.itemCheckers.Add(this);
	}

	public override bool CheckItem(GameObject item)
	{
		Animal enemy = item.GetComponent<Animal>();
		if (enemy != null && enemy.side != this.animal.side)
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
			Animal enemy = (item != null) ? item.GetComponent<Animal>() : null;
			Health health = (enemy != null && enemy.side != this.animal.side) ? enemy.GetAbility<Health>() : null;
			if (health != null)
			{
				health.ApplyDamage(this.damage, true);
				if (this.playerAbility)
				{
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

/*
 * Special attack available while the regular attack is active. Each Act pays enduranceCost if
 * there is enough endurance, then hits every other-side animal in the trigger collider for 2.5×
 * base damage plus 0.5 per level, and shows the target's health fraction for the player.
 */
using UnityEngine;

public class SuperAttackAbility : ActiveAbility
{
	public PlayerTriggerCollider triggerCollider;

	private AttackAbility attackAbility;

	private Endurance endurance;

	public float enduranceCost = 25f;

	protected override void Start()
	{
		base.Start();
		this.attackAbility = base.GetAbility<AttackAbility>();
		this.endurance = base.GetAbility<Endurance>();
	}

	protected override void Update()
	{
		base.Update();
		if (this.attackAbility.active)
		{
			base.AddActivator(this);
		}
		else
		{
			base.RemoveActivator(this);
		}
	}

	public override void Act()
	{
		base.Act();
		if (this.endurance.Value >= this.enduranceCost)
		{
			this.endurance.Value -= this.enduranceCost;
			this.animal.animator.SetTrigger("specialAttack");
			// A destroyed collider entry is skipped.
			foreach (GameObject item in this.triggerCollider.collidedObjects)
			{
				if (item == null)
				{
					continue;
				}
				Animal enemy = item.GetComponent<Animal>();
				if (enemy != null && enemy.side != this.animal.side)
				{
					Health health = enemy.GetAbility<Health>();
					if (health != null)
					{
						// For example, base damage 10 at level 2 gives 10 × 2.5 + 2 × 0.5 = 26.
						health.ApplyDamage(this.attackAbility.damage * 2.5f + this.level * 0.5f, true);
						if (this.playerAbility)
						{
							this.attackAbility.ShowEnemyHealth(health.Value / health.maxValue);
						}
					}
				}
			}
		}
	}
}

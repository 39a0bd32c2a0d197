/*
 * Endurance stat that refills at regenRate per tick while the mover has no forward or backward
 * input, halves movement speed while the value is low and doubles it back on recovery.
 */
using UnityEngine;

public class Endurance : StatAbility
{
	private MoveAbility moveAbility;

	private AttackAbility attackAbility;

	public float regenRate = 10f;

	protected override void Start()
	{
		this.moveAbility = base.GetAbility<MoveAbility>();
		this.attackAbility = base.GetAbility<AttackAbility>();
		base.Start();
	}

	public override void Act()
	{
		base.Act();
		float regen = this.regenRate;
		float forwardInput = Mathf.Abs(this.moveAbility.moveDirection.y);
		if (forwardInput > 0f)
		{
			regen = 0f;
		}
		// With the default regenRate of 10 and a refreshTime of 0.1, this adds 1 per tick.
		base.Value += regen * base.refreshTime;
	}

	protected override void OnLowValue()
	{
		base.OnLowValue();
		this.moveAbility.speedMultiplyer *= 0.5f;
	}

	protected override void OnNormalValue()
	{
		base.OnNormalValue();
		if (this.moveAbility != null)
		{
			this.moveAbility.speedMultiplyer *= 2f;
		}
	}
}

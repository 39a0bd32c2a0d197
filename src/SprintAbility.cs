/*
 * Sprint toggle that multiplies movement speed by the current level's factor while active and
 * drains endurance each tick. Enable multiplies and Disable divides by the same factor, so they
 * cancel only if the level does not change in between. Empty endurance ends the sprint and
 * disables the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SprintAbility : PassiveAbility
{
	public float enduranceDecrease = 5f;

	public Button button;

	public float[] perLevelSpeedMultipliers;

	private MoveAbility moveAbility;

	private Endurance endurance;

	private float startTime;

	private bool sprintActive;

	protected override void Start()
	{
		base.Start();
		this.moveAbility = base.GetAbility<MoveAbility>();
		this.endurance = base.GetAbility<Endurance>();
	}

	public void Enable()
	{
		if (!this.sprintActive && this.endurance.Value > 0f)
		{
			this.sprintActive = true;
			this.moveAbility.speedMultiplyer *= this.perLevelSpeedMultipliers[base.level];
		}
	}

	public void Disable()
	{
		if (this.sprintActive)
		{
			this.moveAbility.speedMultiplyer /= this.perLevelSpeedMultipliers[base.level];
			this.sprintActive = false;
		}
	}

	public override void Act()
	{
		base.Act();
		if (base.inMenu)
		{
			return;
		}
		if (this.sprintActive)
		{
			this.endurance.Value -= this.enduranceDecrease * base.refreshTime;
		}
		if (this.endurance.Value <= 0f)
		{
			this.button.interactable = false;
			this.Disable();
		}
		else
		{
			this.button.interactable = true;
		}
	}
}

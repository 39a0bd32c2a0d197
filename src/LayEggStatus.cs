/*
 * Egg-laying stat that starts at zero and fills when Eat is called, scaled by the multiplier for
 * the current level.
 */
using UnityEngine;

public class LayEggStatus : StatAbility
{
	public float[] perLevelMultiplyer;

	private LayEggAbility layEgg;

	protected override void Awake()
	{
		base.Awake();
		base.Value = 0f;
	}

	protected override void Start()
	{
		base.Start();
		base.Value = 0f;
	}

	public void Eat(float amount)
	{
		base.Value += amount * this.perLevelMultiplyer[base.level];
	}
}

/// <summary>
/// Picks the egg grow time for the current level from perLevelGrowTime; level 1 of {10, 8, 6} gives
/// 8.
/// </summary>
public class GrowEggAbility : Ability
{
	public float[] perLevelGrowTime;

	public float currentGrowTime;

	public override void UpdateLevel()
	{
		this.currentGrowTime = this.perLevelGrowTime[base.level];
	}
}

/// <summary>
/// Sleepiness stat that drains by decreaseSpeed per tick and calls ForcedSleep whenever the value
/// is at or below 5; Regen adds to it directly.
/// </summary>
public class Sleepinness : StatAbility
{
	public float decreaseSpeed = 0.3f;

	private SleepAbility sleepAbility;

	protected override void Start()
	{
		base.Start();
		this.sleepAbility = base.GetAbility<SleepAbility>();
	}

	public override void Act()
	{
		base.Act();
		base.Value -= this.decreaseSpeed * base.refreshTime;
		if (base.Value <= 5f)
		{
			this.sleepAbility.ForcedSleep();
		}
	}

	public void Regen(float regen)
	{
		base.Value += regen;
	}
}

/// <summary>
/// Hunger stat that drains by lowingSpeed per tick and, once empty, deals damageSpeed × refreshTime
/// of non-attack damage to Health on each tick.
/// </summary>
public class Satiety : StatAbility
{
	public float lowingSpeed = 0.5f;

	public float damageSpeed = 1f;

	private Health health;

	protected override void Start()
	{
		base.Start();
		this.health = base.GetAbility<Health>();
	}

	public override void Act()
	{
		base.Act();
		base.Value -= this.lowingSpeed * base.refreshTime;
		if (base.Value == 0f)
		{
			this.health.ApplyDamage(this.damageSpeed * base.refreshTime, false);
		}
	}
}

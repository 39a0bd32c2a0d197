/// <summary>
/// While switched on, chases the player and attacks what is in reach.
/// </summary>
public class AgressiveAbility : PassiveAbility
{
	private PathFindAbility pathFindAbility;

	private AttackAbility attackAbility;

	public bool activated
	{
		get
		{
			return this.active;
		}
	}

	protected override void Start()
	{
		base.Start();
		this.pathFindAbility = base.GetAbility<PathFindAbility>();
		this.attackAbility = base.GetAbility<AttackAbility>();
	}

	public override void Act()
	{
		base.Act();
		this.pathFindAbility.target = Player.Instance.transform;
		if (this.attackAbility.active)
		{
			this.attackAbility.Act();
		}
	}
}

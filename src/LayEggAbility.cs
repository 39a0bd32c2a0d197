using UnityEngine;

/// <summary>
/// Offered when the egg status is full: lays an egg and empties the status.
/// </summary>
public class LayEggAbility : ActiveAbility
{
	public GameObject eggPrefab;

	private LayEggStatus status;

	protected override void Start()
	{
		base.Start();
		this.status = base.GetAbility<LayEggStatus>();
	}

	protected override void Update()
	{
		base.Update();
		if (this.status.Value >= this.status.maxValue)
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
		GameObject egg = UnityEngine.Object.Instantiate<GameObject>(this.eggPrefab, this.animal.transform.position, this.animal.transform.rotation);
		egg.GetComponent<CockroachEgg>().parent = this;
		this.status.Value = 0f;
	}
}

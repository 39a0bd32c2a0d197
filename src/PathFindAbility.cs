using UnityEngine;

/// <summary>
/// Gives the flat world direction toward the target, in a straight line.
/// </summary>
public class PathFindAbility : PassiveAbility
{
	public Transform target;

	public float reachDistance = 0.3f;

	public Vector3 moveDirection;

	public bool TargetReached
	{
		get
		{
			return this.target != null && this.FlatOffset().magnitude <= this.reachDistance;
		}
	}

	private Vector3 FlatOffset()
	{
		return (this.target.position - this.animal.transform.position).XZ(Vector3.zero);
	}

	public override void Act()
	{
		base.Act();
		this.moveDirection = (this.target == null || this.TargetReached) ? Vector3.zero : this.FlatOffset().normalized;
	}
}

using UnityEngine;

/// <summary>
/// Picks up the prey handed to it, or puts down what it carries.
/// </summary>
public class GrabAbility : ActiveAbility
{
	public Transform holdPoint;

	private GameObject item;

	private GameObject grabbed;

	public override bool CheckItem(GameObject item)
	{
		this.item = item;
		base.AddActivator(item);
		return true;
	}

	public override void Act()
	{
		base.Act();
		if (this.grabbed != null)
		{
			this.grabbed.transform.parent = null;
			this.grabbed = null;
		}
		else if (this.item != null)
		{
			this.grabbed = this.item;
			this.grabbed.transform.parent = this.holdPoint;
			this.grabbed.transform.localPosition = Vector3.zero;
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offered to the player through its button while something activates it; the button acts.
/// </summary>
public class ActiveAbility : Ability
{
	public Button button;

	public Sprite buttonSprite;

	protected override void Start()
	{
		if (this.button != null)
		{
			this.button.onClick.AddListener(this.Act);
		}
		base.Start();
	}

	protected virtual void Update()
	{
	}

	protected override void UpdateState()
	{
		base.UpdateState();
		this.active = this.active && this.activators.Count > 0;
		if (this.active)
		{
			base.gameObject.SetActive(true);
		}
		if (this.button != null)
		{
			this.button.gameObject.SetActive(this.active);
		}
	}
}

/*
 * Sleep ability used at a Home-tagged trigger or forced by low sleepiness. The sleep coroutine
 * hides the button, switches off every other active ability object, fades to black and freezes
 * time for about six real seconds with a progress bar. It then restores time, regenerates
 * sleepiness, refills health and turns back on only the abilities it switched off.
 */
using UnityEngine;

public class SleepAbility : ActiveAbility
{
	public float sleepTime = 5f;

	public Sprite sleepSprite;

	public PlayerTriggerCollider triggerCollider;

	public float forcedSleepRegen = 30f;

	private Sleepinness sleepiness;

	private Health health;

	private GameObject home;

	private System.Collections.Generic.List<Ability> disabledAbilities;

	protected override void Start()
	{
		base.Start();
		this.health = this.GetAbility<Health>();
		this.sleepiness = this.GetAbility<Sleepinness>();
		this.triggerCollider.itemCheckers.Add(this);
		base.gameObject.SetActive(false);
	}

	public override void Act()
	{
		base.Act();
		// Voluntary sleep grants a large sleepiness regeneration, while ForcedSleep uses
		// forcedSleepRegen.
		base.StartCoroutine(this.SleepCoroutine(10000f));
	}

	public override bool CheckItem(GameObject item)
	{
		if (item.CompareTag("Home"))
		{
			this.home = item;
			base.AddActivator(this.home);
			return true;
		}
		return false;
	}

	public override void UncheckItem(GameObject item)
	{
		if (item.CompareTag("Home"))
		{
			base.RemoveActivator(this.home);
		}
	}

	public void ForcedSleep()
	{
		// Registers itself as an activator for the duration; the coroutine removes it at the end.
		base.AddActivator(this);
		base.StartCoroutine(this.SleepCoroutine(this.forcedSleepRegen));
	}

	private System.Collections.IEnumerator SleepCoroutine(float sleepinnessRegen)
	{
		this.button.gameObject.SetActive(false);
		this.disabledAbilities = new System.Collections.Generic.List<Ability>();
		foreach (Ability ability in this.animal.abilities)
		{
			if (ability != this && ability.gameObject.activeSelf)
			{
				this.disabledAbilities.Add(ability);
				ability.gameObject.SetActive(false);
			}
		}
		UIController.Instance.FadeTo(Color.black, 1f);
		yield return new WaitForSeconds(1.5f);
		// With timeScale at 0, the wait loop counts realtimeSinceStartup, because scaled time
		// stops advancing.
		Time.timeScale = 0f;
		UIController.Instance.ShowProgressBar(this.sleepSprite, 0f, 1f, 5f, true);
		float startTime = Time.realtimeSinceStartup;
		while (startTime + 6f > Time.realtimeSinceStartup)
		{
			yield return 0;
		}
		Time.timeScale = 1f;
		UIController.Instance.FadeTo(new Color(0f, 0f, 0f, 0f), 1f);
		this.sleepiness.Regen(sleepinnessRegen);
		this.health.Value = this.health.maxValue;
		// Only abilities recorded as active are re-enabled, so ones that were already off stay
		// off.
		foreach (Ability ability in this.disabledAbilities)
		{
			ability.gameObject.SetActive(true);
		}
		base.RemoveActivator(this);
	}
}

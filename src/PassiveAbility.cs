using System.Collections;
using UnityEngine;

/// <summary>
/// Acts by itself every refreshTime seconds while active. The loop is a coroutine, so it goes on
/// after the object is switched off and on again.
/// </summary>
public class PassiveAbility : Ability
{
	private Coroutine actLoop;

	private void OnEnable()
	{
		this.actLoop = base.StartCoroutine(this.ActLoop());
	}

	private void OnDisable()
	{
		base.StopCoroutine(this.actLoop);
	}

	private IEnumerator ActLoop()
	{
		while (true)
		{
			yield return null;
			this.delay -= Time.deltaTime;
			if (this.delay <= 0f)
			{
				if (this.active)
				{
					this.Act();
				}
				// A timed delay waits a whole refreshTime after each Act; an interval keeps its pace.
				this.delay = (this.type == RefreshType.TimedDelay) ? this.refreshTime : (this.delay + this.refreshTime);
			}
		}
	}
}

/*
 * Health stat handling damage, death and resurrection. ApplyDamage lowers the value, restarts the
 * screen damage fade for the player and calls Die once the value reaches zero. Die adds this as a
 * deactivator to every ability, lets the rigidbody fall and either schedules a loss or updates the
 * saved child and ally counts. Resurrect reverses those steps, refills satiety, endurance and
 * health, and drops the body onto ground found by a downward raycast.
 */
using System;
using System.Collections;
using UnityEngine;

public class Health : StatAbility
{
	private Coroutine damageFadeCoroutine;

	private GetAllysAbility getAllysAbility;

	public AudioClip attackedSound;

	public float lastDamage;

	public AudioClip killed;

	public AudioSource KsotylChangeMusicOnDeath;

	public LayerMask resurrectPositionRaycastMask;

	protected override void Start()
	{
		base.Start();
		this.getAllysAbility = base.GetAbility<GetAllysAbility>();
	}

	public void Resurrect()
	{
		this.animal.animator.SetBool("dead", false);
		this.animal.animator.SetTrigger("die");
		foreach (Ability ability in this.animal.abilities)
		{
			ability.RemoveDeactivator(this);
		}
		// Restores the rotation freeze that Die removed.
		this.animal.rb.constraints = RigidbodyConstraints.FreezeRotation;
		WallMoveAbility wallMoveAbility = base.GetAbility<WallMoveAbility>();
		if (wallMoveAbility != null)
		{
			wallMoveAbility.FallOff();
		}
		Satiety satiety = base.GetAbility<Satiety>();
		if (satiety != null)
		{
			satiety.Value = satiety.maxValue;
		}
		Endurance endurance = base.GetAbility<Endurance>();
		if (endurance != null)
		{
			endurance.Value = endurance.maxValue;
		}
		UIController.Instance.damageFader.color = new Color(1f, 0f, 0f, 0f);
		// The ray starts 0.02 above the pivot and searches 10 units down, ignoring triggers; with
		// no hit the position stays unchanged.
		Ray ray = new Ray(this.animal.transform.position + Vector3.up * 0.02f, Vector3.down);
		RaycastHit raycastHit;
		if (Physics.Raycast(ray, out raycastHit, 10f, this.resurrectPositionRaycastMask, QueryTriggerInteraction.Ignore))
		{
			this.animal.transform.position = raycastHit.point + Vector3.up * 0.03f;
		}
		// Health is refilled last, after all other restoring steps.
		base.Value = this.maxValue;
	}

	public bool ApplyDamage(float damage, bool isAttack, bool playSound)
	{
		// A dead target takes no more damage and returns false, so only one hit reports the kill.
		if (base.Value == 0f)
		{
			return false;
		}
		base.Value -= damage;
		if (this.playerAbility)
		{
			if (this.getAllysAbility != null)
			{
				// Each attack on the player has a 10% chance to kill a random ally with 9999
				// damage.
				if (isAttack && UnityEngine.Random.value < 0.1f)
				{
					AllyAbility allyAbility = this.getAllysAbility.allies.RandomItem();
					if (allyAbility != null)
					{
						allyAbility.GetAbility<Health>().ApplyDamage(9999f, true);
					}
				}
			}
			// Real time since startup, unaffected by timeScale.
			this.lastDamage = Time.realtimeSinceStartup;
			// Stopping the previous fade lets a new hit restart it at full alpha.
			if (this.damageFadeCoroutine != null)
			{
				base.StopCoroutine(this.damageFadeCoroutine);
			}
			this.damageFadeCoroutine = base.StartCoroutine(this.DamageFadeCoroutine());
		}
		// Returns true only for the hit that brings the value to zero or below.
		if (base.Value <= 0f)
		{
			this.Die();
			return true;
		}
		// The hurt sound plays only for attacks that do not kill.
		if (playSound && isAttack && this.animal.audioSource != null && this.attackedSound != null)
		{
			this.animal.audioSource.PlayOneShot(this.attackedSound);
		}
		return false;
	}

	public bool ApplyDamage(float damage, bool isAttack)
	{
		return this.ApplyDamage(damage, isAttack, true);
	}

	public void Regen(float regen)
	{
		base.Value += regen;
	}

	private void Die()
	{
		this.animal.animator.SetBool("dead", true);
		this.animal.animator.SetTrigger("die");
		this.KsotylChangeMusicOnDeath.clip = this.killed;
		this.KsotylChangeMusicOnDeath.Play();
		foreach (Ability ability in this.animal.abilities)
		{
			ability.AddDeactivator(this);
		}
		this.animal.rb.constraints = RigidbodyConstraints.None;
		this.animal.rb.useGravity = true;
		if (this.playerAbility)
		{
			// The player path returns early and skips the ally and child bookkeeping.
			LANRIDOR.GameManager.Instance.DelayedLose();
			return;
		}
		AllyAbility allyAbility = base.GetAbility<AllyAbility>();
		if (allyAbility != null)
		{
			ChildAbility childAbility = base.GetAbility<ChildAbility>();
			if (childAbility != null)
			{
				childAbility.parent.childsCount--;
				childAbility.parent.RemoveDeactivator(childAbility);
				// The decreased count is written to PlayerPrefs right away.
				PlayerPrefs.SetInt("childsCount", childAbility.parent.childsCount);
			}
			if (allyAbility.isAlly)
			{
				GetAllysAbility playerAllies = Player.Instance.GetAbility<GetAllysAbility>();
				playerAllies.allies.Remove(allyAbility);
				playerAllies.alliesCount--;
				PlayerPrefs.SetInt("alliesCount", playerAllies.alliesCount);
			}
		}
	}

	private IEnumerator DamageFadeCoroutine()
	{
		// The fade lasts 0.3 s of scaled time and alpha falls linearly from 1, e.g. 0.15 s in
		// gives 0.5; after the loop alpha is forced to 0.
		float t = Time.time + 0.3f;
		Color fadeColor = Color.white;
		fadeColor.a = 1f;
		while (t > Time.time && fadeColor.a > 0f)
		{
			float progress = (Time.time - (t - 0.3f)) / 0.3f;
			fadeColor.a = 1f - progress;
			UIController.Instance.damageFader.color = fadeColor;
			yield return 0;
		}
		fadeColor.a = 0f;
		UIController.Instance.damageFader.color = fadeColor;
	}
}

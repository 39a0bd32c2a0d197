/*
 * Base of every ability: a component on a child of an Animal, which Awake finds in its parents
 * when the field is unset, before UpdateLevel loads the level values. The active state comes from
 * two sets of keys: any deactivator switches the ability and its component off, and ActiveAbility
 * also requires an activator. Each add or remove updates the state at once. Because the keys are
 * sets, adding one key twice still takes only one remove.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A part of an Animal on a child object. It is active while nothing deactivates it.
/// </summary>
public class Ability : MonoBehaviour
{
	public Animal animal;

	public int level;

	public bool inMenu;

	public bool active;

	public float refreshTime = 0.1f;

	public RefreshType type;

	public float delay;

	protected HashSet<object> activators = new HashSet<object>();

	protected HashSet<object> deactivators = new HashSet<object>();

	public bool playerAbility
	{
		get
		{
			return this.animal == Player.Instance;
		}
	}

	protected virtual void Awake()
	{
		if (this.animal == null)
		{
			this.animal = base.GetComponentInParent<Animal>();
		}
		this.UpdateLevel();
	}

	protected virtual void Start()
	{
		this.UpdateState();
	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void UpdateLevel()
	{
	}

	public virtual void Act()
	{
	}

	public virtual bool CheckItem(GameObject item)
	{
		return false;
	}

	public virtual void UncheckItem(GameObject item)
	{
		this.RemoveActivator(item);
	}

	public void AddActivator(object key)
	{
		this.activators.Add(key);
		this.UpdateState();
	}

	public bool RemoveActivator(object key)
	{
		bool removed = this.activators.Remove(key);
		this.UpdateState();
		return removed;
	}

	public void AddDeactivator(object key)
	{
		this.deactivators.Add(key);
		this.UpdateState();
	}

	public bool RemoveDeactivator(object key)
	{
		bool removed = this.deactivators.Remove(key);
		this.UpdateState();
		return removed;
	}

	protected virtual void UpdateState()
	{
		// Disabling the component also stops Update, and in PassiveAbility OnDisable ends the act
		// loop.
		this.active = this.deactivators.Count == 0;
		base.enabled = this.active;
	}

	public T GetAbility<T>() where T : Ability
	{
		return this.animal.GetAbility<T>();
	}

	public enum RefreshType
	{
		Interval, TimedDelay
	}
}

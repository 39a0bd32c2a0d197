/*
 * Keeps a list of the objects inside this trigger and passes each one to every ability in
 * itemCheckers; leaving the trigger, or a Release call from elsewhere, unchecks it again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks what is inside this trigger and hands each object to the abilities that check items.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour
{
	public List<Ability> itemCheckers = new List<Ability>();

	public List<GameObject> collidedObjects = new List<GameObject>();

	private Animal animal;

	private void Awake()
	{
		this.animal = base.GetComponentInParent<Animal>();
	}

	private void OnTriggerEnter(Collider other)
	{
		// Skips the owner's own colliders; when neither side has an Animal parent, both are null
		// and the object is skipped too.
		if (other.GetComponentInParent<Animal>() == this.animal)
		{
			return;
		}
		this.collidedObjects.Add(other.gameObject);
		foreach (Ability checker in this.itemCheckers)
		{
			checker.CheckItem(other.gameObject);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		this.Release(other.gameObject);
	}

	public void Release(GameObject item)
	{
		// Remove is false for an object not in the list, so releasing it a second time does not
		// uncheck it twice.
		if (this.collidedObjects.Remove(item))
		{
			foreach (Ability checker in this.itemCheckers)
			{
				checker.UncheckItem(item);
			}
		}
	}
}

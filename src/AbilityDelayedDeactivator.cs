/*
 * Unregisters its game object from the parent Ability when destroyed.
 */
using UnityEngine;

public class AbilityDelayedDeactivator : MonoBehaviour
{
	public Ability parent;

	void OnDestroy()
	{
		parent.RemoveDeactivator(gameObject);
	}
}

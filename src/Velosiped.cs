/*
 * Trigger that deals 50 attack damage to any Animal entering it.
 */
using UnityEngine;

public class Velosiped : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		Animal animal = other.GetComponent<Animal>();
		if (animal)
		{
			animal.GetAbility<Health>().ApplyDamage(50f, true);
		}
	}
}

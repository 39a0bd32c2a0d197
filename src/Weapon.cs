/*
 * Marks an object as a weapon of one of two kinds, punch or spray.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
	public Weapon.Type type;

	public enum Type
	{
		Punch, Spray
	}
}

/*
 * Small helpers: a random list item, which is default when the list is empty, and vectors that
 * keep some axes.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
	public static T RandomItem<T>(this IList<T> items)
	{
		if (items.Count == 0)
		{
			return default(T);
		}
		return items[Random.Range(0, items.Count)];
	}

	public static Vector3 XZ(this Vector3 v, Vector3 other)
	{
		// x and z come from v and y from other; (3,5,7).XZ(zero) gives (3,0,7).
		return new Vector3(v.x, other.y, v.z);
	}

	public static Vector3 Y(this Vector3 v)
	{
		return new Vector3(0f, v.y, 0f);
	}

	public static Vector3 YZ(this Vector3 v)
	{
		return new Vector3(0f, v.y, v.z);
	}
}

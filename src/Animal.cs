/*
 * Base for creatures. It collects the Ability components under the object, indexes them by exact
 * type for lookup, estimates a size from its renderers and keeps an optional map mark following
 * it. OnValidate fills the list in the editor, and Awake falls back to it when the list is null.
 * Awake then builds the dictionary that GetAbility relies on, so lookups need Awake to have run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Animal : MonoBehaviour
{
	public Side side;

	[HideInInspector]
	public List<Ability> abilities;

	protected Dictionary<Type, Ability> abilitiesDictionary;

	public AudioSource audioSource;
	public float size;

	public Animator animator;

	public GameObject mapMark;

	[HideInInspector]
	public Rigidbody rb;
	
	private void OnValidate()
	{
		abilities = new List<Ability>(GetComponentsInChildren<Ability>());

		foreach (Ability a in abilities)
		{
			a.animal = this;
		}
	}

	protected void Awake()
	{
		if (abilities == null)
		{
			OnValidate();
		}

		abilitiesDictionary = new Dictionary<Type, Ability>();

		foreach (Ability a in abilities)
		{
			// Only the first ability of each exact type is indexed; later duplicates stay
			// reachable only through the list.
			if (!abilitiesDictionary.ContainsKey(a.GetType()))
			{
				abilitiesDictionary.Add(a.GetType(), a);
			}
		}

		animator = GetComponentInChildren<Animator>();
		audioSource = GetComponentInChildren<AudioSource>();

		rb = GetComponent<Rigidbody>();

		// Set Size
		size = 0;
		
		var renderers = GetComponentsInChildren<Renderer>();
		
		foreach (Renderer r in renderers)
		{
			Vector3 sizeV = r.bounds.size;
			Vector3 scale = r.transform.localScale;
			float averageScale = (scale.x + scale.y + scale.z) / 3;
			// Each renderer adds its bounding-box volume times its mean local scale. Example:
			// bounds 1x2x1 with scale (1,1,4) adds 2 * 2 = 4.
			float individualSize = sizeV.x * sizeV.y * sizeV.z * averageScale;

			size += individualSize;
		}
		
		size *= animator.transform.localScale.x;
	}


	public Ability GetAbility(Type type)
	{
		Ability a;
		if (abilitiesDictionary.TryGetValue(type, out a))
		{
			return a;
		}

		return null;
	}

	public T GetAbility<T>() where T : Ability
	{
		Ability a;
		if (abilitiesDictionary.TryGetValue(typeof(T), out a))
		{
			return a as T;
		}

		// On a miss, the first listed ability castable to T, such as a subclass, is cached under
		// T; a failed cast throws and moves on to the next.
		foreach (Ability ab in abilities)
		{
			try
			{
				T a1 = (T)ab;
				if (a1 != null)
				{				
					abilitiesDictionary.Add(typeof(T), a1);
					return a1;
				}
			}
			catch (Exception)
			{
			}
		}

		return null;
	}

	protected virtual void Update()
	{
		if (mapMark != null)
		{
			mapMark.transform.position = transform.position.XZ(mapMark.transform.position);
			mapMark.transform.rotation = transform.rotation;
		}
	}	

	protected virtual void OnDestroy()
	{
		Destroy(mapMark);
	}

	public enum Side
	{
		Ally, Neutral, Enemie
	}
}

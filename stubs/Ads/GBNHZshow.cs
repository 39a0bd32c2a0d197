// Stand-in for the GBNHZshow ad SDK: no ad is shown; each placement asked for is recorded and logged.
using System.Collections.Generic;
using UnityEngine;

public class GBNHZshow
{
	public static readonly GBNHZshow Instance = new GBNHZshow();

	public readonly List<string> shown = new List<string>();

	public void Show(string placement)
	{
		this.shown.Add(placement);
		Debug.Log("Ad asked for: " + placement);
	}
}

// Stand-in for the LANRIDORFlurry analytics: each event is recorded and logged, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class LANRIDORFlurry
{
	public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

	public readonly List<string> events = new List<string>();

	public void pSetEventStr(string text)
	{
		this.events.Add(text);
		Debug.Log("Event: " + text);
	}
}

/*
 * Prefab references set in the scene: map mark, bots, allies, particles and human waypoints. They
 * are reached through an Instance that is found once and cached.
 */
using System;
using UnityEngine;

public class GamePrefabs : MonoBehaviour
{
	[Serializable]
	public class CockroachSimulatorItems
	{
		public Transform[] humanWaypoints;
	}

	private static GamePrefabs instance;

	public GameObject mapMark;

	public GameObject[] bots;

	public GameObject[] allys;

	public GameObject childGrowUpParticles;

	public GamePrefabs.CockroachSimulatorItems cockroachSimulatorItems;

	public static GamePrefabs Instance
	{
		get
		{
			if (GamePrefabs.instance == null)
			{
				GamePrefabs.instance = UnityEngine.Object.FindObjectOfType<GamePrefabs>();
			}
			return GamePrefabs.instance;
		}
	}
}

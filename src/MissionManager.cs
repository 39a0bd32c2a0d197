/*
 * Holds the scene's missions. Instance finds the manager once and caches it, and Mission.Progress
 * does nothing when there is none.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour
{
	private static MissionManager instance;

	public Mission[] missions;

	public static MissionManager Instance
	{
		get
		{
			if (MissionManager.instance == null)
			{
				MissionManager.instance = UnityEngine.Object.FindObjectOfType<MissionManager>();
			}
			return MissionManager.instance;
		}
	}
}

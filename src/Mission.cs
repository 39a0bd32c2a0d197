using System;

[Serializable]
public class Mission
{
	public TaskType task;

	public int goal;

	public int progress;

	public bool completed;

	/// <summary>
	/// Advances every unfinished mission of that task; a mission completes at its goal.
	/// </summary>
	public static void Progress(TaskType task, int amount)
	{
		if (MissionManager.Instance == null)
		{
			return;
		}
		foreach (Mission mission in MissionManager.Instance.missions)
		{
			if (mission.task == task && !mission.completed)
			{
				mission.progress += amount;
				mission.completed = mission.progress >= mission.goal;
			}
		}
	}
}

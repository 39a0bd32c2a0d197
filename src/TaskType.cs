/// <summary>
/// Kinds of mission task; Mission.Progress advances only the missions of the kind it is given.
/// </summary>
public enum TaskType
{
	GrowCockroach
}

/// <summary>
/// Daily task states: Running is zero, followed by Complete, MissOne and MissTwo.
/// </summary>
public enum DailyTaskState
{
	Running,
	Complete,
	MissOne,
	MissTwo
}

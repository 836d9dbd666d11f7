/// <summary>
/// Per-item daily task states; Normal is zero, so it is the default.
/// </summary>
public enum DailyTaskItemState
{
	Normal,
	Current,
	Miss,
	Complete
}

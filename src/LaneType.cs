/// <summary>
/// Lanes Left, Center and Right are values 0–2, with Null last at 3.
/// </summary>
public enum LaneType
{
	Left,
	Center,
	Right,
	Null

}

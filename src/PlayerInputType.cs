/// <summary>
/// Player inputs: Null is zero, followed by four directions and Click.
/// </summary>
public enum PlayerInputType
{
	Null,
	Left,
	Right,
	Up,
	Down,
	Click
}

/// <summary>
/// Free treasure states: RemianingTime is zero and Get is one.
/// </summary>
public enum FreeTreasureState
{
	RemianingTime,
	Get,
}

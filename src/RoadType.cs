/// <summary>
/// Road kinds: StraightRoad is zero and SingleLaneRoad is one.
/// </summary>
public enum RoadType
{
	StraightRoad,
	SingleLaneRoad,
}

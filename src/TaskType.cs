/// <summary>
/// Task kinds are numbered explicitly from 1 to 20 in declaration order, so the default value 0
/// matches no member.
/// </summary>
public enum TaskType
{
	CollectCoin=1,
	CollectMagnet=2,
	CollectSheild=3,
	CollectCoinByMagnet=4,
	ColletCoinByFly=5,
	SlideThroughObstacle=6,
	UpperSlope=7,
	SlidCrash=8,
	EnterTransferGate=9,
	GoThroughCheckPoint=10,
	SkipCar=11,
	SkipBox=12,
	SkipRoadblocks=13,
	ColletScore=14,
	ContinueNoCollision=15,
	ContinueNoColletCoin=16,
	ContinueNoSkipBox=17,
	ContinueNoGoThroughSlideRoadblocks=18,
	ContinueStayLeftMid=19,
	ContinueStayRightMid=20,
}

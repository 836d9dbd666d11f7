public enum NormalTreasureState
{
	/// <summary>
	/// Buy is 0 and the default. Open is 1, RemianingTimeBuy is 2 and Get is 3.
	/// </summary>
	Buy,
	/// <summary>
	/// 专指没有时间倒计时的免费宝箱状态
	/// </summary>
	Open,
	RemianingTimeBuy,
	Get,
}

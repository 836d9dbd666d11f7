/// <summary>
/// Platform kinds YiDong, DianXin and LianTong, valued 0, 1 and 2.
/// </summary>
public enum PlatformItemType
{
	YiDong,
	DianXin,
	LianTong,
}

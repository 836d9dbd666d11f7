/// <summary>
/// 在支付系统注册的支付商品的名字以及在界面中使用的Buy方法需要添加一个枚举
/// </summary>
public enum PayType
{
	/// <summary>
	/// Counting starts at 1, so the default value 0 names no member; UpgradeGift equals 10.
	/// </summary>
	NewPlayerGift = 1,
	EighteenKey,
    OneHundredTwentyFiveKey,
    ThreeHundredTwentyFiveKey,
	SevenHundredKey,
	EightyCrystal,
    OneHundredSixtyCrystal,
    TwoHundredFortyCrystal,
	LimitedTimeGift,
	UpgradeGift,
	
}

/// <summary>
/// Device quality tiers: Null is zero, then Low, Middle and High.
/// </summary>
public enum DeviceQualityLevel
{
    Null,
	Low,
    Middle,
	High,
}

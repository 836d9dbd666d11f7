/// <summary>
/// Four speed steps, One through Four, valued 0 to 3, so One is the default.
/// </summary>
public enum SpeedType
{
		One,
		Two,
		Three,
		Four
}

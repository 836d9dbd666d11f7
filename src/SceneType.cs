/// <summary>
/// City scenes are 0–4 with PublicMax at 5, backgrounds are 100–104, then Null is 1000 and Normal
/// is 10000.
/// </summary>
public enum SceneType
{
	City,
	City2,
	City3,
	City4,
	City5,
	PublicMax,
	CityBG1 = 100,
	CityBG2 = 101,
	CityBG3 = 102,
	CityBG4 = 103,
	CityBG5 = 104,
	Null=1000,
	Normal=10000,
}

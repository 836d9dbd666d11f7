/// <summary>
/// Prop kinds are numbered explicitly 1–10, so the default 0 matches no member.
/// </summary>
public enum PropType
{
	Energy=1,
	Crystal=2,
	Key=3,
	Chest=4,
	EnergyBeam=5,
	Magnet=6,
	Shield=7,
	Aircraft=8,
	DoubleEnergy=9,
	DoubleScore=10,
}

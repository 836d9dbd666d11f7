/// <summary>
/// Pay version kinds LiBaoBai, LiBaoHei and ShenHe, valued 0 to 2.
/// </summary>
public enum PayVersionItemType
{
	LiBaoBai,
	LiBaoHei,
	ShenHe,
}

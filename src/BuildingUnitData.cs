/// <summary>
/// The "BuildingUnitData" table: each level 1 to 5 of each building unit, keyed by unit id (see
/// Util: building × 1000 + unit slot × 10 + level, e.g. "1001" to "1005").
/// Columns: IconBgName and IconName (its sprites at that level), CostType (the PropTypeData id
/// paid to reach that level), CostCount (how many).
/// </summary>
public class BuildingUnitData : IData<BuildingUnitData>
{
    public BuildingUnitData()
    {
        InitData("BuildingUnitData");
    }

    public string GetIconBgName(int unitId)
    {
        return GetProperty("IconBgName", unitId);
    }

    public string GetIconName(int unitId)
    {
        return GetProperty("IconName", unitId);
    }

    public int GetCostType(int unitId)
    {
        return int.Parse(GetProperty("CostType", unitId));
    }

    public int GetCostCount(int unitId)
    {
        return int.Parse(GetProperty("CostCount", unitId));
    }
}

/// <summary>
/// The "BuildingData" table: the buildings, one per scene, by building index from 1.
/// Columns: BuildingGroupPrefabName (its 3D group under Resources/UpgradeBuilding),
/// UnlockBuildingGroupCostTypeId (the PropTypeData id paid to unlock it),
/// UnlockBuildingGroupCostCount (how many), UnlockBuildingGroupName ("\n" for a line break),
/// UnlockBuildingGroupTitle.
/// </summary>
public class BuildingData : IData<BuildingData>
{
    public BuildingData()
    {
        InitData("BuildingData");
    }

    public string GetBuildingGroupPrefabName(int id)
    {
        return GetProperty("BuildingGroupPrefabName", id);
    }

    public int GetUnlockBuildingGroupCostTypeId(int id)
    {
        return int.Parse(GetProperty("UnlockBuildingGroupCostTypeId", id));
    }

    public int GetUnlockBuildingGroupCostCount(int id)
    {
        return int.Parse(GetProperty("UnlockBuildingGroupCostCount", id));
    }

    public string GetUnlockBuildingGroupName(int id)
    {
        return GetProperty("UnlockBuildingGroupName", id);
    }

    public string GetUnlockBuildingGroupTitle(int id)
    {
        return GetProperty("UnlockBuildingGroupTitle", id);
    }
}

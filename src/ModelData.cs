/// <summary>
/// The "ModelData" table: the characters, by character slot from 1. Getters take a model id
/// (see Util) and read the row of its character.
/// Columns: Name, PrefabName (its model in the ModelPool), UnlockTip (how it is unlocked),
/// PropMaxLevel (the top level of each of the four upgradable props, joined by '|').
/// </summary>
public class ModelData : IData<ModelData>
{
    public ModelData()
    {
        InitData("ModelData");
    }

    public string GetName(int modelId)
    {
        return GetProperty("Name", Util.GetModelIndex(modelId));
    }

    public string GetPrefabName(int modelId)
    {
        return GetProperty("PrefabName", Util.GetModelIndex(modelId));
    }

    public string GetUnlockTip(int modelId)
    {
        return GetProperty("UnlockTip", Util.GetModelIndex(modelId));
    }

    /// <summary>
    /// The top level of the prop with this index (0 to 3) for the character.
    /// </summary>
    public int GetPropMaxLevel(int modelId, int propIndex)
    {
        int[] maxLevels = ConvertTool.StringToAnyTypeArray<int>(GetProperty("PropMaxLevel", Util.GetModelIndex(modelId)), '|');
        return maxLevels[propIndex];
    }
}

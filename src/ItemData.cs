/// <summary>
/// The "ItemData" table: the placeable items, by item id.
/// Columns: PrefabName (the item's prefab in the ItemPool), HandleCode (how a robot player
/// handles it: "0" for nothing, else a code whose second character is the action).
/// </summary>
public class ItemData : IData<ItemData>
{
    public ItemData()
    {
        InitData("ItemData");
    }

    /// <summary>
    /// Loads the table (through Instance).
    /// </summary>
    public void JustInit()
    {
    }

    public string GetPrefabName(int id)
    {
        return GetProperty("PrefabName", id);
    }

    public string GetHandleCode(int id)
    {
        return GetProperty("HandleCode", id);
    }
}

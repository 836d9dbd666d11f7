/// <summary>
/// The "ItemGroupData" table: the item layouts of sections (named "ItemGroupGO:id" in a section
/// layout), by id.
/// Column: Content (a layout: records joined by '|', as Section.ExplainContentStr reads them).
/// </summary>
public class ItemGroupData : IData<ItemGroupData>
{
    public ItemGroupData()
    {
        InitData("ItemGroupData");
    }

    /// <summary>
    /// Loads the table (through Instance).
    /// </summary>
    public void JustInit()
    {
    }

    /// <summary>
    /// The layout of the items.
    /// </summary>
    public string GetContent(int id)
    {
        return GetProperty("Content", id);
    }
}

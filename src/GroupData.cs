/// <summary>
/// The "GroupData" table: item groups, the layouts that a group item (GroupBase) expands into, by
/// its groupId.
/// Column: Content (a layout: records joined by '|', as Section.ExplainContentStr reads them).
/// </summary>
public class GroupData : IData<GroupData>
{
    public GroupData()
    {
        InitData("GroupData");
    }

    /// <summary>
    /// Loads the table (through Instance).
    /// </summary>
    public void JustInit()
    {
    }

    /// <summary>
    /// The layout of the items of a group.
    /// </summary>
    public string GetContent(int id)
    {
        return GetProperty("Content", id);
    }
}

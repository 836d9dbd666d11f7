/// <summary>
/// The "RoadGroupData" table: the road layouts of sections (named "RoadGroup:id" in a section
/// layout), by id.
/// Column: Content (a layout: records joined by '|', as Section.ExplainContentStr reads them).
/// </summary>
public class RoadGroupData : IData<RoadGroupData>
{
    public RoadGroupData()
    {
        InitData("RoadGroupData");
    }

    /// <summary>
    /// Loads the table (through Instance).
    /// </summary>
    public void JustInit()
    {
    }

    /// <summary>
    /// The layout of the roads.
    /// </summary>
    public string GetContent(int id)
    {
        return GetProperty("Content", id);
    }
}

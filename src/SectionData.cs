/// <summary>
/// The "SectionData" table: the road sections a run is built from, by id from 1.
/// Columns: TypeStr (a non-empty value leaves the row out of the section pool), StartSceneType
/// and EndSceneType (SceneType names), SpeedType (a SpeedType name), HasTurnDoor and
/// HasCheckPoint ("true"/"false"), ItemId (the section's prefab id), Content (its layout).
/// </summary>
public class SectionData : IData<SectionData>
{
    public SectionData()
    {
        InitData("SectionData");
    }

    /// <summary>
    /// Loads the table (through Instance).
    /// </summary>
    public void JustInit()
    {
    }

    public string GetTypeStr(int id)
    {
        return GetProperty("TypeStr", id);
    }

    public string GetStartSceneType(int id)
    {
        return GetProperty("StartSceneType", id);
    }

    public string GetEndSceneType(int id)
    {
        return GetProperty("EndSceneType", id);
    }

    public string GetSpeedType(int id)
    {
        return GetProperty("SpeedType", id);
    }

    public bool GetHasTurnDoor(int id)
    {
        return bool.Parse(GetProperty("HasTurnDoor", id));
    }

    public bool GetHasCheckPoint(int id)
    {
        return bool.Parse(GetProperty("HasCheckPoint", id));
    }

    public int GetItemId(int id)
    {
        return int.Parse(GetProperty("ItemId", id));
    }

    /// <summary>
    /// The section's layout: records joined by '|', as Section.ExplainContentStr reads them.
    /// </summary>
    public string GetContent(int id)
    {
        return GetProperty("Content", id);
    }
}

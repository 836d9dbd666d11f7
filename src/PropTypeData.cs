using System;

/// <summary>
/// The "PropTypeData" table: the kinds of props, by id from 1 (the id is the PropType value).
/// Columns: PropType (a PropType name), PropIconName (its sprite), Name (its text).
/// </summary>
public class PropTypeData : IData<PropTypeData>
{
    public PropTypeData()
    {
        InitData("PropTypeData");
    }

    public PropType GetPropType(int id)
    {
        return (PropType)Enum.Parse(typeof(PropType), GetProperty("PropType", id));
    }

    public string GetPropIconName(int id)
    {
        return GetProperty("PropIconName", id);
    }

    public string GetName(int id)
    {
        return GetProperty("Name", id);
    }
}

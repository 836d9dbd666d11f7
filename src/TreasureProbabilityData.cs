using System;
using System.Globalization;

/// <summary>
/// The "TreasureProbabilityData" table: what a chest can give, by row from 1; the rows of one
/// prop type of one chest come together.
/// Columns: PropType (a PropTypeData id), TreasureType (a TreasureType name), Probability (a
/// decimal), IconName (its sprite), Count (how many it gives).
/// </summary>
public class TreasureProbabilityData : IData<TreasureProbabilityData>
{
    public TreasureProbabilityData()
    {
        InitData("TreasureProbabilityData");
    }

    public int GetPropType(int id)
    {
        return int.Parse(GetProperty("PropType", id));
    }

    public TreasureType GetTreasureType(int id)
    {
        return (TreasureType)Enum.Parse(typeof(TreasureType), GetProperty("TreasureType", id));
    }

    public float GetProbability(int id)
    {
        return float.Parse(GetProperty("Probability", id), CultureInfo.InvariantCulture);
    }

    public string GetIconName(int id)
    {
        return GetProperty("IconName", id);
    }

    public int GetCount(int id)
    {
        return int.Parse(GetProperty("Count", id));
    }
}

using System.Globalization;

/// <summary>
/// The "RandomPropData" table: the props a random prop box can give, by row from 1.
/// Columns: ItemId (an ItemData id), ItemRate (its drop weight, a decimal).
/// </summary>
public class RandomPropData : IData<RandomPropData>
{
    public RandomPropData()
    {
        InitData("RandomPropData");
    }

    /// <summary>
    /// Loads the table (through Instance).
    /// </summary>
    public void JustInit()
    {
    }

    public int GetItemId(int id)
    {
        return int.Parse(GetProperty("ItemId", id));
    }

    public float GetItemRate(int id)
    {
        return float.Parse(GetProperty("ItemRate", id), CultureInfo.InvariantCulture);
    }
}

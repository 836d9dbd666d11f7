using System.Globalization;

/// <summary>
/// The "RewardData" table: the rewards that drop during a run, by row from 1.
/// Columns: ItemId (an ItemData id), ItemRate (its drop weight, a decimal), ItemCount (how much
/// it gives), IconName (its sprite).
/// </summary>
public class RewardData : IData<RewardData>
{
    public RewardData()
    {
        InitData("RewardData");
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

    /// <summary>
    /// The row of the reward with this item id, or -1 when there is none.
    /// </summary>
    public int GetIndex(int itemId)
    {
        return FindId("ItemId", itemId.ToString());
    }

    public int GetItemCount(int id)
    {
        return int.Parse(GetProperty("ItemCount", id));
    }

    public string GetIconName(int id)
    {
        return GetProperty("IconName", id);
    }
}

using System.Globalization;

/// <summary>
/// The "PayData" table: the goods sold for money, by pay id from 1.
/// Columns: Desc (its text), Cost (its price in yuan, a decimal), PayCode (the PayType value it
/// is paid under).
/// </summary>
public class PayData : IData<PayData>
{
    public PayData()
    {
        InitData("PayData");
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }

    public float GetCost(int id)
    {
        return float.Parse(GetProperty("Cost", id), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The price of the goods paid under this PayType.
    /// </summary>
    public float GetCost(PayType type)
    {
        return GetCost(FindId("PayCode", ((int)type).ToString()));
    }

    public int GetPayCode(int id)
    {
        return int.Parse(GetProperty("PayCode", id));
    }
}

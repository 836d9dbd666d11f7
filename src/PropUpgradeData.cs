using System.Globalization;

/// <summary>
/// The "PropUpgradeData" table: the character's upgradable props, by upgrade id 1 to 4 (magnet,
/// shield, aircraft, double coin).
/// Columns: Desc (its text), PropTypeId (the PropTypeData id paid for an upgrade),
/// UpgradeCostBaseValue and UpgradeCostAdditionValue (an upgrade from level L costs
/// base + addition × L), TimeBaseValue and TimeAdditionValue (seconds the prop lasts at level L:
/// base + addition × L, decimals).
/// </summary>
public class PropUpgradeData : IData<PropUpgradeData>
{
    public PropUpgradeData()
    {
        InitData("PropUpgradeData");
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }

    public int GetPropTypeId(int id)
    {
        return int.Parse(GetProperty("PropTypeId", id));
    }

    public int GetUpgradeCostBaseValue(int id)
    {
        return int.Parse(GetProperty("UpgradeCostBaseValue", id));
    }

    public int GetUpgradeCostAdditionValue(int id)
    {
        return int.Parse(GetProperty("UpgradeCostAdditionValue", id));
    }

    public float GetTimeBaseValue(int id)
    {
        return float.Parse(GetProperty("TimeBaseValue", id), CultureInfo.InvariantCulture);
    }

    public float GetTimeAdditionValue(int id)
    {
        return float.Parse(GetProperty("TimeAdditionValue", id), CultureInfo.InvariantCulture);
    }
}

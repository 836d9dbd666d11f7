/*
 * Reads shop entries by id through the inherited GetProperty lookup, and parses price, number,
 * prop id and pay id with int.Parse, which throws when a stored value is not a whole number.
 */
using UnityEngine;

public class AndroidShopData : IData<AndroidShopData>
{
	public AndroidShopData()
	{
        InitData("AndroidShopData");
	}

    public string GetDesc(int id) {
        return GetProperty("Desc", id);
    }

    public int GetPrice(int id) {
        return int.Parse(GetProperty("Price", id));
    }

    public int GetNumber(int id) {
        return int.Parse(GetProperty("Number", id));
    }

    public int GetPropId(int id) {
        return int.Parse(GetProperty("PropId", id));
    }

    public int GetPayId(int id) {
        return int.Parse(GetProperty("PayId", id));
    }

    public string GetIconName(int id) {
        return GetProperty("IconName", id);
    }
}

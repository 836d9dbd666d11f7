/// <summary>
/// The "PayJsonData" table: the texts of the pay panels, one row per PayType, found by the
/// PayType name.
/// Columns: PayType (the PayType name), Title, ButtonText ("￥" stands for the price), Content
/// (the goods: "propTypeId*count" entries joined by '|').
/// </summary>
public class PayJsonData : IData<PayJsonData>
{
    public PayJsonData()
    {
        InitData("PayJsonData");
    }

    public string GetTitle(string payType)
    {
        return GetProperty("Title", FindId("PayType", payType));
    }

    public string GetButtonText(string payType)
    {
        return GetProperty("ButtonText", FindId("PayType", payType));
    }

    public string GetContent(string payType)
    {
        return GetProperty("Content", FindId("PayType", payType));
    }
}

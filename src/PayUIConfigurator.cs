/*
 * Fills a GiftBase purchase panel for a pay type: title and button text come from PayJsonData,
 * with "￥" in the button text replaced by the price, then each reward entry gets one icon and
 * count.
 */
using UnityEngine;

public class PayUIConfigurator : SingletonBase<PayUIConfigurator>
{
    public void PayUIConfig(PayType type, GiftBase panel)
    {
        var cost = PayData.Instance.GetCost(type);

        panel.titleText.text = PayJsonData.Instance.GetTitle(type.ToString());
        panel.sureText.text = PayJsonData.Instance.GetButtonText(type.ToString());
        panel.sureText.text = panel.sureText.text.Replace("￥", cost.ToString());

        var contentStr = PayJsonData.Instance.GetContent(type.ToString());
        // Content is split on '|' into entries and each entry on '*' into type and count; for
        // example, "3*5|7*2" gives types 3 and 7, counts 5 and 2, and labels "X5" and "X2".
        string[] propArray = ConvertTool.StringToAnyTypeArray<string>(contentStr, '|');
        panel.propCountArray = new int[propArray.Length];
        panel.propTypeArray = new int[propArray.Length];

        for (int i = 0; i < propArray.Length; i++)
        {
            string[] value = ConvertTool.StringToAnyTypeArray<string>(propArray[i], '*');
            panel.propTypeArray[i] = int.Parse(value[0]);
            panel.propCountArray[i] = int.Parse(value[1]);
            panel.propCountText[i].text = "X" + value[1];
            panel.propImage[i].sprite = SpriteManager.Instance.GetSpriteByName(PropTypeData.Instance.GetPropIconName(panel.propTypeArray[i]));
        }
    }
}

/*
 * Limited-time gift offer: on show it loads the gift's data through GiftBase. The confirm button
 * starts a payment with the inherited payCode, and a "Success" result grants every listed prop,
 * saves once and closes the panel.
 */
using UnityEngine;

public class LimitTimeGiftPanel : GiftBase
{
    public override void ShowPanel()
    {
        base.ShowPanel();
        InitData((int)PayType.LimitedTimeGift);
    }

    /// <summary>
    /// 确认购买
    /// </summary>
    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // PayCallback receives the pay manager's result string.
        PayBuild.PayBuildPayManage.Instance.Pay(payCode, PayCallback);
    }

    /// <summary>
    /// 取消
    /// </summary>
    public void CancleOnClick()
    {
        CloseOnClick();
    }

    /// <summary>
    /// 关闭界面响应
    /// </summary>
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.LimitTimeGiftPanel);
    }

    void PayCallback(string result)
    {
        // Any result other than "Success" leaves the panel open and grants nothing.
        if (result.CompareTo("Success") == 0)
        {
            // The type and count arrays are read in step by index, so item i gets count i.
            for (int i = 0, length = propTypeArray.Length; i < length; i++)
            {
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[i]), propCountArray[i]);
            }
            SingletonBase<PlayerData>.Instance.SaveData();
            CloseOnClick();
        }
    }

}

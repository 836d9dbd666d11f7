/*
 * Shows the upgrade gift offer from GiftBase data for PayType.UpgradeGift. When the confirm
 * button's payment reports success, it grants each listed prop and saves player data before
 * closing.
 */
using UnityEngine;

public class UpgradeGiftPanel : GiftBase {

    public override void ShowPanel()
    {
        base.ShowPanel();
        InitData((int)PayType.UpgradeGift);
    }

    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PayBuild.PayBuildPayManage.Instance.Pay(payCode, PayCallback);
    }

    public void CancleOnClick()
    {
        CloseOnClick();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.UpgradeGiftPanel);
    }

    void PayCallback(string result)
    {
        // Only an exact "Success" grants props and closes; any other result leaves the panel open.
        // propTypeArray and propCountArray are read in parallel by index.
        if (result.CompareTo("Success") == 0)
        {
            for (int n = 0, nLen = propTypeArray.Length; n < nLen; n++)
            {
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[n]), propCountArray[n]);
            }
            SingletonBase<PlayerData>.Instance.SaveData();

            CloseOnClick();
        }
    }
}

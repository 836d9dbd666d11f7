/*
 * Offers the new-player gift: showing it loads the gift's UI and pay code, and the confirm button
 * starts payment with that code.
 */
using UnityEngine;

public class NewPlayerGiftPanel : GiftBase
{
    public override void ShowPanel()
    {
        base.ShowPanel();
        InitData((int)PayType.NewPlayerGift);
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
        UIManager.Instance.HidePanel(PanelType.NewPlayerGiftPanel);
    }


    void PayCallback(string result) 
    {
        if (result.CompareTo("Success") == 0)
        {
            // Types and counts are read pairwise by index, so propCountArray must be at least as
            // long as propTypeArray. Any result other than "Success" leaves the panel open with
            // nothing granted or saved.
            for (int i = 0, count = propTypeArray.Length; i < count; i++)
            {
                PlayerData.Instance.AddPropNum(PropTypeData.Instance.GetPropType(propTypeArray[i]), propCountArray[i]);
            }
            PlayerData.Instance.SetNewPlayerGiftState(true);
            PlayerData.Instance.SaveData();
            ShopPanel.Instance.newPlayerGiftItem.SetActive(false);
            CloseOnClick();
        }
    }
}

/*
 * Purchase confirmation built on GiftBase: confirming sends the inherited payCode to
 * PayBuildPayManage. On a "Success" result each entry of the inherited propTypeArray is granted
 * with the matching count, then the data is saved and the panel closes.
 */
using UnityEngine;

public class ShopSecondSurePanel : GiftBase
{
    public static ShopSecondSurePanel Instance = null;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The result arrives later through PayCallback. Nothing is granted here.
        PayBuild.PayBuildPayManage.Instance.Pay(payCode, PayCallback);
    }

    public void CancleOnClick()
    {
         CloseOnClick();
    }
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.ShopSecondSurePanel);
    }

    private void PayCallback(string result)
    {
        if (result.CompareTo("Success") == 0)
        {
            int count = propTypeArray.Length;
            // propTypeArray and propCountArray are read by the same index, so propCountArray must
            // be at least as long.
            for (int i = 0; i < count; i++)
            {
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[i]), propCountArray[i]);
            }
            // Saves right after granting, before the panel closes.
            SingletonBase<PlayerData>.Instance.SaveData();
            CloseOnClick();
        }
    }

}

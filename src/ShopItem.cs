/*
 * Drives one shop row: Init reads its pay id, description, cost, icon and pay code from
 * AndroidShopData and PayData. For ids below 8 it also reads the item count and prop type.
 * Clicking an id below 8 opens ShopSecondSurePanel with this row's pay code. Ids 8 and 9 open the
 * upgrade gift and new-player gift panels.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Function：商店界面物品
/// </summary>
public class ShopItem : MonoBehaviour {

    public Text titleText;
    public Text costText;
    public Image propIconImage;
    int propCount;
    PropType propType;
    int paycode;
    int idIndex;
    /// <summary>
    /// 初始化商店界面物品
    /// </summary>
    /// <param name="id">商品编号</param>
    public void Init(int id)
    {
        // Kept so OnClick can route by id. ShopPanel passes ids from 1 upward.
        idIndex = id;
        int payId = SingletonBase<AndroidShopData>.Instance.GetPayId(id);
        titleText.text = SingletonBase<PayData>.Instance.GetDesc(payId);
        // Only ids below 8 are plain prop bundles with a count and prop type.
        if (id < 8)
        {
            propCount = SingletonBase<AndroidShopData>.Instance.GetNumber(id);
            propType = SingletonBase<PropTypeData>.Instance.GetPropType( SingletonBase<AndroidShopData>.Instance.GetPropId(id));
        }
        // The price is shown as the pay cost with a currency suffix.
        costText.text = SingletonBase<PayData>.Instance.GetCost(payId)+"元";
        propIconImage.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<AndroidShopData>.Instance.GetIconName(id));
        propIconImage.SetNativeSize();
        paycode = SingletonBase<PayData>.Instance.GetPayCode(SingletonBase<AndroidShopData>.Instance.GetPayId(id));
    }
    public void OnClick()
    {

        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        if(idIndex < 8)
        {
            // The confirm panel has to receive the pay code before it is shown.
            ShopSecondSurePanel.Instance.InitData(paycode);
            UIManager.Instance.ShowPanel(PanelType.ShopSecondSurePanel);
        }
        else if(idIndex == 8)
        {
            UIManager.Instance.ShowPanel(PanelType.UpgradeGiftPanel);
        }
        else if(idIndex==9)
        {
            UIManager.Instance.ShowPanel(PanelType.NewPlayerGiftPanel);
        }
    }
    //“购买道具面板”中的购买物品 回调函数
    private void PayCallback(string result)
    {
        // Adds the bundle only when the result string is exactly "Success".
        if (result.CompareTo("Success") == 0)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(propType, propCount);
        }
    }
}

/*
 * Builds the shop grid once at init from AndroidShopData, giving ShopItem ids 1 to the row count.
 * Items go in three columns and a staggered appear delay, and the new-player gift item is kept and
 * hidden if PlayerData reports it taken. Showing the shop hides the shop button on the property
 * display, and hiding it restores the button and resumes a paused revive countdown.
 */
using UnityEngine;

/// <summary>
/// Function： 商店面板
/// </summary>
public class ShopPanel : PanelBase {
    public static ShopPanel Instance;
    public Transform shopItemList;
    public GameObject newPlayerGiftItem;//新手礼包在商店里存在的物品 
    //初始化商店Panel
    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        InitItem();
    }
    private void InitItem()
    {
        int count = SingletonBase<AndroidShopData>.Instance.GetDataRow();
        for (int i = 0; i < count; i++)
        {
            // Each ShopItem gets id i+1, so loop index 8 is id 9, the new-player gift.
            GameObject go = ResoureManager.Instance.LoadUIItemPrefab("ShopItem");
            go.GetComponent<ShopItem>().Init(i+1);
            go.transform.SetParent(shopItemList);
            if (i < 3)
            {
                // Columns are x -230, 0 and 230. Row y is 245 for indices 0–2, -115 for 3–5 and
                // -475 for 6–8.
                go.transform.localPosition = new Vector3((i - 1) * 230, 245);
            }
            else if (i < 6)
            {
                go.transform.localPosition = new Vector3((i - 4) * 230, -115);
            }
            else if (i < 9)
            {
                go.transform.localPosition = new Vector3((i - 7) * 230, -475);
                if(i==8)
                {
                    // A true gift state hides the new-player gift item from the grid.
                    if(SingletonBase<PlayerData>.Instance.GetNewPlayerGiftState())
                    {
                        go.SetActive(false);
                    }
                    newPlayerGiftItem = go;
                }
            }
            UIDotweenEffect dotweenEffect = go.GetComponent<UIDotweenEffect>();
            // Staggers the appear effect by 0.05 seconds per item, so the ninth item waits 0.4
            // seconds.
            dotweenEffect.delayTime = 0.05f * i;
        }
        
    }
    public override void ShowPanel()
    {
        base.ShowPanel();
        ProppertyDisplayPanel.Instance.shopBtnObj.SetActive(false);
    }
    public override void HidePanel()
    {
        base.HidePanel();
        ProppertyDisplayPanel.Instance.shopBtnObj.SetActive(true);
        // Clears the pause set by ResurreecPanel.OnClickButton, but only while that panel is still
        // active.
        if (ResurreecPanel.Instance.gameObject.activeInHierarchy)
        {
            ResurreecPanel.Instance.isPauseCountDown = false;
        }
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.ShopPanel);
    }
}

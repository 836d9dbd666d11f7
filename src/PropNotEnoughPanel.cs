/*
 * Dialog for when the player lacks a prop: InitData records the shortfall and, for energy, offers
 * buying it with keys, while other props get a treasure button instead. ShowPanel hides the
 * property display panel if it was open and HidePanel brings it back. A successful exchange
 * deducts keys, grants the missing amount and runs the optional callback given to InitData.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PropNotEnoughPanel : PanelBase
{
    public static PropNotEnoughPanel Instance;

    public GameObject openTreasureBtn;
    public GameObject exchangeBtn;

    public Text titleText;
    public Text propCountText;
    public Text keyCountText;
    public Image propIconImage;

    int keyCount;
    int lackPropCount; //缺少的道具数量
    PropType lackPropType;
    int exchangeRate1 = 40;
    int exchangeRate2 = 500;

    Action Callback;
    bool isActivePropertyDisplayPanel;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    /// <summary>
    /// 道具不足时显示
    /// </summary>
    /// <param name="propCount">需要道具数量</param>
    public void InitData(int propCount, PropType type, Action e = null)
    {
        Callback = e;

        lackPropType = type;
        lackPropCount = propCount;

        titleText.text = PropTypeData.Instance.GetName((int)type) + "不够"; 
        propCountText.text = propCount.ToString();
        propIconImage.sprite = SpriteManager.Instance.GetSpriteByName(PropTypeData.Instance.GetPropIconName((int)type));

        if (type == PropType.Energy)
        {
            openTreasureBtn.SetActive(false);
            exchangeBtn.SetActive(true);
            // The key price uses integer division with a discount: 40 energy per key, minus one
            // key per 500. E.g. 30 needs 1 key, 100 needs 2 - 0 = 2, and 1000 needs 25 - 2 = 23.
            if (propCount <= exchangeRate1)
            {
                keyCount = 1;
            } 
            else
            {
                keyCount = propCount / exchangeRate1 - propCount / exchangeRate2;
            }
            keyCountText.text = keyCount.ToString();
        }
        else 
        {
            openTreasureBtn.SetActive(true);
            exchangeBtn.SetActive(false);
        }
    }

    public override void ShowPanel()
    {
        // Records whether the display panel was active so HidePanel restores it only in that case.
        isActivePropertyDisplayPanel = ProppertyDisplayPanel.Instance.gameObject.activeSelf;
        if (isActivePropertyDisplayPanel)
        {
            ProppertyDisplayPanel.Instance.HidePanel();
        }
        base.ShowPanel();
    }
    public override void HidePanel()
    {
        base.HidePanel();
        if (isActivePropertyDisplayPanel)
        {
            ProppertyDisplayPanel.Instance.ShowPanel();
        }
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.PropNotEnoughPanel);
    }

    /// <summary>
    /// 宝箱按钮
    /// </summary>
    public void OpenTreasureOnClick() 
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.PropNotEnoughPanel);
        UIManager.Instance.ShowPanel(PanelType.TreasurePanel);
    }

    public void ExchangeOnClick()
    {
        // The dialog closes first in both branches; with too few keys the shop opens and the
        // callback does not run.
        UIManager.Instance.HidePanel(PanelType.PropNotEnoughPanel);
        if (PlayerData.Instance.GetPropNum(PropType.Key) < keyCount)
        {
            UIManager.Instance.ShowPanel(PanelType.ShopPanel);
        }
        else
        {
            PlayerData.Instance.ReducePropNum(PropType.Key, keyCount);
            PlayerData.Instance.AddPropNum(lackPropType, lackPropCount);
            if (Callback != null)
            {
                Callback();
            }
        }
    }
}

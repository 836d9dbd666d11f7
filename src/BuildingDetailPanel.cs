/*
 * Builds an upgrade list for every building, with one BuildUnitItem row per saved unit id placed
 * under that building's parent, and shows the selected building's list. SelectPre and SelectNext
 * move the 1-based selection and switch gray-scale, glow and the top and bottom bars by the unlock
 * state, which PlayerData's event keeps current. During an upgrade, UpgradeOnClick hides the UI
 * and shows the skip mask. UpgradeCallBack, passed to BuildingUpgrade3DController.Upgrade by the
 * row, restores the UI and unlocks the next building once every unit of the current one reaches
 * level 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildingDetailPanel : PanelBase
{
    /// <summary>
    /// Set in InitPanel and read by BuildingUpgradItem rows for the selection and the callbacks.
    /// </summary>
    public static BuildingDetailPanel Instance = null;
    public GameObject goCloseBtn;                                                  //关闭按钮
    public GameObject clickSkipObj;                                                //点击跳过遮罩
    /// <summary>
    /// Indexed by building index minus one.
    /// </summary>
    public Transform[] buildItemParentArray;

    private int buildCount;                                                        //建筑物产业物个数
    /// <summary>
    /// 1-based: building 1 uses buildItemParentArray[0] and buildUnitUnlockState[0].
    /// </summary>
    public int curSelectBuildingIndex;
    private Dictionary<int, List<BuildingUpgradItem>> buildingUpgradItemDic = new Dictionary<int, List<BuildingUpgradItem>>();        //key为建筑所在场景Id，value为场景建筑子物品
    /// <summary>
    /// One entry per building, indexed by building index minus one: 0 is locked, 1 is unlocked.
    /// </summary>
    private int[] buildUnitUnlockState;

    private float doubleClickTimeInterVal = 0.3f;                                  //快速点击跳过时间间隔
    private float doubleClickCumulativeTime;                                       //快速点击跳过时间累积
    private bool isWithinTimeInterVal;
    private int clickCount = 0;                                                    //点击次数

    public override void InitPanel()
    {
        Instance = this;

        base.InitPanel();
        EventTriggerListener.Get(goCloseBtn).onClick = CloseOnClick;
        clickSkipObj.SetActive(false);
        InitData();

    }

    void InitData()
    {
        //赋值建筑物个数
        buildCount = SingletonBase<BuildingData>.Instance.GetDataRow();
        //取得当前的场景信息
        curSelectBuildingIndex = SingletonBase<PlayerData>.Instance.GetSelectScene();
        // Shows the selected building's list; SelectPre and SelectNext hide the old list and show
        // the new one.
        buildItemParentArray[curSelectBuildingIndex - 1].gameObject.SetActive(true);

        //根据场景个数和当前场景的建筑物的个数创建场景下所有产业物预制体
        for (int i = 0; i < buildCount; i++)
        {
            //根据建筑ID取出子物品的属性
            int[] ids = SingletonBase<PlayerData>.Instance.GetBuildingUnitItemState(i + 1);
            List<BuildingUpgradItem> curSceenItemList = new List<BuildingUpgradItem>();
            for (int j = 0; j < ids.Length; j++)
            {
                //加载预制体
                GameObject buildItme = ResoureManager.Instance.LoadUIItemPrefab("BuildUnitItem");
                buildItme.transform.SetParent(buildItemParentArray[i]);
                // Rows stack downward 155 units apart, so row 0 sits at y 0 and row 2 at y -310.
                buildItme.transform.localPosition = j * -155 * Vector3.up;
                //给相应的产业物赋值
                BuildingUpgradItem b = buildItme.GetComponent<BuildingUpgradItem>();
                b.Init(ids[j]);
                curSceenItemList.Add(b);
            }
            // The key is the 1-based building index, the same form as curSelectBuildingIndex.
            buildingUpgradItemDic.Add(i + 1, curSceenItemList);
        }

        buildUnitUnlockState = SingletonBase<PlayerData>.Instance.GetBuildUnitUnlockState();
        // Keeps buildUnitUnlockState in step whenever PlayerData changes the unlock states.
        SingletonBase<PlayerData>.Instance.BuildUnitStateChangeEvent += UnlockBuildUnitState;

    }

    /// <summary>
    /// Turns the bottom building tip on as soon as one row of the selected building can upgrade
    /// now; if no row can, the tip is cleared.
    /// </summary>
    public void CheckUpgradeTip()
    {
        if (buildingUpgradItemDic.ContainsKey(curSelectBuildingIndex))
        {
            for (int i = 0; i < buildingUpgradItemDic[curSelectBuildingIndex].Count; i++)
            {
                if (buildingUpgradItemDic[curSelectBuildingIndex][i].CheckUpgradeTip())
                {
                    BottomParts.Instance.SetBuildingTip(true);
                    return;
                }
            }
        }

        BottomParts.Instance.SetBuildingTip(false);
    }

    void UnlockBuildUnitState(int[] state)
    {
        this.buildUnitUnlockState = state;
    }

    public void SelectPre()
    {
        // Already at the first building, so the index never drops below 1.
        if (curSelectBuildingIndex <= 1)
            return;
        buildItemParentArray[curSelectBuildingIndex - 1].gameObject.SetActive(false);
        curSelectBuildingIndex -= 1;
        buildItemParentArray[curSelectBuildingIndex - 1].gameObject.SetActive(true);
        // State 0 grays the scene, turns the glow off and hides the top and bottom bars. State 1
        // reverses all three. Any other value leaves the effects unchanged.
        if (buildUnitUnlockState[curSelectBuildingIndex - 1] == 0)
        {
            GrayScaleEffect.Instance.TurnOnGrayScale();
            GlowEffectControl.Instance.TurnOffGlowEffect();
            MaininterfacePanel.Instance.HideTopAndBottom();
        }
        else if (buildUnitUnlockState[curSelectBuildingIndex - 1] == 1)
        {
            GrayScaleEffect.Instance.TurnOffGrayScale();
            GlowEffectControl.Instance.TurnOnGlowEffect();
            MaininterfacePanel.Instance.ShowTopAndBottom();
        }

        CheckUpgradeTip();
    }

    public void SelectNext()
    {
        // buildCount is the last valid 1-based index.
        if (curSelectBuildingIndex >= buildCount)
            return;
        buildItemParentArray[curSelectBuildingIndex - 1].gameObject.SetActive(false);
        curSelectBuildingIndex += 1;
        buildItemParentArray[curSelectBuildingIndex - 1].gameObject.SetActive(true);
        if (buildUnitUnlockState[curSelectBuildingIndex - 1] == 0)
        {
            GlowEffectControl.Instance.TurnOffGlowEffect();
            GrayScaleEffect.Instance.TurnOnGrayScale();
            MaininterfacePanel.Instance.HideTopAndBottom();
        }
        else if (buildUnitUnlockState[curSelectBuildingIndex - 1] == 1)
        {
            GrayScaleEffect.Instance.TurnOffGrayScale();
            GlowEffectControl.Instance.TurnOnGlowEffect();
            MaininterfacePanel.Instance.ShowTopAndBottom();
        }

        CheckUpgradeTip();
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        ProppertyDisplayPanel.Instance.ShowPanel();
    }

    public override void HidePanel()
    {
        base.HidePanel();
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
        ProppertyDisplayPanel.Instance.HidePanel();
    }

    public void CloseOnClick(GameObject go)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.BuildingDetailPanel);
    }

    /// <summary>
    /// 点击之后遮罩出来跳过升级动画
    /// </summary>
    public void DoubleSkipOnClick()
    {
        clickCount++;
        // The first click opens a 0.3 s window, and a second click inside it triggers the skip.
        // Example: clicks at 0 s and 0.2 s skip. Clicks at 0 s and 0.4 s do not, because the
        // window reset clickCount at 0.3 s and the later click opens a new window.
        if (!isWithinTimeInterVal)
        {
            StartCoroutine("IEDoubleClick");
        }
        else
        {
            if (clickCount >= 2)
            {
                BuildingUpgrade3DController.Instance.SkipUpgradeEffect();
                clickCount = 0;
            }
        }
    }

    /// <summary>
    /// Sums Time.deltaTime, so the window follows scaled game time.
    /// </summary>
    IEnumerator IEDoubleClick()
    {
        isWithinTimeInterVal = true;
        doubleClickCumulativeTime = 0f;
        while (doubleClickCumulativeTime < doubleClickTimeInterVal)
        {
            doubleClickCumulativeTime += Time.deltaTime;
            yield return null;
        }
        isWithinTimeInterVal = false;
        // Clears the count so that a lone click does not carry into the next window.
        clickCount = 0;
    }

    public void UpgradeOnClick()
    {
        //上拉下来准备升级效果
        UIManager.Instance.isCanBack = false;
        UIDotweenEffect[] tweens = base.gameObject.GetComponentsInChildren<UIDotweenEffect>();
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].DotweenEffectRewind(null);
        }

        ProppertyDisplayPanel.Instance.HidePanel();
        CharacterShowManager.Instance.HideCurChar();
        // The mask stays up until UpgradeCallBack hides it.
        clickSkipObj.SetActive(true);

        // Runs after the row has already stored its new level and cost, so the tip reflects the
        // upgraded state.
        CheckUpgradeTip();
    }

    public void UpgradeCallBack()
    {
        clickSkipObj.SetActive(false);
        UIManager.Instance.isCanBack = true;
        CharacterShowManager.Instance.ShowCurChar();
        UIManager.Instance.HidePanel(PanelType.BuildingDetailPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
        MaininterfacePanel.Instance.ScoreMultipleChangeAnim();
        // Unlocks the next building only when the current one is not the last and all its units
        // are at level 5.
        if (CheckUnlockBuildUnit())
        {
            UnlockNextBuildUnit();
        }
    }

    /// <summary>
    /// 判断当前场景是否满级
    /// </summary>
    /// <returns></returns>
    bool CheckUnlockBuildUnit()
    {
        // The last building has no next building to unlock.
        if (curSelectBuildingIndex >= buildCount)
        {
            return false;
        }

        int[] ids = SingletonBase<PlayerData>.Instance.GetBuildingUnitItemState(curSelectBuildingIndex);
        for (int i = 0; i < ids.Length; i++)
        {
            // Level 5 is the cap that BuildingUpgradItem also uses.
            if (Util.GetUnitLevel(ids[i]) < 5)
            {
                return false;
            }
        }

        return true;
    }

    public void UnlockNextBuildUnit()
    {
        //解锁下一个建造物
        if (curSelectBuildingIndex < buildUnitUnlockState.Length && buildUnitUnlockState[curSelectBuildingIndex] == 0)
        {
            // Stores the unlock, unlocks the next building's character and scene, saves, and then
            // switches the main view one building to the right.
            SingletonBase<PlayerData>.Instance.SetBuildUnitUnlockState(curSelectBuildingIndex, 1);
            CharacterDetailPanel.Instance.UnlockCharacterByBuildUnit(curSelectBuildingIndex + 1);
            SingletonBase<PlayerData>.Instance.SetSceneState(curSelectBuildingIndex + 1, 1);
            SingletonBase<PlayerData>.Instance.SaveData();
            MaininterfacePanel.Instance.RightSwitchSceneOnClick();
        }
    }

    /// <summary>
    /// ShowPanel时判断是否解锁当前场景的建筑，没解锁则解锁
    /// </summary>
    public void UnlockCurrentBuildUnit()
    {
        // Unlocks the selected building itself with the same steps as UnlockNextBuildUnit, but
        // with no state check and no scene switch.
        SingletonBase<PlayerData>.Instance.SetBuildUnitUnlockState(curSelectBuildingIndex - 1, 1);
        SingletonBase<PlayerData>.Instance.SetSceneState(curSelectBuildingIndex, 1);
        CharacterDetailPanel.Instance.UnlockCharacterByBuildUnit(curSelectBuildingIndex);
        SingletonBase<PlayerData>.Instance.SaveData();
    }

}

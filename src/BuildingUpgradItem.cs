/*
 * One row of the upgrade list for a single building unit, whose id moves to id + 1 with each
 * level, so the next level's data is read at id + 1. Init fills five level icons, shows either the
 * cost controls or the max-level marker, and subscribes to the energy or crystal event that
 * matches the cost type, so currentPropCount follows the player's stock. OnClick upgrades at once
 * when the stock covers the cost; otherwise it opens PropNotEnoughPanel with SuccessUpgrade as the
 * callback. SuccessUpgrade starts the 3D upgrade, advances the row, deducts the cost and saves.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuildingUpgradItem : MonoBehaviour
{
    public GameObject upgradeBtnObj;                                          //升级按钮的父物体 满级的时候隐藏它
    public GameObject maxLevelObj;                                            //满级之后出现的物体
    public GameObject hintObj;                                                //hint提示物体 满级后隐藏
    /// <summary>
    /// Ranges from 0 to 5, and 5 is the cap.
    /// </summary>
    private int currentLevel;                                                 //当前等级初始值
    private int currentPropCount;                                             //当前道具拥有数量
    private int upgradePropCost;                                              //升级需要道具数量
    /// <summary>
    /// Increased by one on each upgrade, so it always names the unit at its current level.
    /// </summary>
    private int buildUnitId;                                                  //关联数据
    private int propIndex;                                                    //道具类型
    public Text currentPropCountText;                                         //用于显示当前道具数量
    public Text upgradePropCostText;                                          //用于显示升级需要道具数量
    public Text hintNumberText;                                               //hint提示中的数字
    public Image costTypeImage;                                               //消耗道具类型图片
    public Image upgradeBtnImage;                                             //升级按钮背景图片
    /// <summary>
    /// Five slots, where slot i holds the icon for level i + 1.
    /// </summary>
    public Image[] buildFrontArray = new Image[5];                            //前景图像数组
    public Image[] buildBackArray = new Image[5];                             //背景图像数组

    /// <summary>
    /// 初始化部分数据，不同等级的背景图 前景图数据，消耗道具类型，data部分数据
    /// </summary>
    /// <param name="_buildUnitId"></param>
    public void Init(int _buildUnitId)
    {

        buildUnitId = _buildUnitId;
        currentLevel = Util.GetUnitLevel(buildUnitId);
        for (int i = 0; i < buildFrontArray.Length; i++)
        {
            //加载出不同阵营从 0-5 阶的不同建筑图标
            buildBackArray[i].sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<BuildingUnitData>.Instance.GetIconBgName(buildUnitId - currentLevel + 1 + i));
            buildFrontArray[i].sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<BuildingUnitData>.Instance.GetIconName(buildUnitId - currentLevel + 1 + i));
            buildBackArray[i].SetNativeSize();
            buildFrontArray[i].SetNativeSize();
            // Front icons show the levels already reached; level 3 shows slots 0 to 2.
            if (i < currentLevel)
            {
                buildFrontArray[i].gameObject.SetActive(true);
            }
            else
            {
                buildFrontArray[i].gameObject.SetActive(false);
            }
        }
        // At max level no cost data is read and no event is subscribed.
        if (currentLevel >= 5)
        {
            upgradeBtnObj.SetActive(false);
            hintObj.SetActive(false);
            maxLevelObj.SetActive(true);
        }
        else
        {
            upgradeBtnObj.SetActive(true);
            hintObj.SetActive(true);
            maxLevelObj.SetActive(false);
            // The cost type and amount come from the next level's row, buildUnitId + 1.
            propIndex = SingletonBase<BuildingUnitData>.Instance.GetCostType(buildUnitId + 1); //获取相应物品的消耗资源类型 1能量 2水晶
            costTypeImage.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(propIndex));
            upgradePropCost = SingletonBase<BuildingUnitData>.Instance.GetCostCount(buildUnitId + 1);    //获取升级所需要的道具数量
            upgradePropCostText.text = upgradePropCost.ToString();
            //刷新升级需求道具的文本数量为玩家拥有的数量
            hintNumberText.text = SingletonBase<PlayerData>.Instance.GetPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propIndex)).ToString();
            //当前拥有数量根据数据刷新字符串,这一步是为了初始化
            CurrentPropCountChange(SingletonBase<PlayerData>.Instance.GetPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propIndex)));
            //监听器构造，新建物品数量变更处理函数和添加背包数据中增删物品的监听函数，每个产业物都是一个监听器。
            SetDelegate(true);
        }
    }

    /// <summary>
    /// 监听升级所需物品数量变化事件
    /// </summary>
    public void SetDelegate(bool isAdd)
    {
        // Only Energy and Crystal have events, so any other prop type leaves the handler
        // unattached and currentPropCount stays at its Init value.
        switch (SingletonBase<PropTypeData>.Instance.GetPropType(propIndex))
        {
            case PropType.Energy:
                if (isAdd)
                {
                    SingletonBase<PlayerData>.Instance.EnergyChangeEvent += CurrentPropCountChange;
                }
                else
                {
                    SingletonBase<PlayerData>.Instance.EnergyChangeEvent -= CurrentPropCountChange;
                }
                break;
            case PropType.Crystal:
                if (isAdd)
                {
                    SingletonBase<PlayerData>.Instance.CrystalChangeEvent += CurrentPropCountChange;
                }
                else
                {
                    SingletonBase<PlayerData>.Instance.CrystalChangeEvent -= CurrentPropCountChange;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 刷新当前产业物id，当前拥有道具数量，当前升级消耗道具数量
    /// </summary>
    /// <param name="num">新的拥有的相应物品数量</param>
    private void CurrentPropCountChange(int num)
    {
        // Updates only the held count; upgradePropCost is left unchanged.
        currentPropCount = num;
        hintNumberText.text = currentPropCount.ToString();
    }

    public bool CheckUpgradeTip()
    {
        //刷新当前产业物ID，不是被选中控制面板中的产业物，则不显示当前道具可升级图标
        if (BuildingDetailPanel.Instance.curSelectBuildingIndex
            == Util.GetBuildingIndexByUnitId(buildUnitId)
            && currentPropCount >= upgradePropCost
            && currentLevel < 5)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 点击升级后根据能量或者水晶是否足够决定升级还是背包区弹出补给。
    /// </summary>
    public void OnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        if (currentPropCount >= upgradePropCost)
        {
            //直接升级
            SuccessUpgrade();
        }
        else
        {
            // Asks the panel for the shortfall, so a cost of 50 with 30 in stock asks for 20.
            PropNotEnoughPanel.Instance.InitData(upgradePropCost - currentPropCount, SingletonBase<PropTypeData>.Instance.GetPropType(propIndex), SuccessUpgrade);
            UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
        }
    }

    private void SuccessUpgrade()
    {
        // Uses the id from before the upgrade, because buildUnitId is advanced below.
        BuildingUpgrade3DController.Instance.Upgrade(buildUnitId, BuildingDetailPanel.Instance.UpgradeCallBack);
        BottomParts.Instance.SetBuildingTip(false);
        // currentLevel still holds the old level here, so this lights the slot for the new level.
        // From level 2, that is slot 2, the level 3 icon.
        buildFrontArray[currentLevel].gameObject.SetActive(true);
        currentLevel++;
        buildUnitId++;
        // Keeps the cost just paid, because upgradePropCost is overwritten for the next level
        // below.
        int tempUpgradePropCost = upgradePropCost;
        if (currentLevel >= 5)
        {                                                           //到5级隐藏hintObj maxLevelObj出现
            upgradeBtnObj.SetActive(false);
            hintObj.SetActive(false);
            maxLevelObj.SetActive(true);
            // int.MaxValue makes the stock tests in OnClick and CheckUpgradeTip fail from now on.
            upgradePropCost = int.MaxValue;
        }
        else
        {                                                                       //不到5级根据最新lv数据刷新升级数量文本
            // buildUnitId already names the new level, so + 1 reads the cost of the level after
            // it.
            upgradePropCost = SingletonBase<BuildingUnitData>.Instance.GetCostCount(buildUnitId + 1);
            upgradePropCostText.text = upgradePropCost.ToString();
        }


        //升级完毕之后触发扣除具体道具数量
        SingletonBase<PlayerData>.Instance.ReducePropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propIndex), tempUpgradePropCost);
        //升级完毕倍数增加
        SingletonBase<PlayerData>.Instance.AddScoreMultiple(1);
        //升级完毕刷新当前建造物数据
        SingletonBase<PlayerData>.Instance.SetBuildingUnitItemState(buildUnitId);
        SingletonBase<PlayerData>.Instance.SaveData();

        // Runs last, so its tip check sees the new level and cost.
        BuildingDetailPanel.Instance.UpgradeOnClick();
    }

}

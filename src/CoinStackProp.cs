/*
 * On collection, hides the prop, adds the reward table's count to the energy total, then plays the
 * pickup effect and shows the reward's icon and count.
 */
using UnityEngine;

#region 使用说明
//描述：金币堆道具，继承自道具类
#endregion

public class CoinStackProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetManyCoin);

        // The row is looked up once, and it supplies both the amount added and the amount shown.
        int index = SingletonBase<RewardData>.Instance.GetIndex(id);
        SingletonBase<GameData>.Instance.EnergyCount += SingletonBase<RewardData>.Instance.GetItemCount(index);

        //金币光效
        PlayerController.Instance.playerPropController.PropEffect();

        //显示
        GameUIPanel.Instance.GetPropItem(SingletonBase<RewardData>.Instance.GetIconName(index), SingletonBase<RewardData>.Instance.GetItemCount(index));
    }
}

/*
 * On collection, hides the prop, adds the reward table's count to the player's normal treasure
 * count, and plays the pickup effect.
 */
using UnityEngine;

#region 使用说明
//描述：礼物盒道具，继承自道具类
#endregion

public class GiftBoxProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();
        Hide();

        AudioManager.Instance.PlaySound(SoundName.GetTreasure);

        int index = SingletonBase<RewardData>.Instance.GetIndex(id);
        SingletonBase<PlayerData>.Instance.AddNormalTreasureCount(SingletonBase<RewardData>.Instance.GetItemCount(index));

        //礼物盒光效
        PlayerController.Instance.playerPropController.PropEffect();
        // No icon or count is passed here, unlike the coin and key props.
        GameUIPanel.Instance.GetTreasure();
    }
}

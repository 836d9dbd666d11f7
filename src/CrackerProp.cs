/*
 * On collection, hides the prop, adds the reward table's count to the player's key stock, then
 * plays the pickup effect and shows the reward's icon and count.
 */
using UnityEngine;

#region 使用说明
//描述：钥匙道具，继承自道具类
#endregion

public class CrackerProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetKey);

        int index = SingletonBase<RewardData>.Instance.GetIndex(id);
        // The amount comes from the row found by this prop's id, which is the same row the display
        // below reads.
        SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Key, SingletonBase<RewardData>.Instance.GetItemCount(index));

        //钥匙光效
        PlayerController.Instance.playerPropController.PropEffect();

        //显示
        GameUIPanel.Instance.GetPropItem(SingletonBase<RewardData>.Instance.GetIconName(index), SingletonBase<RewardData>.Instance.GetItemCount(index));
    }
}

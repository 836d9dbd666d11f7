/*
 * On collection, hides the prop, plays its sound and starts the double-coin state on the player's
 * prop controller, followed by the pickup effect.
 */
using UnityEngine;

#region 使用说明
//描述：双倍金币道具，继承自道具类
#endregion

public class DoubleCoinProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetDoubleCoin);
        PlayerController.Instance.playerPropController.StartDoubleCoin();
        //金币光效
        PlayerController.Instance.playerPropController.PropEffect();
    }

}

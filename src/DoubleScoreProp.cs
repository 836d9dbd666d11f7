/*
 * On collection, hides the prop, plays its sound and starts the double-score state on the player's
 * prop controller, followed by the pickup effect.
 */
using UnityEngine;

#region 使用说明
//描述：双倍积分道具，继承自道具类
#endregion


public class DoubleScoreProp : PropBase {

    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetDoubleScore);
        PlayerController.Instance.playerPropController.StartDoubleScore();
        //积分光效
        PlayerController.Instance.playerPropController.PropEffect();

    }

}

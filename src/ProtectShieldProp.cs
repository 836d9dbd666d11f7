/*
 * On collection, hides the prop, plays its sound, starts the shield state with the pickup effect,
 * and adds one to the collect-shield task tally.
 */
using UnityEngine;

#region 使用说明
//描述：护盾道具，继承自道具类
#endregion

public class ProtectShieldProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();
        Hide();

        AudioManager.Instance.PlaySound(SoundName.GetSheild);

        PlayerController.Instance.playerPropController.StartProtectShield();
        //护盾光效
        PlayerController.Instance.playerPropController.PropEffect();

        // Each shield pickup counts once toward the task, even if a shield is already active.
        SingletonBase<GameData>.Instance.TaskCollectSheild += 1;

    }
}

/*
 * When collected, hides the prop, switches the player into flight, then plays the prop pickup
 * effect.
 */
using UnityEngine;

#region 使用说明
//描述：飞机道具，继承自道具类
#endregion


public class AircraftProp : PropBase {

    public override void GetItem()
    {
        base.GetItem();
        Hide();
        PlayerController.Instance.playerMoveController.StartFly();
        PlayerController.Instance.playerPropController.PropEffect();
    }
}

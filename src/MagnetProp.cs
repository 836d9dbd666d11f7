/*
 * On collection, hides the prop, starts the magnet state and pickup effect, and adds one to the
 * collect-magnet task tally.
 */
using UnityEngine;

#region 使用说明
//描述：磁铁道具，继承自道具类
#endregion

public class MagnetProp : PropBase {

    public override void GetItem()
    {
        base.GetItem();
        Hide();
        PlayerController.Instance.playerPropController.StartMagnet();
        //磁铁光效
        PlayerController.Instance.playerPropController.PropEffect();

        SingletonBase<GameData>.Instance.TaskCollectMagnet+=1;
    }
}

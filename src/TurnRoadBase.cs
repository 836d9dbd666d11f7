/*
 * Extends RoadBase so that Init also finds a child named TurnEndPoint when none was assigned.
 */
using UnityEngine;

/// <summary>
/// 地形的母类，主要用于脚本判断该对象是否是Y轴可转向的地面
/// </summary>
public class TurnRoadBase : RoadBase
{
    /// <summary>
    /// 结束点
    /// </summary>
    public Transform turnEndPointTran;

    public override void Init(int Id)
    {
        base.Init(Id);
        if (turnEndPointTran == null)
        {
            turnEndPointTran = transform.Find("TurnEndPoint");
        }
    }
}

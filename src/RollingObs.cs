/*
 * Obstacle that moves along its own negative z axis at moveSpeed units per second while its model
 * spins about local x at rollSpeed degrees per second.
 */
using UnityEngine;

public class RollingObs : ObstacleBase
{

    public float moveSpeed;
    public float rollSpeed;
    public Transform modelTran;
    #region 统一的触发接口
    public override void OnUpdate(float deltaTime)
    {
        transform.Translate(Vector3.back * moveSpeed * deltaTime);
        //自身滚动
        modelTran.Rotate(new Vector3(rollSpeed * deltaTime, 0, 0));
    }
    #endregion
}

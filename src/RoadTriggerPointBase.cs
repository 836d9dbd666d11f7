using UnityEngine;

/// <summary>
/// 检查点基类基本功能：设置当前“检查点类型”信息。
/// 角色检查点检测使用，用于检查点类型基础信息。可并用于车道变换点检测。
/// </summary>
public class RoadTriggerPointBase : MonoBehaviour
{
	/// <summary>
    /// 当碰到拾取时会调用
    /// </summary>
    /// <param name="col"></param>
    public virtual void TriggerPointEnter(Collider col)
    {

    }

    /// <summary>
    /// 当移出拾取后会调用
    /// </summary>
    /// <param name="col"></param>
    public virtual void TriggerPointExit(Collider col)
    {

    }
}

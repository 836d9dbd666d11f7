/// <summary>
/// 路段结构体
/// </summary>
public class SectionStruct
{
    /// <summary>
    /// 标识
    /// </summary>
    public int id;

    // -----------------------与转换配置表相关-----------------------

    /// <summary>
    /// 场景Prefab ID
    /// </summary>
    public int sectionId;

    /// <summary>
    /// 优化等级
    /// </summary>
    public int priority;

    /// <summary>
    /// 开始场景类型
    /// </summary>
    public SceneType startSceneType;

    /// <summary>
    /// 结束场景类型
    /// </summary>
    public SceneType endSceneType;

    /// <summary>
    /// 速度类型
    /// </summary>
    public SpeedType speedType;

    /// <summary>
    /// 是否有转向口
    /// </summary>
    public bool hasTurnDoor;

    /// <summary>
    /// 是否有检查点
    /// </summary>
    public bool hasCheckPoint;

    // -------------------------------------------------------------

    /// <summary>
    /// 是否是飞行块
    /// </summary>
    public bool isFlySection;
}

/// <summary>
/// 场景结构体
/// </summary>
public class SceneStruct
{
    /// <summary>
    /// 场景类型
    /// </summary>
    public SceneType sceneType;

    /// <summary>
    /// 优化等级
    /// </summary>
    public int priority;
}

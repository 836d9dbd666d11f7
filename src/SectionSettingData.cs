/*
 * Holds the tuning values for section generation as a ScriptableObject asset, loaded on first use
 * from Resources under the name Section Setting Data. The per-level condition arrays and section
 * counts work as a pair. GetSectionCountBySpeedType tells CreateSectionManager how many sections a
 * speed level lasts, and GetHasCheckPointBySpeedTypeIndex says whether the section at a given
 * index in that level needs a checkpoint. The remaining fields are plain values, such as
 * coinDeltaAngle for the spacing of coin start angles.
 */
using UnityEngine;

/// <summary>
/// 路段设置数据
/// </summary>
public class SectionSettingData : ScriptableObject 
{
    /// <summary>
    /// 有没有检查点的条件队列数据
    /// </summary>
    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed1SectionCondition;

    /// <summary>
    /// Entry i applies to the i-th section at speed level 2. Each condition array needs at least as
    /// many entries as its level's section count below, since that count bounds the index used for
    /// lookups.
    /// </summary>
    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed2SectionCondition;

    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed3SectionCondition;

    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed4SectionCondition;

    [Header("0:展示场景，1:Low，2:Middle，3:Hight")]
    // 高度视角，数组：0:展示场景，1:Low，2:Middle，3:Hight
    public float[] farClipPlaneArr;

    [Header("磁铁吸附的前置值")]
    // 磁铁吸附的前置值，根据速度等级设置磁铁吸附的前置值
    public float[] magnetForwardLevel;

    [Header("速度等级1的路段组数量")]
    /// <summary>
    /// 速度等级1中的路段数量组
    /// </summary>
    public int Speed1SectionCount = 1;

    [Header("速度等级2的路段组数量")]
    /// <summary>
    /// 速度等级2中的路段数量组
    /// </summary>
    public int Speed2SectionCount = 2;

    [Header("速度等级3的路段组数量")]
    /// <summary>
    /// 速度等级3中的路段数量组
    /// </summary>
    public int Speed3SectionCount = 2;

    [Header("速度等级4的路段组数量")]
    /// <summary>
    /// 速度等级4中的路段数量组
    /// </summary>
    public int Speed4SectionCount = 3;

    [Header("车灯闪亮的距离")]
    // 车灯闪亮的距离
    public float lightDistance = 50f;

    [Header("金币初始角度的差值")]
    // 金币初始角度的差值
    public float coinDeltaAngle = 15;

    [Header("金币旋转的速度")]
    // 金币旋转的速度
    public float coinRotateSpeed = 50;

    [Header("障碍物从空中开始掉落时，与角色的Z轴距离")]
    // 障碍物从空中开始掉落时，与角色的Z轴距离
    public float fallDownDistance = 80;

    // -------------------------------------------------

    // 实例对象
    private static SectionSettingData _instance = null;

    public static SectionSettingData Instance
    {
        get
        {
            // The asset loads on first access. If no asset of that name exists, the property stays
            // null and the load is tried again on the next access.
            if (_instance == null)
            {
                _instance = Resources.Load<SectionSettingData>("Section Setting Data");
            }
            return _instance;
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshData()
    {
        // This replaces the cached instance with a fresh load, even when one is already cached.
        _instance = Resources.Load<SectionSettingData>("Section Setting Data");
    }

    /// <summary>
    /// 获取速度类型中一共有多少段路
    /// </summary>
    /// <param name="sType"></param>
    /// <returns></returns>
    public int GetSectionCountBySpeedType(SpeedType sType)
    {
        // Levels other than the four listed give 0.
        int count = 0;
        switch (sType)
        {
            case SpeedType.One:
                count = Speed1SectionCount;
                break;
            case SpeedType.Two:
                count = Speed2SectionCount;
                break;
            case SpeedType.Three:
                count = Speed3SectionCount;
                break;
            case SpeedType.Four:
                count = Speed4SectionCount;
                break;
        }
        return count;
    }

    /// <summary>
    /// 根据速度类型和Index获取是否有检查点
    /// </summary>
    /// <param name="sType"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool GetHasCheckPointBySpeedTypeIndex(SpeedType sType, int index)
    {
        int hasCheckPoint = 0;
        switch (sType)
        {
            case SpeedType.One:
                hasCheckPoint = Speed1SectionCondition[index];
                break;
            case SpeedType.Two:
                hasCheckPoint = Speed2SectionCondition[index];
                break;
            case SpeedType.Three:
                hasCheckPoint = Speed3SectionCondition[index];
                break;
            case SpeedType.Four:
                hasCheckPoint = Speed4SectionCondition[index];
                break;
        }
        // Only an exact 1 counts as a checkpoint, and any other value reads as none. For example,
        // a Speed2SectionCondition of {1, 0} means the first level-2 section has a checkpoint and
        // the second has none.
        return hasCheckPoint == 1 ? true : false;
    }

    /// <summary>
    /// 根据速度等级获取磁铁吸附的前置值
    /// </summary>
    /// <returns></returns>
    public float GetMagnetForward()
    {
        // speedLevelIndex must lie within the length of magnetForwardLevel.
        return magnetForwardLevel[PlayerMoveData.Instance.speedLevelIndex];
    }
}

/*
 * A group item that updates its child items each frame and then slides the whole group backward.
 * It also supplies coins with angles that rise in steps.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 组合物品基类(多item组成)
/// </summary>
public class GroupBase : ItemBase
{
    /// <summary>
    /// 分组id 继承于配置表
    /// </summary>
	public int groupId;
    public float moveSpeed;
    public List<ItemBase> itemList = new List<ItemBase>();


    int itemCount;
    /// <summary>
    /// 金币弯曲值
    /// </summary>
    float coinEulerAngles;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitData(int id)
    {
        base.InitData(id);
        // The list is cleared on every InitData, so children must be added again after each reuse.
        itemList.Clear();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        itemCount = itemList.Count;
        // Children are updated before the group moves in the same frame.
        for (int i = 0; i < itemList.Count; ++i)
        {
            itemList[i].OnUpdate(deltaTime);
        }

        if (moveSpeed == 0)
        {
            return;
        }
        this.transform.Translate(Vector3.back * moveSpeed * deltaTime);
    }

    public float GetCoinEulerAngles()
    {
        // The angle is returned before it is advanced, and only the returned value wraps. With a
        // step of 30, calls return 0, 30, ... 330, 0.
        float curCoinAngle = coinEulerAngles % 360;
        coinEulerAngles += SectionSettingData.Instance.coinDeltaAngle;
        return curCoinAngle;
    }
}

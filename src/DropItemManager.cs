/*
 * Picks weighted random rewards and props from two tables and spawns their prefabs from a shared
 * object pool. Init loads each table's ids and rates and sums the rates scaled by 100. DropReward
 * and DropProp roll an index with GetDropIndex, look up the prefab name for that id, spawn it at
 * the given position and initialise its ItemBase with the id. Recycle resets an item and hands it
 * back to the pool. Init has to run before any drop, since it binds the pool and fills the lists.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class DropItemManager : SingletonBase<DropItemManager>
{
    /// <summary>
    /// Bound to the pool named ItemPool in Init; both drop methods spawn from it and Recycle
    /// despawns into it.
    /// </summary>
    private SpawnPool itemPool;

    // 掉落的物体的下标
    private int dropIndex;

    // 掉落物体的数量
    private int itemSumValue;
    /// <summary>
    /// Each sum is the total of its table's rates times 100, each rate rounded to an int;
    /// GetDropIndex rolls an integer from 1 up to it.
    /// </summary>
    private int propSumValue;

    /// <summary>
    /// Parallel lists: entry i of the id list and entry i of the rate list come from the same table
    /// row, i+1.
    /// </summary>
    private List<int> itemIdList = new List<int>();
    private List<float> itemRateList = new List<float>();

    // 随机道具id列表
    private List<int> propIdList = new List<int>();
    // 随机道具概率列表
    private List<float> propRateList = new List<float>();

    public void Init()
    {
        itemPool = PoolManager.Pools["ItemPool"];
        itemIdList.Clear();
        itemRateList.Clear();
        var dataCount = SingletonBase<RewardData>.Instance.GetDataRow();
        itemSumValue = 0;
        propSumValue = 0;
        // Table rows are numbered from 1, so row i lands at list index i-1. Example: rates 0.5,
        // 0.3 and 0.2 give a sum of 50 + 30 + 20 = 100.
        for (var i = 1; i <= dataCount; i++)
        {
            itemIdList.Add(SingletonBase<RewardData>.Instance.GetItemId(i));
            var rate = SingletonBase<RewardData>.Instance.GetItemRate(i);
            itemRateList.Add(rate);
            itemSumValue += Mathf.RoundToInt(rate * 100);
        }

        // The prop lists and their sum are filled the same way from the random-prop table.
        var propDataCount = SingletonBase<RandomPropData>.Instance.GetDataRow();
        for (var i = 1; i <= propDataCount; i++)
        {
            propIdList.Add(SingletonBase<RandomPropData>.Instance.GetItemId(i));
            var rate = SingletonBase<RandomPropData>.Instance.GetItemRate(i);
            propRateList.Add(rate);
            propSumValue += Mathf.RoundToInt(rate * 100);
        }
    }

    /// <summary>
    /// 获取奖励下标
    /// </summary>
    /// <returns></returns>
    private int GetDropIndex(List<int> idList, List<float> rateList, int sumValue)
    {
        if (idList == null || idList.Count == 0)
        {
            return -1;
        }

        // 检查概率列表是否为空
        if (rateList == null || rateList.Count == 0)
        {
            return -1;
        }

        // Weighted pick: the roll is compared against a running total of rate times 100. With
        // rates 0.5, 0.3, 0.2 and a sum of 100, a roll of 65 fails at 50 and passes at 80, giving
        // index 1.
        var startValue = 0f;
        // 随机一个概率
        var randomValue = Random.Range(1, sumValue + 1);
        for (var i = 0; i < idList.Count; i++)
        {
            // An id with no matching rate adds nothing to the running total, so it can't be
            // picked.
            if (i >= rateList.Count)
            {
                startValue = startValue + 0;
            }
            else
            {
                startValue = startValue + rateList[i] * 100;
            }

            if (randomValue <= startValue)
            {
                return i;
            }
        }

        // Reached when the roll is above every running total, for example when all rates are zero.
        return -1;
    }

    /// <summary>
    /// 掉落道具
    /// </summary>
    /// <param name="pos"></param>
    public Transform DropReward(Vector3 pos, bool isMaxBox = false)
    {
        // A result of -1 means nothing drops and null is returned.
        dropIndex = GetDropIndex(itemIdList, itemRateList, itemSumValue);

        if (dropIndex == -1)
        {
            return null;
        }

        // With isMaxBox, index 0 is rerolled until another row comes up, so the first reward row
        // is dropped from a max box only when no other row has a rate.
        while (isMaxBox && dropIndex == 0 && itemSumValue > Mathf.RoundToInt(itemRateList[0] * 100))
        {
            dropIndex = GetDropIndex(itemIdList, itemRateList, itemSumValue);
        }

        // The id at the chosen index selects the prefab; the spawned object is parented under the
        // pool, moved to pos, activated and initialised with the same id.
        var prefabName = SingletonBase<ItemData>.Instance.GetPrefabName(itemIdList[dropIndex]);
        var tran = itemPool.Spawn(prefabName, itemPool.transform);
        tran.position = pos;
        tran.gameObject.SetActive(true);
        var itembase = tran.GetComponent<ItemBase>();
        itembase.InitData(itemIdList[dropIndex]);

        return tran;
    }

    /// <summary>
    /// 掉落道具
    /// </summary>
    /// <param name="pos"></param>
    public Transform DropProp(Vector3 pos)
    {
        dropIndex = GetDropIndex(propIdList, propRateList, propSumValue);

        if (dropIndex == -1)
        {
            return null;
        }

        var prefabName = SingletonBase<ItemData>.Instance.GetPrefabName(propIdList[dropIndex]);
        var tran = itemPool.Spawn(prefabName, itemPool.transform);
        tran.position = pos;
        tran.gameObject.SetActive(true);
        var itembase = tran.GetComponent<ItemBase>();
        itembase.InitData(propIdList[dropIndex]);

        return tran;
    }

    /// <summary>
    /// 回收道具
    /// </summary>
    /// <param name="itemTran"></param>
    public void Recycle(Transform itemTran)
    {
        // The item's own reset runs before its transform is despawned back into the pool.
        var item = itemTran.GetComponent<ItemBase>();
        item.Recycle();
        itemPool.Despawn(itemTran);
    }
}

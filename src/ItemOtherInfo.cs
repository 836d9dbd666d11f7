using System;
using System.Globalization;
using System.Reflection;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Applies the optional sixth field of a layout record ("otherInfo").
/// For an item it is a list of per-placement field values, "name=value" pairs joined by ';',
/// e.g. "groupId=3;moveSpeed=2" or "isFallDown=true": each names a public field of the item's
/// ItemBase component (GroupBase.groupId, moveSpeed, isFallDown...).
/// For a road it is the name of the environment prefab to place on it.
/// </summary>
public class ItemOtherInfo : SingletonBase<ItemOtherInfo>
{
    /// <summary>
    /// Sets the item's per-placement fields; called before the item's InitData reads them.
    /// An empty text changes nothing.
    /// </summary>
    public void SetOtherInfoOfTrans(Transform item, string otherInfo)
    {
        if (string.IsNullOrEmpty(otherInfo))
        {
            return;
        }

        ItemBase itemBase = item.GetComponent<ItemBase>();
        string[] pairs = otherInfo.Split(';');
        for (int i = 0; i < pairs.Length; i++)
        {
            string[] pair = pairs[i].Split('=');
            FieldInfo field = pair.Length == 2 ? itemBase.GetType().GetField(pair[0].Trim()) : null;
            if (field == null)
            {
                Debug.LogError(item.name + " has no field for otherInfo " + pairs[i]);
                continue;
            }
            field.SetValue(itemBase, Convert.ChangeType(pair[1].Trim(), field.FieldType, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Spawns the environment prefab from the RoadPool as child 0 of the road's EnvironmentGroup;
    /// an empty name places nothing. CreateSectionManager.RecycleRoad despawns it.
    /// </summary>
    public void SetOtherInfoWithEnvironment(Transform road, string envPrefabName)
    {
        if (string.IsNullOrEmpty(envPrefabName))
        {
            return;
        }

        Transform environmentGroup = road.Find("EnvironmentGroup");
        Transform environment = PoolManager.Pools["RoadPool"].Spawn(envPrefabName, environmentGroup);
        environment.localPosition = Vector3.zero;
        environment.localEulerAngles = Vector3.zero;
        environment.localScale = Vector3.one;
        environment.gameObject.SetActive(true);
    }
}

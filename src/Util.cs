using UnityEngine;

/// <summary>
/// Id encodings and small helpers.
/// A model id is its character's slot (from 1) × 100 plus its level; level 0 means locked, so
/// 100 is the first character locked and 101 the first character unlocked.
/// A building unit id is its building index (from 1) × 1000 plus the unit's slot in that
/// building (from 0) × 10 plus its level (0 to 5), so the ids of one unit's levels are
/// consecutive: 1010 is building 1, unit 1, level 0, and 1015 the same unit at level 5.
/// </summary>
public static class Util
{
    /// <summary>
    /// The character slot of a model id, from 1.
    /// </summary>
    public static int GetModelIndex(int modelId)
    {
        return modelId / 100;
    }

    /// <summary>
    /// The level of a model id; 0 is locked.
    /// </summary>
    public static int GetModelLevel(int modelId)
    {
        return modelId % 100;
    }

    /// <summary>
    /// The unlocked (level 1) model id of the character in this slot, from 1.
    /// </summary>
    public static int GetModelId(int modelIndex)
    {
        return modelIndex * 100 + 1;
    }

    /// <summary>
    /// The level of a unit id (0 to 5). It also reads a model id's 0 as locked.
    /// </summary>
    public static int GetUnitLevel(int unitId)
    {
        return unitId % 10;
    }

    /// <summary>
    /// The slot of a unit in its building, from 0.
    /// </summary>
    public static int GetUnitIndex(int unitId)
    {
        return unitId % 1000 / 10;
    }

    /// <summary>
    /// The index of the building a unit belongs to, from 1.
    /// </summary>
    public static int GetBuildingIndexByUnitId(int unitId)
    {
        return unitId / 1000;
    }

    /// <summary>
    /// Puts the object on the layer, and its whole hierarchy too when recursive.
    /// </summary>
    public static void ChangeLayer(Transform tran, int layer, bool recursive)
    {
        tran.gameObject.layer = layer;
        if (!recursive)
        {
            return;
        }
        for (int i = 0; i < tran.childCount; i++)
        {
            ChangeLayer(tran.GetChild(i), layer, true);
        }
    }
}

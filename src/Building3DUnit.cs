/*
 * Groups the pieces that make up one building unit and passes Init, Upgrade and SkipUpgradeEffect
 * to each non-null piece, so all pieces of a unit move through the same level.
 */
using UnityEngine;

public class Building3DUnit : MonoBehaviour
{
	public Building3DItemBase[] buildingItems;

	/// <summary>
	/// Stays -1 until set; Building3DGroup compares it with the index decoded from saved unit ids.
	/// </summary>
	public int UnitIndex = -1;

	public void Init(int level)
    {
        for (int i = 0; i < buildingItems.Length; i++)
        {
                if (buildingItems[i] == null)
                {
                    continue;
                }
                buildingItems[i].Init(level);
        }
    }

	public void Upgrade()
	{
		for (int i = 0; i < buildingItems.Length; i++)
		{
			if (buildingItems[i] == null)
			{
				continue;
			}
			buildingItems[i].Upgrade();
		}
	}

	public void SkipUpgradeEffect()
	{
		for (int i = 0; i < buildingItems.Length; i++)
		{
			if (buildingItems[i] == null)
			{
				continue;
			}
			buildingItems[i].SkipUpgradeEffect();
		}
	}
}

/*
 * Matches the player's saved unit ids for one building to the scene's Building3DUnit components,
 * keyed by the unit index decoded from each id. Upgrade and skip requests are then forwarded to
 * the matching unit. Init must run first, because Upgrade and SkipUpgradeEffect look units up in
 * the dictionary that Init fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class Building3DGroup : MonoBehaviour
{
	public Building3DUnit[] buildingUnits;

	public GameObject[] environmentGO;

	Dictionary<int, Building3DUnit> unitDict = new Dictionary<int, Building3DUnit>();

	public void Init(int buildingIndex)
	{
		int[] unitIds = SingletonBase<PlayerData>.Instance.GetBuildingUnitItemState(buildingIndex);
		unitDict.Clear();
		// Each saved id is compared with every non-null unit, and the first unit whose UnitIndex
		// matches gets the level from that id. Ids with no matching unit are skipped.
		for (int i = 0; i < unitIds.Length; i++)
		{
			for (int j = 0; j < buildingUnits.Length; j++)
			{
				if (buildingUnits[j] == null)
				{
					continue;
				}
				int unitIndex = Util.GetUnitIndex(unitIds[i]);
				if (unitIndex == buildingUnits[j].UnitIndex)
				{
					buildingUnits[j].Init(Util.GetUnitLevel(unitIds[i]));
					// Add throws if two saved ids decode to the same unit index.
					unitDict.Add(unitIndex, buildingUnits[j]);
					break;
				}
			}
		}
	}

	public void Upgrade(int unitId)
	{
		// The dictionary indexer throws KeyNotFoundException for an index that Init never matched.
		unitDict[Util.GetUnitIndex(unitId)].Upgrade();
	}

	public void SkipUpgradeEffect(int unitId)
	{
		unitDict[Util.GetUnitIndex(unitId)].SkipUpgradeEffect();
	}

	public void ShowEnvironment(bool flag)
	{
		for (int i = 0; i < environmentGO.Length; i++)
		{
			environmentGO[i].SetActive(flag);
		}
	}
}

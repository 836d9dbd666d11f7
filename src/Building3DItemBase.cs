/*
 * Drives one 3D building piece through its levels by toggling BuildingUpgradeShowPart groups,
 * where part i stands for level i + 1. Upgrade hands the old and new parts to an optional
 * Building3DItemUpgradeEffectBase coroutine, or, without one, swaps them at once and reports to
 * BuildingUpgrade3DController. isUpgrading blocks further upgrades until AfterUpgrade clears it.
 */
using UnityEngine;

public class Building3DItemBase : MonoBehaviour
{
	protected Building3DItemUpgradeEffectBase upgradeEffect;

	public int curLevel = 0;

	protected bool isUpgrading = false;

	public BuildingUpgradeShowPart[] buildingUpgradeShowParts;

	private Building3DUnit buildingUnit;

    private Coroutine upgradeCoroutine;

	public virtual void Init(int level)
	{
		curLevel = level;

		upgradeEffect = GetComponent<Building3DItemUpgradeEffectBase>();
		if (upgradeEffect != null)
		{
			upgradeEffect.buildingItem = this;
		}

		// Only part curLevel - 1 stays visible, so level 3 shows part 2. Level 0 leaves index at
		// -1, which hides every part.
		int index = -1;
		for (int i = 0; i < buildingUpgradeShowParts.Length; i++)
		{
			buildingUpgradeShowParts[i].Init();
			if (i == curLevel - 1)
			{
				index = i;
			}
			else
			{
				buildingUpgradeShowParts[i].HideAll();
			}
		}
		if (index >= 0)
		{
			buildingUpgradeShowParts[index].ShowAll();
		}
	}

	public virtual void Upgrade()
	{
		if (isUpgrading)
		{
			return;
		}
		isUpgrading = true;
		// Example: from level 2, curLevel becomes 3, so indexUp is 2 and indexDown is 1.
		curLevel++;
		int indexUp = 0;
		int indexDown = -1;
		for (int i = 0; i < buildingUpgradeShowParts.Length; i++)
		{
			if (i == curLevel - 1)
			{
				indexUp = i;
			}
			else if (i == curLevel - 2)
			{
				indexDown = i;
			}
		}
		if (upgradeEffect != null)
		{
            // When upgrading from level 0 there is no previous part, so the effect animates only
            // the new part.
            if (indexDown < 0)
                upgradeCoroutine = StartCoroutine(upgradeEffect.UpgradeAnim(null, buildingUpgradeShowParts[indexUp]));
            else
                upgradeCoroutine = StartCoroutine(upgradeEffect.UpgradeAnim(buildingUpgradeShowParts[indexDown], buildingUpgradeShowParts[indexUp]));
		}
		else
		{
			// With no effect the swap is instant and the controller is told at once, but
			// isUpgrading stays true until AfterUpgrade runs.
			if (indexDown >= 0)
				buildingUpgradeShowParts[indexDown].HideAll();
			buildingUpgradeShowParts[indexUp].ShowAll();

			BuildingUpgrade3DController.Instance.AfterUpgrade();
		}
    }

	public virtual void AfterUpgrade()
	{
		isUpgrading = false;
        upgradeCoroutine = null;
	}

	public virtual void SkipUpgradeEffect()
	{
		// Acts only while an effect coroutine is running; the instant path leaves upgradeCoroutine
		// null, so there is nothing to skip.
		if (!isUpgrading || upgradeCoroutine == null)
		{
			return;
		}

        StopCoroutine(upgradeCoroutine);
		upgradeEffect.SkipUpgradeAnim();
    }
}

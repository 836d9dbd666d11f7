/*
 * Shows origObj only at level 0 and the shadow from level 1 up. Upgrading hides both, and
 * AfterUpgrade restores only the shadow, because the item is then at level 1 or higher.
 */
using UnityEngine;

public class SaiwenBuildingItem3 : Building3DItemBase
{
	public GameObject origObj;

	public GameObject shadow;

	public override void Init(int level)
	{
		base.Init(level);
		origObj.SetActive(curLevel <= 0);

		shadow.SetActive(curLevel > 0);
	}

	public override void Upgrade()
	{
		base.Upgrade();
		origObj.SetActive(false);
		shadow.SetActive(false);
	}

	public override void AfterUpgrade()
	{
		base.AfterUpgrade();
		origObj.SetActive(false);
		shadow.SetActive(true);
	}
}

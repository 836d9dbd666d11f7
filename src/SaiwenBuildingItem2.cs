/*
 * Shows the shadow from level 1 up, hides it while an upgrade plays and brings it back in
 * AfterUpgrade. If no shadow is assigned, it is skipped.
 */
using UnityEngine;

public class SaiwenBuildingItem2 : Building3DItemBase
{
    public GameObject shadow;

	public override void Init(int level)
	{
		base.Init(level);

		if (shadow)
		{
			shadow.SetActive(curLevel > 0);
		}
	}

	public override void Upgrade()
	{
		base.Upgrade();

		if (shadow)
		{
			shadow.SetActive(false);
		}
    }

    public override void AfterUpgrade()
	{
		base.AfterUpgrade();

		if (shadow)
		{
			shadow.SetActive(true);
		}
    }
}

using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Building3DItemBase))]
public class Building3DItemUpgradeEffectBase : MonoBehaviour
{
    [HideInInspector]
    public Building3DItemBase buildingItem;
    protected BuildingUpgradeShowPart curHidePart;
    protected BuildingUpgradeShowPart curShowPart;

    public virtual IEnumerator UpgradeAnim(BuildingUpgradeShowPart hide, BuildingUpgradeShowPart show)
    {
        yield return 0;
    }

    public virtual void SkipUpgradeAnim()
    {
    }
}

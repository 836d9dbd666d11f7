/*
 * Base for building upgrade effects. It holds the building item and the two parts of the current
 * upgrade, offers virtual hooks that subclasses override for the animation and the skip, and
 * provides a shared helper that jumps to the final materials.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// RequireComponent keeps a Building3DItemBase on the same GameObject.
/// </summary>
[RequireComponent(typeof(Building3DItemBase))]
public class Building3DItemUpgradeEffectBase : MonoBehaviour
{
    [HideInInspector]
    public Building3DItemBase buildingItem;
    protected BuildingUpgradeShowPart curHidePart;
    protected BuildingUpgradeShowPart curShowPart;

    public virtual IEnumerator UpgradeAnim(BuildingUpgradeShowPart hide, BuildingUpgradeShowPart show)
    {
        // yield return 0 makes the default animation last one frame and do nothing.
        yield return 0;
    }

    public virtual void SkipUpgradeAnim()
    {
    }

    /// <summary>
    /// A skipped upgrade of Effect1 or Effect2: the new part is shown at once with its final materials.
    /// </summary>
    protected void SkipToShowMaterial(Material showMaterial, Material dengMaterial, ParticleSystem upgradeParticle)
    {
        if (curHidePart != null)
        {
            curHidePart.HideAll();
        }
        curShowPart.ShowAll();
        // Only two cases exist here, lamp ("deng") and everything else. curShowPart must have been
        // set beforehand, because it is not null-checked.
        curShowPart.DoForAllMeshRenderer(delegate(MeshRenderer m)
        {
            if (m.name.Contains("deng") && dengMaterial != null)
            {
                m.material = dengMaterial;
            }
            else
            {
                m.material = showMaterial;
            }
            return false;
        });

        buildingItem.AfterUpgrade();
        BuildingUpgrade3DController.Instance.AfterUpgrade();
        if (upgradeParticle != null)
        {
            upgradeParticle.gameObject.SetActive(false);
        }
    }
}

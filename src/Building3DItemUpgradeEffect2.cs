/*
 * Plays a variant of the dissolve upgrade transition that ends by shattering the new part instead
 * of fading its glow. The hide part dissolves over 2.7 s, then the show part appears with a
 * clipped additive flow pass whose exposure only climbs to 2. After 3 s, each MeshExploder found
 * under the show part is triggered and all renderers get their final materials. The building item
 * and the controller are then notified, and the optional particle is turned off half a second
 * later.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;
using DG.Tweening;
//溶解渐出 描边 半透 碎片
public class Building3DItemUpgradeEffect2 : Building3DItemUpgradeEffectBase 
{
    public Material showMaterial;

    public Material upgradeMaterial;

    /// <summary>
    /// Replaces showMaterial at the end on renderers whose name contains "deng", only when
    /// assigned.
    /// </summary>
    public Material dengMaterial;

    public ParticleSystem upgradeParticle;
    public Vector3 particlePos;
    /// <summary>
    /// hide may be null and is checked, while show is used directly and must be non-null.
    /// </summary>
    public override IEnumerator UpgradeAnim(BuildingUpgradeShowPart hide, BuildingUpgradeShowPart show)
    {
        curHidePart = hide;
        curShowPart = show;
        if (upgradeParticle != null)
        {
            upgradeParticle.gameObject.SetActive(true);
            upgradeParticle.transform.localPosition = particlePos;
            upgradeParticle.Play();
        }
        if (hide != null)
        {
            hide.DoForAllMeshRenderer(delegate(MeshRenderer m)
            {
                m.material = upgradeMaterial;
                m.material.EnableKeyword("_FRESNEL_OFF");
                m.material.EnableKeyword("_CLIP_ON");
                m.material.EnableKeyword("_FLOWOVERLAY_OFF");
                m.material.DisableKeyword("_CLIP_OFF");
                m.material.SetInt("_SrcBlend", (int)BlendMode.One);
                m.material.SetInt("_DestBlend", (int)BlendMode.OneMinusSrcAlpha);
                m.material.SetColor("_clipColor", new Color(0, 1, 1, 1));

                float _noise = 2;
                m.material.SetFloat("_noiseValue", _noise);
                // Noise goes from 2 to 0 over 2.7 s. It is copied into the material on each update
                // because the tween writes only the captured local.
                DOTween.To(() => _noise, (x) => _noise = x, 0, 2.7f).OnUpdate(delegate()
                {
                    m.material.SetFloat("_noiseValue", _noise);
                });
                return false;
            });
        }
        yield return new WaitForSeconds(2.7f);

        if (hide != null)
        {
            hide.HideAll();
        }
        show.ShowAll();

        show.DoForAllMeshRenderer(delegate(MeshRenderer m)
        {
            m.material = upgradeMaterial;
            m.material.DisableKeyword("_FRESNEL_ON");
            m.material.DisableKeyword("_CLIP_OFF");
            m.material.DisableKeyword("_FLOWOVERLAY_OFF");
            m.material.EnableKeyword("_FRESNEL_OFF");

            m.material.EnableKeyword("_CLIP_ON");
            m.material.EnableKeyword("_FLOWOVERLAY_ADD");
            m.material.SetInt("_SrcBlend", (int)BlendMode.One);
            m.material.SetInt("_DestBlend", (int)BlendMode.One);
            m.material.SetColor("_TintColor", new Color(0, 0, 0, 1));
            m.material.SetColor("_clipColor", new Color(0, 1, 1, 1));

            float _noise =0;
            m.material.SetFloat("_noiseValue", _noise);
            // Noise goes from 0 to 2 over 1.5 s, after which clipping is disabled so the whole
            // mesh stays visible.
            DOTween.To(() => _noise, (x) => _noise = x, 2, 1.5f).OnUpdate(delegate()
                {
                    m.material.SetFloat("_noiseValue", _noise);
                }).OnComplete(delegate()
                    {
                        m.material.DisableKeyword("_CLIP_ON");
                        m.material.EnableKeyword("_CLIP_OFF");
                    });

            m.material.SetFloat("_FlowxSpeed", 0.5f);
            m.material.SetFloat("_FlowySpeed", 1);
            float _FlowExposure = 1;
            m.material.SetFloat("_FlowExposure", _FlowExposure);
            // Exposure climbs from 1 to only 2 between t = 1 s and t = 2 s, a far softer glow than
            // the 20 used in Building3DItemUpgradeEffect1.
            DOTween.To(() => _FlowExposure, (x) => _FlowExposure = x, 2, 1).SetDelay(1).OnUpdate(delegate()
            {
                m.material.SetFloat("_FlowExposure", _FlowExposure);
            });
            return false;
        });

        // Three seconds covers the 1.5 s reveal and the exposure ramp ending at 2 s, with a second
        // to spare before the shatter.
        yield return new WaitForSeconds(3f);

        // GetComponentInChildren also checks the transform itself, and only the first exploder it
        // finds under each visited transform is triggered.
        show.DoForAll(delegate(Transform t)
        {
            MeshExploder exploder = t.GetComponentInChildren<MeshExploder>();
            if (exploder != null)
            {
                exploder.Explode();
            }
            return false;
        });
        // The material swap happens in the same frame as the Explode calls, so the flow pass stays
        // on until this point.
        show.DoForAllMeshRenderer(delegate(MeshRenderer m) 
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

        yield return new WaitForSeconds(0.5f);

        if (upgradeParticle != null)
        {
            upgradeParticle.gameObject.SetActive(false);
        }
    }

    public override void SkipUpgradeAnim()
    {
        base.SkipUpgradeAnim();
        SkipToShowMaterial(showMaterial, dengMaterial, upgradeParticle);
    }
}

/*
 * Plays a timed, staged upgrade effect on a building by swapping and animating materials on every
 * mesh renderer of the part being removed and of the part being added, then restores the finished
 * look. UpgradeAnim is a coroutine: each stage sets shader keywords, blend modes and values on
 * each renderer, starts DOTween tweens that copy a per-renderer value into the material on every
 * update, and then waits a fixed time before the next stage. The parts passed in are kept in
 * curHidePart and curShowPart so that SkipUpgradeAnim can jump straight to the end state. Both
 * endings call AfterUpgrade on the building item and on the controller singleton.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;
using DG.Tweening;

public class Building3DItemUpgradeEffect3 : Building3DItemUpgradeEffectBase
{
    [Header("主体的材质球")]
    public Material showMaterial;
    [Header("主体的材质球")]
    public Material upgradeMaterial;
    [Header("主体的材质球")]
    public Material shuijingMaterial;
    [Header("灯本体的材质球")]
    public Material dengMaterial;

    [Header("灯本体的材质球")]
    public Material dengUpgradeMaterial;

    [Header("外发光的材质球")]
    public Material lightMaterial;

    [Header("外发光的材质球")]
    public Material lightUpgradeMaterial;
    public ParticleSystem upgradeParticle;

    public Vector3 particlePos;

    /// <summary>
    /// Per-level settings for the sweep stage, indexed by building level minus one, so level 1 uses
    /// element 0. Levels beyond the array length fall back to a built-in default.
    /// </summary>
    public ShowAreaAttribute[] showArea;

    [Serializable]
    public class ShowAreaAttribute
    {
        public float startPos;
        public float endPos;
        public float eachShowUseTime;
        public float showAreaLength;
        public ShowAreaAttribute(float start, float end, float time,float length)
        {
            startPos = start;
            endPos = end;
            eachShowUseTime = time;
            showAreaLength = length;
        }
    }

    public override IEnumerator UpgradeAnim(BuildingUpgradeShowPart hide, BuildingUpgradeShowPart show)
    {
        curHidePart = hide;
        curShowPart = show;
        // The controller's shared particle is borrowed only when none is assigned and particlePos
        // is non-zero, so a zero particlePos with no assigned particle means no particle is
        // played.
        if (upgradeParticle == null && particlePos != Vector3.zero)
        {
            upgradeParticle = BuildingUpgrade3DController.Instance.upgradePS;
        }
        if (upgradeParticle != null)
        {

            upgradeParticle.gameObject.SetActive(true);
            upgradeParticle.transform.localPosition = particlePos;
            upgradeParticle.Play();
        }
        if (hide != null)
        {
            // Dissolve stage for the old part. Renderers named with "deng" get the lamp upgrade
            // material. Renderers named with "light" are switched off, but only when
            // lightUpgradeMaterial is set; otherwise they take upgradeMaterial like the rest.
            // Clipping is turned on for all of them.
            hide.DoForAllMeshRenderer((MeshRenderer m) =>
            {
                //升级时走这个
                if (m.name.Contains("deng") && dengUpgradeMaterial != null)
                {
                    m.material = dengUpgradeMaterial;
                }
                else if (m.name.Contains("light") && lightUpgradeMaterial != null)
                {
                    m.gameObject.SetActive(false);
                    return false;
                }
                else
                {
                    m.material = upgradeMaterial;
                }

                m.material.EnableKeyword("_FRESNEL_OFF");
                m.material.EnableKeyword("_CLIP_ON");
                m.material.EnableKeyword("_FLOWOVERLAY_OFF");
                m.material.DisableKeyword("_CLIP_OFF");

                m.material.SetInt("_SrcBlend", (int)BlendMode.One);
                m.material.SetInt("_DestBlend", (int)BlendMode.OneMinusSrcAlpha);
                m.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 1));
                m.material.SetColor("_clipColor", new Color(0f, 1f, 1f, 1));

                m.material.SetFloat("_ShowArea", 0);

                // _noise is a local captured by both tween lambdas, so each renderer gets its own
                // tween. It runs from 2 to 0 over 2 seconds, the same length as the wait below,
                // and OnUpdate copies each step into _noiseValue.
                float _noise = 2;
                m.material.SetFloat("_noiseValue", _noise);
                DOTween.To(
                    () => _noise,
                    x => _noise = x,
                    0f, 2).OnUpdate(delegate
                    {
                        m.material.SetFloat("_noiseValue", _noise);
                    });

                return false;
            });
        }
        //发生技能之前
        yield return new WaitForSeconds(2f);


        // hide may be null, but show is used without a check and must not be null.
        if (hide != null)
        {
            hide.HideAll();
        }
        show.ShowAll();
        //开始发射技能
        show.DoForAllMeshRenderer((MeshRenderer m) =>
         {
             // Sweep stage for the new part: clipping is off and additive blending (One, One) with
             // a black tint lets only the flow overlay add light; light renderers stay hidden.
             if (m.name.Contains("deng") && dengUpgradeMaterial != null)
             {
                 m.material = dengUpgradeMaterial;
             }
             else if (m.name.Contains("light") && lightUpgradeMaterial != null)
             {
                 m.gameObject.SetActive(false);
                 return false;
             }
             else
             {
                 m.material = upgradeMaterial;
             }

             m.material.DisableKeyword("_FRESNEL_ON");
             m.material.DisableKeyword("_CLIP_ON");
             m.material.DisableKeyword("_FLOWOVERLAY_OFF");

             m.material.EnableKeyword("_FRESNEL_OFF");
             m.material.EnableKeyword("_CLIP_OFF");
             m.material.EnableKeyword("_FLOWOVERLAY_ADD");
             m.material.SetInt("_SrcBlend", (int)BlendMode.One);
             m.material.SetInt("_DestBlend", (int)BlendMode.One);
             m.material.SetColor("_TintColor", new Color(0f, 0f, 0f, 1));
             m.material.SetColor("_clipColor", new Color(0f, 1f, 1f, 1));
             m.material.SetFloat("_FlowExposure", 2.5f);
             m.material.SetFloat("_FlowxSpeed", 0.2f);
             m.material.SetFloat("_FlowySpeed", 0.2f);


             ShowAreaAttribute s;
             // curLevel is treated as 1-based. With three entries, levels 1 to 3 read showArea[0]
             // to showArea[2], and level 4 uses the default (start 30, end 5, 1.5 s, length 5).
             if (buildingItem.curLevel <= showArea.Length)
             {
                 s = showArea[buildingItem.curLevel - 1];
             }
             else
             {
                 s = new ShowAreaAttribute(30, 5, 1.5f, 5);
             }
             m.material.SetFloat("_ShowArea", s.showAreaLength);
             float _ShowPos = s.startPos;
             m.material.SetFloat("_ShowPos", _ShowPos);


             // SetLoops(2, Restart) plays the sweep twice, jumping back to startPos between
             // passes; with the default, each pass takes 1.5 s.
             DOTween.To(
                 () => _ShowPos,
                 x => _ShowPos = x,
                 s.endPos, s.eachShowUseTime)
                 .SetLoops(2, LoopType.Restart)
                 .OnUpdate(delegate
             {
                 m.material.SetFloat("_ShowPos", _ShowPos);
             });
             return false;
         });
        //渐变并闪烁结束
        yield return new WaitForSeconds(2.5f);

        //渐变为亮
        show.DoForAllMeshRenderer((MeshRenderer m) =>
         {
             //升级时走这个
             if (m.name.Contains("deng") && dengUpgradeMaterial != null)
             {
                 m.material = dengUpgradeMaterial;
             }
             else if (m.name.Contains("light") && lightUpgradeMaterial != null)
             {
                 // Returns before touching light renderers, which stay inactive from the earlier
                 // stage until the final restore.
                 return false;
             }
             else
             {
                 m.material = upgradeMaterial;
             }

             // Brighten stage: clipping is switched back on and _noiseValue rises from 0 to 2 over
             // 1.5 s. Clipping is switched off again only when that tween completes.
             m.material.DisableKeyword("_FRESNEL_ON");
             m.material.DisableKeyword("_CLIP_OFF");
             m.material.DisableKeyword("_FLOWOVERLAY_OFF");

             m.material.EnableKeyword("_FRESNEL_OFF");
             m.material.EnableKeyword("_CLIP_ON");
             m.material.EnableKeyword("_FLOWOVERLAY_ADD");

             m.material.SetInt("_SrcBlend", (int)BlendMode.One);
             m.material.SetInt("_DestBlend", (int)BlendMode.One);
             m.material.SetColor("_TintColor", new Color(0, 0, 0, 1));

             m.material.SetFloat("_ShowArea", 0);
             m.material.SetColor("_clipColor", new Color(0f, 1f, 1f, 1));
             float _noise = 0;
             m.material.SetFloat("_noiseValue", _noise);
             DOTween.To(
                 () => _noise,
                 x => _noise = x,
                 2f, 1.5f).OnUpdate(delegate
             {
                 m.material.SetFloat("_noiseValue", _noise);
             }).OnComplete(delegate
             {
                 m.material.DisableKeyword("_CLIP_ON");
                 m.material.EnableKeyword("_CLIP_OFF");
             });
             m.material.SetFloat("_FlowxSpeed", 0.5f);
             m.material.SetFloat("_FlowySpeed", 1);

             float _FlowExposure = 1;
             m.material.SetFloat("_FlowExposure", _FlowExposure);

             // Exposure waits 1 s, then climbs from 1 to 20 over 1 s. It peaks at 2 s, when the
             // coroutine's 2-second wait ends, so the darken stage starts from 20.
             DOTween.To(
                 () => _FlowExposure,
                 x => _FlowExposure = x,
                 20, 1).SetDelay(1).OnUpdate(delegate
             {
                 m.material.SetFloat("_FlowExposure", _FlowExposure);
             });
             return false;
         });
        //渐变为亮结束
        yield return new WaitForSeconds(2);

        //渐变为暗
        show.DoForAllMeshRenderer((MeshRenderer m) =>
        {
            //升级时走这个
            if (m.name.Contains("deng") && dengUpgradeMaterial != null)
            {
                m.material = dengUpgradeMaterial;
            }
            else if (m.name.Contains("light") && lightUpgradeMaterial != null)
            {
                return false;
            }
            else
            {
                m.material = upgradeMaterial;
            }
            m.material.DisableKeyword("_FRESNEL_ON");
            m.material.DisableKeyword("_CLIP_ON");
            m.material.DisableKeyword("_FLOWOVERLAY_OFF");

            m.material.EnableKeyword("_FRESNEL_OFF");
            m.material.EnableKeyword("_CLIP_OFF");
            m.material.EnableKeyword("_FLOWOVERLAY_ADD");
            // Blending returns to One, OneMinusSrcAlpha with a mid-grey tint while exposure falls
            // from 20 to 0 over 1 s, matching the 1-second wait that follows.
            m.material.SetInt("_SrcBlend", (int)BlendMode.One);
            m.material.SetInt("_DestBlend", (int)BlendMode.OneMinusSrcAlpha);
            m.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 1));
            m.material.SetFloat("_FlowxSpeed", 0.5f);
            m.material.SetFloat("_FlowySpeed", 1);
            float _FlowExposure = 20;
            m.material.SetFloat("_FlowExposure", _FlowExposure);

            DOTween.To(
                () => _FlowExposure,
                x => _FlowExposure = x,
                0, 1).OnUpdate(delegate
            {
                m.material.SetFloat("_FlowExposure", _FlowExposure);
            });
            return false;
        });
        //渐变为暗结束
        yield return new WaitForSeconds(1);
        // Final look: each renderer gets its finished material by name, and light renderers are
        // reactivated here. Renderers whose names match none of the set materials get
        // showMaterial. Because of the order of checks, a name containing both "deng" and "light"
        // is treated as a lamp.
        show.DoForAllMeshRenderer((MeshRenderer m) =>
        {
            if (m.name.Contains("deng") && dengMaterial != null)
            {
                m.material = dengMaterial;
            }
            else if (m.name.Contains("light") && lightMaterial != null)
            {
                m.gameObject.SetActive(true);
                m.material = lightMaterial;
            }
            else if (m.name.Contains("shuijing") && shuijingMaterial != null)
            {
                m.material = shuijingMaterial;
            }
            else
            {
                m.material = showMaterial;
            }
            return false;
        });
        // Both AfterUpgrade calls come before the last half-second wait, so the particle is still
        // on when the upgrade is reported done.
        buildingItem.AfterUpgrade();
        BuildingUpgrade3DController.Instance.AfterUpgrade();
        yield return new WaitForSeconds(0.5f);
        if (upgradeParticle != null)
        {

            upgradeParticle.gameObject.SetActive(false);
        }

    }

   

    /// <summary>
    /// Uses the parts saved by UpgradeAnim; curShowPart is dereferenced without a check, so
    /// UpgradeAnim must have set it first. It applies the same final materials as the last stage,
    /// then makes the same AfterUpgrade calls and turns off the particle.
    /// </summary>
    public override void SkipUpgradeAnim()
    {
        base.SkipUpgradeAnim();
        if (curHidePart != null)
        {
            curHidePart.HideAll();
        }
        curShowPart.ShowAll();
        curShowPart.DoForAllMeshRenderer((MeshRenderer m) =>
        {
            if (m.name.Contains("deng") && dengMaterial != null)
            {
                m.material = dengMaterial;
            }
            else if (m.name.Contains("light") && lightMaterial != null)
            {
                m.gameObject.SetActive(true);
                m.material = lightMaterial;
            }
            else if (m.name.Contains("shuijing") && shuijingMaterial != null)
            {
                m.material = shuijingMaterial;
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

/*
 * A singleton that turns the ShaderIndependentGlow effect on or off to follow the device quality
 * setting. Init subscribes to PlayerData's quality change event and switches the glow off at once
 * on lower quality, and OnDestroy unsubscribes. The handler re-reads QualitySetting instead of
 * using the level it receives.
 */
using UnityEngine;

public class GlowEffectControl : MonoBehaviour
{

    public static GlowEffectControl Instance;
    public ShaderIndependentGlow shaderGlow;

    private void Awake()
    {
        Instance = this;

        
    }
    // Use this for initialization
    public void Init()
    {
        // Removing before adding keeps repeated Init calls from subscribing twice.
        PlayerData.Instance.QualityLevelChangeEvent -= QualityChangeHandler;
        PlayerData.Instance.QualityLevelChangeEvent += QualityChangeHandler;
        if (!QualitySetting.Instance.IsHighQuality)
        {
            TurnOffGlowEffect();
        }
    }

    private void OnDestroy()
    {
        PlayerData.Instance.QualityLevelChangeEvent -= QualityChangeHandler;
    }

    public void TurnOnGlowEffect()
    {
        if (shaderGlow != null)
        {
            // Turning on is refused unless quality is high, so a call on lower quality changes
            // nothing.
            if (QualitySetting.Instance.IsHighQuality)
            {
                shaderGlow.TurnOnEffect = true;
            }
        }
    }
    public void TurnOffGlowEffect()
    {
        if (shaderGlow != null)
        {
            shaderGlow.TurnOnEffect = false;
        }
    }

    private void QualityChangeHandler(DeviceQualityLevel level)
    {
        if (shaderGlow != null)
        {
            if (QualitySetting.Instance.IsHighQuality)
            {
                shaderGlow.TurnOnEffect = true;
            }
            else
            {
                shaderGlow.TurnOnEffect = false;
            }
        }
    }
}

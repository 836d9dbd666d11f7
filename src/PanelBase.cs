/*
 * Base for UI panels that localizes its texts and shows or hides itself by playing or rewinding
 * every UIDotweenEffect below it. InitPanel subscribes to the player's language change event and
 * applies the current language, skipping the work when the language is unchanged. ShowPanel
 * activates the object before playing the effects. HidePanel deactivates it only once the first
 * effect's rewind reports completion.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelBase : MonoBehaviour
{
    protected LanguageType m_PanelLanguageType;
    private readonly List<LocalizationText> localizationTextList = new List<LocalizationText>();

    public bool IsActiveInScene
    {
        get
        {
            return gameObject.activeSelf && gameObject.activeInHierarchy;
        }
    }
    /// <summary>
    /// Must run before language changes can reach the panel. Caches every LocalizationText below,
    /// inactive ones included; texts added later are not refreshed. Then applies the saved language.
    /// </summary>
    public virtual void InitPanel()
    {
        PlayerData.Instance.LanguageChangeEvent += LanguageChange;
        // Fills the reused list rather than allocating a new array.
        gameObject.GetComponentsInChildren(true, localizationTextList);
        LanguageChange(PlayerData.Instance.GetLanguageType());
    }

    private void LanguageChange(LanguageType type)
    {
        if (m_PanelLanguageType == type)
        {
            return;
        }

        m_PanelLanguageType = type;
        for (int i = 0; i < localizationTextList.Count; i++)
        {
            localizationTextList[i].ApplyLocalization(type);
        }
    }

    protected void BeforeShowPanel()
    {

    }
    public virtual void ShowPanel()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Activation comes first: each effect's OnEnable snaps it to its start value, and only
        // effects on active objects are found here.
        var dotweenEffectArray = gameObject.GetComponentsInChildren<UIDotweenEffect>();
        for (int i = 0; i < dotweenEffectArray.Length; i++)
        {
            dotweenEffectArray[i].DotweenEffectPlay();
        }
    }
    protected void AfterShowPanel()
    {

    }

    protected void BeforeHidePanel()
    {

    }
    public virtual void HidePanel()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        var dotweenEffectArray = gameObject.GetComponentsInChildren<UIDotweenEffect>();
        for (int i = 0; i < dotweenEffectArray.Length; i++)
        {
            if (i == 0)
            {
                // Only the first effect carries the callback, so the panel is deactivated when
                // that one finishes. Any other effect still running at that moment has its tweens
                // killed by its OnDisable.
                dotweenEffectArray[i].DotweenEffectRewind(HidePanelCallBack);
            }
            else
            {
                dotweenEffectArray[i].DotweenEffectRewind();
            }
        }
    }

    private void HidePanelCallBack()
    {
        gameObject.SetActive(false);
    }

    protected void AfterHidePanel()
    {

    }
}

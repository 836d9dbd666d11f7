using UnityEngine;

/// <summary>
/// The dimming mask behind pop-up panels. It sits between the first canvas (the full screens)
/// and the pop-up canvases; it shows behind a pop-up and hides behind a full screen.
/// </summary>
public class UIBackgroundMask : MonoBehaviour
{
    public static UIBackgroundMask Instance;

    /// <summary>
    /// The dimming image.
    /// </summary>
    public GameObject maskObj;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Starts hidden: the first screen is a full screen.
    /// </summary>
    public void Init()
    {
        maskObj.SetActive(false);
    }

    /// <summary>
    /// Shows the mask when the panel now on top is a pop-up, hides it when it is a full screen.
    /// </summary>
    public void Show(PanelType type)
    {
        maskObj.SetActive(IsPopup(type));
    }

    private static bool IsPopup(PanelType type)
    {
        switch (type)
        {
            case PanelType.MaininterfacePanel:
            case PanelType.CharacterDetailPanel:
            case PanelType.BuildingDetailPanel:
            case PanelType.GameUIPanel:
            case PanelType.BottomPartsPanel:
            case PanelType.GameEndingScorePanel:
            case PanelType.PropertyDisplayPanel:
                return false;
            default:
                return true;
        }
    }
}

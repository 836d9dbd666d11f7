using UnityEngine;

/// <summary>
/// The main screen's bottom bar (PanelType.BottomPartsPanel): start a run, open the building
/// detail, open the chests. Its building button carries a tip that shows when a unit of the
/// selected building can be upgraded.
/// </summary>
public class BottomParts : PanelBase
{
    public static BottomParts Instance;

    public GameObject goStartBtn;
    public GameObject goBuildingBtn;
    public GameObject goTreasureBtn;
    /// <summary>
    /// The upgrade tip on the building button.
    /// </summary>
    public GameObject buildingTipObj;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        EventTriggerListener.Get(goStartBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goBuildingBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goTreasureBtn).onClick = OnClickButton;
        SetBuildingTip(false);
    }

    /// <summary>
    /// Shows the bar with the building tip as BuildingDetailPanel.CheckUpgradeTip finds it.
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        if (BuildingDetailPanel.Instance != null)
        {
            BuildingDetailPanel.Instance.CheckUpgradeTip();
        }
    }

    /// <summary>
    /// Shows or hides the upgrade tip on the building button.
    /// </summary>
    public void SetBuildingTip(bool state)
    {
        buildingTipObj.SetActive(state);
    }

    public void OnClickButton(GameObject go)
    {
        if (go == goStartBtn)
        {
            AudioManager.Instance.PlaySound(SoundName.GameStart);
            UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
            UIManager.Instance.ShowPanel(PanelType.GameUIPanel);
            UIManager.Instance.HideOthersWithoutGameUIPanel();
            PlayerData.Instance.SetSelectScene(MaininterfacePanel.Instance.SelectSceneIndex);
            GameController.Instance.StartRun();
            AudioManager.Instance.PlayMusic(MusicName.GameBackground1);
        }
        else if (go == goBuildingBtn)
        {
            AudioManager.Instance.PlaySound(SoundName.ButtonClick);
            UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
            UIManager.Instance.ShowPanel(PanelType.BuildingDetailPanel);
        }
        else if (go == goTreasureBtn)
        {
            AudioManager.Instance.PlaySound(SoundName.ButtonClick);
            UIManager.Instance.ShowPanel(PanelType.TreasurePanel);
        }
    }
}

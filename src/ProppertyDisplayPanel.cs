/*
 * Top bar showing the player's key and energy counts, with a shop button. ShowPanel reads the
 * current counts and subscribes to PlayerData change events, HidePanel unsubscribes, and each
 * change tweens the displayed number toward the new value. ChangeParent moves the bar onto the
 * canvas for the panel it should sit above.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ProppertyDisplayPanel : PanelBase
{
    public static ProppertyDisplayPanel Instance;
    public GameObject shopBtnObj;
    public Text energyCountText;
    public Text keyCountText;

    int energyCount;
    int keyCount;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }
    /// <summary>
    /// Panel types not listed leave the parent unchanged.
    /// </summary>
    public void ChangeParent(PanelType type)
    {
        switch (type)
        {
            case PanelType.CharacterDetailPanel:
            case PanelType.BuildingDetailPanel:
                transform.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                break;
            case PanelType.TreasurePanel:
                transform.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.ThirdCanvas]);
                break;
            case PanelType.ShopPanel:
                transform.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FourthCanvas]);
                break;
        }
    }

    void ChangekeyCount(int num)
    {
        // Tweens the cached int from its shown value to num over 0.5 s and rewrites the label on
        // each update, so 3 to 8 counts up through the integers between.
        DOTween.To(() => keyCount, x => keyCount = x, num, 0.5f).OnUpdate(UpdateKeyCount);
    }

    void UpdateKeyCount()
    {
        keyCountText.text = keyCount.ToString();
    }
    void ChangeEnergy(int num)
    {
        DOTween.To(() => energyCount, x => energyCount = x, num, 0.5f).OnUpdate(UpdateEnergy);
    }
    void UpdateEnergy()
    {
        energyCountText.text = energyCount.ToString();
    }

    public override void ShowPanel()
    {
        // Counts are set directly before subscribing, so the first change event tweens from the
        // real current value.
        base.ShowPanel();
        keyCount = PlayerData.Instance.GetPropNum(PropType.Key);
        energyCount = PlayerData.Instance.GetPropNum(PropType.Energy);
        keyCountText.text = keyCount.ToString();
        energyCountText.text = energyCount.ToString();
        PlayerData.Instance.KeyChangeEvent += ChangekeyCount;
        PlayerData.Instance.EnergyChangeEvent += ChangeEnergy;
    }
   
    public override void HidePanel()
    {
        base.HidePanel();
        PlayerData.Instance.KeyChangeEvent -= ChangekeyCount;
        PlayerData.Instance.EnergyChangeEvent -= ChangeEnergy;
    }

    public void ShopOnClick() 
    {
        // Shrinks the button to 0.9 scale as press feedback before the shop opens.
        shopBtnObj.transform.localScale = Vector3.one * 0.9f;
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.ShopPanel);
    }
}

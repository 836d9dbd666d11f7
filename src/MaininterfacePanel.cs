/*
 * Drives the main menu: it steps between buildings with left and right arrows, shows the score and
 * score multiplier, pops a hint on the character button when a prop upgrade is affordable, and
 * runs the overlay for unlocking a building group. InitPanel publishes the static Instance, hooks
 * three buttons through EventTriggerListener and loads data. ShowPanel and HidePanel toggle the
 * bottom bar, camera mode and running animations. The unlock overlay reads its cost in
 * ShowUnlockBuildPanel and UnlockBuildOnClick spends that cached cost, so the overlay must be
 * shown before a purchase is attempted.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class MaininterfacePanel : PanelBase 
{
    public static MaininterfacePanel Instance;

    #region 建筑切换
    /// <summary>
    /// 切换场景按钮
    /// </summary>
    public GameObject goSettingBtn;
    public GameObject goDailyTaskBtn;
    public GameObject goCharacterDetailBtn;

    public GameObject goLeftBtn;
    public GameObject goRightBtn;
    /// <summary>
    /// Clamps the index to 1..buildingCount and shows only the arrows that still lead somewhere;
    /// e.g. with 5 buildings, setting 0 stores 1 and hides the left arrow, and setting 7 stores 5
    /// and hides the right arrow. An arrow that becomes visible replays its DOTween entrance
    /// effect, while one already shown is left alone so its effect does not restart.
    /// </summary>
    public int SelectSceneIndex 
    {
        get 
        {
            return selectSceneIndex;
        }
        set
        {
            selectSceneIndex = value;
            if (selectSceneIndex <= 1)
            {
                selectSceneIndex = 1;
                goLeftBtn.gameObject.SetActive(false);
                if (!goRightBtn.activeInHierarchy)
                {
                    goRightBtn.gameObject.SetActive(true);
                    goRightBtn.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
                }
                
            }
            else if (selectSceneIndex >= buildingCount)
            {
                selectSceneIndex = buildingCount;
                if (!goLeftBtn.activeInHierarchy)
                {
                    goLeftBtn.gameObject.SetActive(true);
                    goLeftBtn.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
                }
                goRightBtn.gameObject.SetActive(false);
            }
            else 
            {
                if (!goLeftBtn.activeInHierarchy)
                {
                    goLeftBtn.gameObject.SetActive(true);
                    goLeftBtn.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
                }

                if (!goRightBtn.activeInHierarchy)
                {
                    goRightBtn.gameObject.SetActive(true);
                    goRightBtn.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
                }
            }
        }
    }

    /// <summary>
    /// Number of building rows from BuildingData; it must be set before SelectSceneIndex is
    /// assigned, since the setter clamps against it.
    /// </summary>
    private int buildingCount;
    private int selectSceneIndex;
    #endregion

    public GameObject UnlockBuildObj;
    public UnityEngine.UI.Text unlockBuildingCostText;
    public UnityEngine.UI.Text unlockBuildingName;
    public UnityEngine.UI.Text unlockBuildingTitle;
    private PropType unlockbuildingCostType;
    /// <summary>
    /// Cost cached by ShowUnlockBuildPanel for the selected building group and read back by
    /// UnlockBuildOnClick.
    /// </summary>
    private int unlockBuildingCostCount = 10;

    public RectTransform characterTipTran;
    private bool characterTipState;
    /// <summary>
    /// Write-only switch for the upgrade hint: true restarts the pop-in from zero scale to 0.6
    /// after a 1.5 s delay with a 0.5 s OutBack ease; false kills any tween on the hint and
    /// collapses it to zero scale.
    /// </summary>
    public bool CharacterTipState 
    {
        set 
        {
            characterTipState = value;
            if (characterTipState)
            {
                characterTipTran.localScale = Vector3.zero;
                characterTipTran.DOScale(Vector3.one * 0.6f, 0.5f).SetEase(Ease.OutBack).SetDelay(1.5f);
            }
            else 
            {
                characterTipTran.DOKill();
                characterTipTran.localScale = Vector3.zero;
            }
        }
    }

    [HideInInspector]
    /// <summary>
    /// 人物界面弹出时不允许反复点击
    /// </summary>
    public bool isCanOnclickCharacter = true;

    public UIDotweenEffect headContainerEffct;

    public override void InitPanel()
    {
        // Instance is assigned before base.InitPanel so code reached during initialisation can
        // already find this panel.
        Instance = this;
        base.InitPanel();
        EventTriggerListener.Get(goSettingBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goCharacterDetailBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goDailyTaskBtn).onClick = OnClickButton;
        InitData();
    }

    /// <summary>
    /// 分数
    /// </summary>
    public UnityEngine.UI.Text scoreText;
    /// <summary>
    /// buildingCount is read before SelectSceneIndex is assigned so the saved scene index is
    /// clamped against the real count. After the first fill, ScoreChangeEvent keeps the score text
    /// current.
    /// </summary>
    void InitData()
    {
        buildingCount = BuildingData.Instance.GetDataRow();
        SelectSceneIndex = PlayerData.Instance.GetSelectScene();
        scoreText.text = PlayerData.Instance.GetScoreHistoryRecord().ToString();
        scoreMultipleText.text = "X" + PlayerData.Instance.GetScoreMultiple().ToString();
        PlayerData.Instance.ScoreChangeEvent += ScoreChange;
    }

    void ScoreChange(int score) 
    {
        scoreText.text = score.ToString();
    }

    #region 时间倍率动画
    //时间倍率文本
    public UnityEngine.UI.Text scoreMultipleText;
    public ParticleSystem scoreMultipleParticle;
    private bool isScoreMultipleChanging = false;
    public void ScoreMultipleChangeAnim()
    {
          // Started by string name so that HidePanel can stop it with the matching
          // StopCoroutine(string) overload.
          StartCoroutine("IEScoreMultipleChange");
    }

    /// <summary>
    /// Runs for about 2.2 s: wait 0.4 s, play the particle, wait 1 s, grow the text to double size
    /// over 0.3 s, wait 0.5 s, hide the particle and write the new multiplier, shrink back over 0.3
    /// s, wait 0.3 s. The flag stays true for the whole run so HidePanel knows to clean up a
    /// half-finished one.
    /// </summary>
    IEnumerator IEScoreMultipleChange()
    {
        isScoreMultipleChanging = true;
        yield return new WaitForSeconds(.4f);
        scoreMultipleParticle.gameObject.SetActive(true);
        scoreMultipleParticle.Play();
        yield return new WaitForSeconds(1.0f);
        scoreMultipleText.transform.DOScale(Vector3.one * 2, 0.3f);
        yield return new WaitForSeconds(0.5f);
        scoreMultipleParticle.gameObject.SetActive(false);
        scoreMultipleText.text = "X" + PlayerData.Instance.GetScoreMultiple().ToString();
        scoreMultipleText.transform.DOScale(Vector3.one, 0.3f);
        yield return new WaitForSeconds(0.3f);
        isScoreMultipleChanging = false;
    }
    #endregion

    #region 建筑切换按钮与滑动响应
    /// <summary>
    /// 往左边切场景
    /// </summary>
    public void LeftSwitchSceneOnClick()
    {
        // The setter moves the arrow buttons, then the 2D detail panel and the 3D controller step
        // in the same direction; RightSwitchSceneOnClick mirrors this.
        SelectSceneIndex--;
        PlayerCamera.Instance.ShowChangeScenePS();

        BuildingDetailPanel.Instance.SelectPre();
        BuildingUpgrade3DController.Instance.SelectPre();

        CharacterShowManager.Instance.HideCurRoleShowParticle();
        AudioManager.Instance.PlaySound(SoundName.SwitchScene);
    }

    /// <summary>
    /// 往右边切场景
    /// </summary>
    public void RightSwitchSceneOnClick()
    {
        SelectSceneIndex++;
        PlayerCamera.Instance.ShowChangeScenePS();

        BuildingDetailPanel.Instance.SelectNext();
        BuildingUpgrade3DController.Instance.SelectNext();

        CharacterShowManager.Instance.HideCurRoleShowParticle();
        AudioManager.Instance.PlaySound(SoundName.SwitchScene);
    }
    #endregion

    public override void ShowPanel()
    {
        base.ShowPanel();

        goCharacterDetailBtn.SetActive(true);

        MainBgController.Instance.ShowInMainPanel();
        BottomParts.Instance.ShowPanel();
        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SceneShow);
        // The upgrade hint is checked again each time the menu appears, since prop counts may have
        // changed on other panels.
        CheckPropUpgrade();
    }

    public override void HidePanel()
    {
        CharacterShowManager.Instance.CurRoleIdle();
        base.HidePanel();
        goCharacterDetailBtn.SetActive(false);
        BottomParts.Instance.HidePanel();
        // A multiplier animation cut off mid-run has its end state applied by hand: particle
        // hidden, current multiplier text, unit scale, flag cleared. The next show therefore does
        // not start from a doubled or stale label.
        if (isScoreMultipleChanging || DOTween.IsTweening(scoreMultipleText.transform))
        {
            StopCoroutine("IEScoreMultipleChange");
            DOTween.Kill(scoreMultipleText.transform);
            scoreMultipleParticle.gameObject.SetActive(false);
            scoreMultipleText.text = "X" + PlayerData.Instance.GetScoreMultiple().ToString();
            scoreMultipleText.transform.localScale = Vector3.one;
            isScoreMultipleChanging = false;
        }

        if (DOTween.IsTweening(characterTipTran))
        {
            DOTween.Kill(characterTipTran);
        }
        CharacterTipState = false;
    }

    /// <summary>
    /// Used when the view focuses on a locked building: the header rewinds, the bottom bar and
    /// character button hide, and the unlock overlay takes their place; ShowTopAndBottom reverses
    /// each step.
    /// </summary>
    public void HideTopAndBottom()
    {
        headContainerEffct.DotweenEffectRewind(null);
        BottomParts.Instance.HidePanel();
        ShowUnlockBuildPanel();

        goCharacterDetailBtn.SetActive(false);
    }

    public void ShowTopAndBottom()
    {
        headContainerEffct.DotweenEffectPlay();
        BottomParts.Instance.ShowPanel();
        HideUnlockBuildPanel();

        goCharacterDetailBtn.SetActive(true);
    }

    public void ShowUnlockBuildPanel()
    {
        // Every cost and label lookup uses the building index currently selected in
        // BuildingDetailPanel, so this must run after that selection is updated.
        unlockbuildingCostType = PropTypeData.Instance.GetPropType(BuildingData.Instance.GetUnlockBuildingGroupCostTypeId(BuildingDetailPanel.Instance.curSelectBuildingIndex));
        unlockBuildingCostCount = BuildingData.Instance.GetUnlockBuildingGroupCostCount(BuildingDetailPanel.Instance.curSelectBuildingIndex);
        unlockBuildingCostText.text = unlockBuildingCostCount.ToString();
        unlockBuildingName.text = BuildingData.Instance.GetUnlockBuildingGroupName(BuildingDetailPanel.Instance.curSelectBuildingIndex);
        // Table text stores line breaks as the two characters backslash and n; this turns them
        // into real newlines.
        unlockBuildingName.text = unlockBuildingName.text.Replace("\\n", "\n");
        unlockBuildingTitle.text = BuildingData.Instance.GetUnlockBuildingGroupTitle(BuildingDetailPanel.Instance.curSelectBuildingIndex);

        // Position is reset and old tweens killed before activation, so each child effect, after
        // Reset, plays its entrance from the same start.
        UnlockBuildObj.transform.localPosition = new Vector3(0, 1100, 0);
        UnlockBuildObj.transform.DOKill();
        UnlockBuildObj.SetActive(true);

        var uiEffects = UnlockBuildObj.GetComponentsInChildren<UIDotweenEffect>();
        for (int i = 0; i < uiEffects.Length; i++)
        {
            uiEffects[i].Reset();
            uiEffects[i].DotweenEffectPlay();
        }

        CharacterTipState = false;
    }

    public void HideUnlockBuildPanel()
    {
        // Runs before the early return so the hint is re-evaluated even when the overlay is
        // already hidden.
        CheckPropUpgrade();

        if (!UnlockBuildObj.activeInHierarchy)
        {
            return;
        }
        
        var uiEffects = UnlockBuildObj.GetComponentsInChildren<UIDotweenEffect>();
        for (int i = 0; i < uiEffects.Length; i++)
        {
            // Only the first child effect carries the callback that deactivates the overlay, so
            // the object stays active until that effect's rewind finishes.
            if (i == 0)
            {
                uiEffects[i].DotweenEffectRewind(HidePanelCallBack);
            }
            else
            {
                uiEffects[i].DotweenEffectRewind(null);
            }
        }
    }

    void HidePanelCallBack() 
    {
        UnlockBuildObj.SetActive(false);
    }

    /// <summary>
    /// upgradeId is 1-based while character prop levels are indexed from 0, hence upgradeId - 1.
    /// Cost grows linearly with the current level: with base 10, addition 5 and level 2 the player
    /// needs 10 + 5 * 2 = 20 of the prop. Returns false when the prop is at max level or too few
    /// are owned.
    /// </summary>
    public bool CheckPropUpgradeById(int upgradeId)
    {
        int modelId = PlayerData.Instance.GetSelectedModel();
        int propLevel = PlayerData.Instance.GetCharacterPopLevel(modelId, upgradeId - 1); //道具等级从0开始
        int maxLevel = ModelData.Instance.GetPropMaxLevel(modelId, upgradeId - 1);
        if (propLevel < maxLevel ) 
        {
            int propHas = PlayerData.Instance.GetPropNum(PropTypeData.Instance.GetPropType(PropUpgradeData.Instance.GetPropTypeId(upgradeId)));
            int propNeed = PropUpgradeData.Instance.GetUpgradeCostBaseValue(upgradeId) + PropUpgradeData.Instance.GetUpgradeCostAdditionValue(upgradeId) * propLevel;
            if (propHas >= propNeed)
            {
                return true;
            }
        }
        return false;
    }

    public void CheckPropUpgrade()
    {
        // Checks upgrade ids 1 through 4 and stops at the first affordable one; the hint shows if
        // any of them is affordable.
        for (int i = 1; i <= 4; i++)
        {
            if (CheckPropUpgradeById(i))
            {
                CharacterTipState = true;
                return;
            }
        }

        CharacterTipState = false;
    }

    /// <summary>
    /// Settings and character detail replace this panel, whereas daily tasks opens on top of it. A
    /// character click while isCanOnclickCharacter is false returns before the click sound; every
    /// other path, an unmatched object included, plays it.
    /// </summary>
    public void OnClickButton(GameObject go)
    {
        if (go == goSettingBtn)
        {
            UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
            UIManager.Instance.ShowPanel(PanelType.SettingPanel);
        }
        else if (go == goDailyTaskBtn)
        {
            UIManager.Instance.ShowPanel(PanelType.DailyTaskPanel);
        }
        else if (go == goCharacterDetailBtn)
        {
            if (!isCanOnclickCharacter)
            {
                return;
            }
            UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
            UIManager.Instance.ShowPanel(PanelType.CharacterDetailPanel);
        }
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }

    public void NewPlayerGiftOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.NewPlayerGiftPanel);
    }

    public void LimitTimeGiftOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.LimitTimeGiftPanel);
    }

    public void UpgradeGiftOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.UpgradeGiftPanel);
    }

    public void UnlockBuildOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Uses the cost cached by the last ShowUnlockBuildPanel; with too few props the shop opens
        // and the overlay stays. On success the unit is unlocked, grayscale gives way to the glow
        // effect, and ShowTopAndBottom brings back the bars and hides the overlay.
        if (PlayerData.Instance.GetPropNum(unlockbuildingCostType) < unlockBuildingCostCount)
        {
            UIManager.Instance.ShowPanel(PanelType.ShopPanel);
        }
        else 
        {
            PlayerData.Instance.ReducePropNum(unlockbuildingCostType, unlockBuildingCostCount);
            BuildingDetailPanel.Instance.UnlockCurrentBuildUnit();
            GrayScaleEffect.Instance.TurnOffGrayScale();
            GlowEffectControl.Instance.TurnOnGlowEffect();
            ShowTopAndBottom();
        }
    }
}

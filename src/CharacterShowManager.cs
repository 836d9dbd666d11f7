/*
 * Spawns one model for each ModelData row under characterTran, keeps all of them hidden except the
 * selected one, and lets UI code cycle, animate and reposition that visible model. Init must run
 * before the other methods, because it fills characterList and curCharacter. The coroutine started
 * in Start reads curCharacter after five seconds. The selected list index is Util.GetModelIndex of
 * PlayerData's selected model minus one, so the list is zero-based while model indices start at 1.
 * SetToStartRun and SetToUIShow move the selected model between the player's transform and
 * characterTran, while ShowCharMagByType tweens characterTran itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using System;

/// <summary>
/// Serializable so the inspector can edit it. ShowCharMagByType applies pos and rotation as local
/// values and turns scale into a uniform scale through scale * Vector3.one.
/// </summary>
[Serializable]
public class ShowCharacterConfigure
{
    public Vector3 pos;
    public Vector3 rotation;
    public float scale = 1f;
}
public class CharacterShowManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one every caller reaches.
    /// </summary>
    public static CharacterShowManager Instance;

    private SpawnPool modelPool;
    public Transform characterTran;
    private CharacterInstance curCharacter;
    /// <summary>
    /// Zero-based index into characterList. ShowPreCharacter and ShowNextCharacter wrap it around
    /// characterCount.
    /// </summary>
    private int curSelectedIndex;
    /// <summary>
    /// Row count from ModelData. Init's loop runs from 1 up to and including this value, so it also
    /// equals characterList.Count after Init.
    /// </summary>
    private int characterCount;
    private List<CharacterInstance> characterList = new List<CharacterInstance>();

    [Header("主界面Mag位置")]
    public ShowCharacterConfigure mainShowConfig;
    [Header("角色信息Mag位置")]
    public ShowCharacterConfigure detailShowConfig;
    [Header("结算Mag位置")]
    public ShowCharacterConfigure gameEndShowConfig;
    [Header("升级Mag位置")]
    public ShowCharacterConfigure upgradeShowConfig;
    [Header("庆祝Mag位置")]
    public ShowCharacterConfigure CelebraShowConfig;


    public ShowType showType = ShowType.MainPanel;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine("IERoleShow");
    }
    #region public method
    public void Init()
    {
        modelPool = PoolManager.Pools["ModelPool"];
        characterCount = ModelData.Instance.GetDataRow();
        // init character
        for (int i = 1; i <= characterCount; i++)
        {
            // curCharacter is reused as the loop variable here and is replaced by the selected
            // model after the loop.
            curCharacter = new CharacterInstance();
            curCharacter.modelId = Util.GetModelId(i);
            curCharacter.modelName = ModelData.Instance.GetName(curCharacter.modelId);
            curCharacter.prefabName = ModelData.Instance.GetPrefabName(curCharacter.modelId);
            curCharacter.modelTran = modelPool.Spawn(curCharacter.prefabName, characterTran);
            curCharacter.animManager = curCharacter.modelTran.GetComponent<AnimatorManager>();
            characterList.Add(curCharacter);

            Util.ChangeLayer(curCharacter.modelTran, LayerMask.NameToLayer("Player"), true);
            // Every spawned model starts hidden so that only the selected one is shown afterwards.
            curCharacter.modelTran.gameObject.SetActive(false);
            curCharacter.modelTran.localPosition = Vector3.zero;
        }

        // set current character
        curSelectedIndex = Util.GetModelIndex(PlayerData.Instance.GetSelectedModel()) - 1;
        // The index comes from the player's saved selection; the model at that index is then shown
        // idle at the origin of characterTran.
        curCharacter = characterList[curSelectedIndex];
        curCharacter.modelTran.localPosition = Vector3.zero;
        curCharacter.modelTran.gameObject.SetActive(true);
        curCharacter.animManager.Idle();
    }

    public void Reset()
    {
        // Swaps the visible model only when the saved selection differs from curCharacter. It
        // plays no animation.
        int selectedIndex = Util.GetModelIndex(PlayerData.Instance.GetSelectedModel()) - 1;
        if (curCharacter != characterList[selectedIndex])
        {
            curCharacter.modelTran.gameObject.SetActive(false);
            curCharacter = characterList[selectedIndex];
            curCharacter.modelTran.gameObject.SetActive(true);
            curSelectedIndex = selectedIndex;
        }
    }

    public CharacterInstance GetCharacter()
    {
        // Reads the saved selection again instead of returning curCharacter, so the result can
        // differ from the visible model if the selection changed without a call to Reset.
        int selectedIndex = Util.GetModelIndex(PlayerData.Instance.GetSelectedModel()) - 1;
        return characterList[selectedIndex];
    }

    public void ShowPreCharacter(bool isDetailShow = false)        // 切换到上一个角色
    {
        curCharacter.modelTran.gameObject.SetActive(false);
        // Wraps backwards, e.g. with 4 characters index 0 becomes -1 and is set to 3.
        curSelectedIndex--;
        if (curSelectedIndex < 0)
        {
            curSelectedIndex = characterCount - 1;
        }
        curCharacter = characterList[curSelectedIndex];
        curCharacter.modelTran.gameObject.SetActive(true);
        // The detail view plays Select; any other view plays Show with index 1.
        if (isDetailShow)
            curCharacter.animManager.Select();
        else
            curCharacter.animManager.Show(1, null);
    }

    public void ShowNextCharacter(bool isDetailShow = false)//切换到下一个角色
    {
        curCharacter.modelTran.gameObject.SetActive(false);
        // Wraps forwards, e.g. with 4 characters index 3 becomes 4 and is set to 0.
        curSelectedIndex++;
        if (curSelectedIndex >= characterCount)
        {
            curSelectedIndex = 0;
        }
        curCharacter = characterList[curSelectedIndex];
        curCharacter.modelTran.gameObject.SetActive(true);

        if (isDetailShow)
            curCharacter.animManager.Select();
        else
            curCharacter.animManager.Show(1, null);
    }

    public void HideCurChar()
    {
        curCharacter.modelTran.gameObject.SetActive(false);
    }
    public void ShowCurChar()
    {
        curCharacter.modelTran.gameObject.SetActive(true);
    }

    public Transform GetCurRoleXuanYunTran()
    {
        // Transform.Find searches only the direct children of the model by this name and returns
        // null if none matches.
        return curCharacter.modelTran.Find("xuanyun");
    }

    public void ShowStartBuildingUpgrade()
    {
    }
    public void ShowEndBuildingUpgrade()
    {
    }

    public void ShowEndCelebrate()
    {
        // Puts the model back on characterTran's origin with no local rotation.
        curCharacter.modelTran.localPosition = Vector3.zero;
        curCharacter.modelTran.localRotation = Quaternion.identity;
    }

    public void ShowCurRolePropUpgrade()
    {
        // Checks base layer 0 so PropUpgrade is not restarted while it is already the current
        // state.
        if (curCharacter.animManager.anim.GetCurrentAnimatorStateInfo(0).IsName(AnimatorNameDefine.PropUpgrade))
            return;

        curCharacter.animManager.PropUpgrade();
    }

    public void ShowWin()
    {
        curCharacter.animManager.Win();
    }

    public void GetProp()
    {
        curCharacter.animManager.GetProp();
        // Player input is locked for 0.9 seconds while the pickup animation plays.
        PlayerController.Instance.playerInputController.LockInput(0.9f);
    }

    public void RoleEnterFromLeft()
    {
        curCharacter.animManager.EnterSceneLeft();
    }

    public void RoleEnterFromRight()
    {
        curCharacter.animManager.EnterSceneRight();
    }



    public void CurRoleShowAnimate()
    {
        // The integer Random.Range excludes its maximum, so index is 0 or 1. The same index
        // chooses both the animation and the particle effect.
        int index = UnityEngine.Random.Range(0, 2);
        curCharacter.animManager.Show(index, null);
        curCharacter.modelTran.GetComponent<PlayerShowParticleController>().ShowParticle(index);
    }

    public void CurRoleIdle()
    {
        curCharacter.animManager.Idle();
        HideCurRoleShowParticle();
    }

    public void HideCurRoleShowParticle()
    {
        curCharacter.modelTran.GetComponent<PlayerShowParticleController>().HideParticle();
    }

    public bool GetIdleState()
    {
        Animator anim = curCharacter.animManager.anim;
        // Only animator layer 0 is checked.
        return anim.GetCurrentAnimatorStateInfo(0).IsName(AnimatorNameDefine.IdleState);
    }

    /// <summary>
    /// 人物显示SHOW_CHARACTER Mag的位置
    /// </summary>
    /// <param name="showType"></param>
    public void ShowCharMagByType(ShowType showType)
    {
        this.showType = showType;
        // Kills running tweens on characterTran first so a new switch does not compete with
        // earlier ones. ShowTypes without a case only store showType. GameEndPanel moves and
        // rotates in 0.3 seconds but scales in 0.5.
        characterTran.DOKill();
        switch (showType)
        {
            case ShowType.MainPanel:
                characterTran.DOLocalMove(mainShowConfig.pos, 0.5f);
                characterTran.DOLocalRotate(mainShowConfig.rotation, 0.5f);
                characterTran.DOScale(mainShowConfig.scale * Vector3.one, 0.5f);
                break;
            case ShowType.DetailPanel:
                characterTran.DOLocalMove(detailShowConfig.pos, 0.5f);
                characterTran.DOLocalRotate(detailShowConfig.rotation, 0.5f);
                characterTran.DOScale(detailShowConfig.scale * Vector3.one, 0.5f);
                break;
            case ShowType.GameEndPanel:
                characterTran.DOLocalMove(gameEndShowConfig.pos, 0.3f);
                characterTran.DOLocalRotate(gameEndShowConfig.rotation, 0.3f);
                characterTran.DOScale(gameEndShowConfig.scale * Vector3.one, 0.5f);
                break;
            default:
                break;
        }
    }

    public void SetToStartRun()
    {
        // Reparents the selected model under the player, at zero local position and unit scale.
        // Its local rotation is not reset.
        CharacterInstance chara = GetCharacter();
        chara.modelTran.parent = PlayerController.Instance.transform;
        chara.modelTran.localPosition = Vector3.zero;
        chara.modelTran.localScale = Vector3.one;
        chara.modelTran.gameObject.SetActive(true);
    }

    public void SetToUIShow()
    {
        CharacterInstance chara = GetCharacter();
        // Mirror of SetToStartRun: puts the selected model back under characterTran.
        chara.modelTran.parent = characterTran;
        chara.modelTran.localPosition = Vector3.zero;
        chara.modelTran.localScale = Vector3.one;
        chara.modelTran.gameObject.SetActive(true);


    }
    #endregion

    #region private method
    /// <summary>
    /// After a five-second delay, checks every 15 seconds whether the visible model is idle on the
    /// main interface panel and, if so, plays a random show animation with particles. The loop
    /// never ends.
    /// </summary>
    IEnumerator IERoleShow()
    {
        yield return new WaitForSeconds(5f);
        while (true)
        {
            Animator animator = curCharacter.animManager.anim;
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            if (info.IsName(AnimatorNameDefine.IdleState) && UIManager.Instance.CurrentPanelType == PanelType.MaininterfacePanel)
                CurRoleShowAnimate();
            yield return new WaitForSeconds(15f);
        }
    }
    #endregion

    public enum ShowType
    {
        UpgradeBuilding = 0,
        Celebrat = 1,
        MainPanel = 2,
        DetailPanel = 3,
        GameEndPanel = 4,
    }
}

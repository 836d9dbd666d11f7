/*
 * Owns the row of building groups in the 3D upgrade scene. It loads one prefab per building, keeps
 * only the selected one active, slides between neighbours and relays upgrade requests to the right
 * group. The selected index is 1-based and drives the sky, fog, scene type and resource
 * preloading. An upgrade stores its unit id and an optional callback, and the effect coroutines
 * call AfterUpgrade at their end to run that callback once and clear the id. Unlock changes from
 * PlayerData replay the character entrance when the building on screen is unlocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class BuildingUpgrade3DController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Init, which runs from Start, so it stays unassigned until this component has
    /// started.
    /// </summary>
    public static BuildingUpgrade3DController Instance;
    public Transform BuildingGroupListContainer;
    /// <summary>
    /// Keys run from 1 to buildingCount with no gaps, and SelectNext and SelectPre rely on this by
    /// looping up to Count.
    /// </summary>
    private Dictionary<int, Building3DGroup> buildingGroupsDict = new Dictionary<int, Building3DGroup>();

    public int buildingCount=0;
    private int _curSelectBuildingIndex = 0;
    public int curSelectBuildingIndex 
    {
        get 
        {
            return _curSelectBuildingIndex;
        }
        set 
        {
            _curSelectBuildingIndex = value;

            // Keeps showSceneType in step with the index: index 3 gives CityBG1 + 2.
            showSceneType = SceneType.CityBG1 + (_curSelectBuildingIndex - 1);
        }
    }

    //show体验种类
    public SceneType showSceneType = SceneType.CityBG1;



    public ParticleSystem upgradePS;

    /// <summary>
    /// Per-building flags indexed by building index minus one. A value of 1 triggers the character
    /// entrance and 0 hides the character.
    /// </summary>
    private int[] buildUnitUnlockState = null;

    /// <summary>
    /// The slide duration in seconds and the horizontal distance a building moves off to the side.
    /// </summary>
    private float changeTime = 0.7f;
    private float buildingWidth = 80;

    void Start()
    {
        Init();
    }

    void Init()
    {
        Instance = this;
        // The setter runs here too, so showSceneType follows the saved scene before the sky is
        // set.
        curSelectBuildingIndex = SingletonBase<PlayerData>.Instance.GetSelectScene();
        MainBgController.Instance.SetSkyBg(curSelectBuildingIndex - 1, false);

        buildingCount = SingletonBase<BuildingData>.Instance.GetDataRow();
        buildingGroupsDict.Clear();
        for (int i = 1; i <= buildingCount; i++)
        {
            GameObject obj = ResoureManager.Instance.LoadBuildingPrefab(SingletonBase<BuildingData>.Instance.GetBuildingGroupPrefabName(i));
            obj.transform.parent = BuildingGroupListContainer;
            // Every group sits at the same spot, and only the selected one is active.
            obj.transform.localPosition = new Vector3(0, 0, -36);
            obj.SetActive(i == curSelectBuildingIndex);
            buildingGroupsDict.Add(i, obj.GetComponent<Building3DGroup>());
            buildingGroupsDict[i].Init(i);
        }

        buildUnitUnlockState = SingletonBase<PlayerData>.Instance.GetBuildUnitUnlockState();

        // The handler is subscribed here and removed in OnDestroy, so PlayerData stops calling it
        // once this object is destroyed.
        SingletonBase<PlayerData>.Instance.BuildUnitStateChangeEvent += UnlockBuildUnitState;

        ChangeFog();

        SceneType sceneType = (SceneType)(curSelectBuildingIndex - 1);
        SingletonBase<ResourcesLoadManager>.Instance.PreLoadResoureces(sceneType);
        SingletonBase<ResourcesLoadManager>.Instance.UnLoadUnUseRes();
    }

    void OnDestroy()
    {
        SingletonBase<PlayerData>.Instance.BuildUnitStateChangeEvent -= UnlockBuildUnitState;
    }

    void UnlockBuildUnitState(int[] state)
    {
        buildUnitUnlockState = state;
        // Only the building on screen matters. Any pending entrance is stopped first so that only
        // one RoleEnter runs, then restarted with a 0.1 s delay.
        if (buildUnitUnlockState[curSelectBuildingIndex - 1] == 1)
        {
            if (enterCoroutine != null)
            {
                StopCoroutine(enterCoroutine);
            }
            enterCoroutine = StartCoroutine(RoleEnter(false, 0.1f));
        }
    }

    /// <summary>
    /// Holds the handler from the last Upgrade call that passed one, run once by AfterUpgrade.
    /// </summary>
    System.Action AfterUpgradeEvent;
    public void SkipUpgradeEffect()
    {
        // A value of -1 means no upgrade is running, so there is nothing to skip.
        if (curUpgradeUnitId < 0)
        {
            return;
        }
        buildingGroupsDict[Util.GetBuildingIndexByUnitId(curUpgradeUnitId)].SkipUpgradeEffect(curUpgradeUnitId);
        PlayerCamera.Instance.ShowClearPS();
    }
    public void Upgrade(int unitId, System.Action handler = null)
    {
        // A null handler leaves any earlier one in place rather than clearing it.
        if (handler != null)
        {
            AfterUpgradeEvent = handler;
        }
        curUpgradeUnitId = unitId;
        // If the index from Util.GetBuildingIndexByUnitId is not a loaded key, the dictionary
        // lookup throws KeyNotFoundException.
        buildingGroupsDict[Util.GetBuildingIndexByUnitId(curUpgradeUnitId)].Upgrade(unitId);
    }
    public void AfterUpgrade()
    {
        // The guard makes repeated calls harmless, because after the first call the id is -1 and
        // the handler is already cleared.
        if (curUpgradeUnitId < 0)
        {
            return;
        }
        if (AfterUpgradeEvent != null)
        {
            AfterUpgradeEvent();
            AfterUpgradeEvent = null;
        }
        curUpgradeUnitId = -1;
        
    }

    Coroutine enterCoroutine;
    /// <summary>
    /// Set by Upgrade and reset to -1 by AfterUpgrade.
    /// </summary>
    int curUpgradeUnitId = -1;
    public void SelectNext()
    {
        // Navigation stops at the last building, since Count equals the highest key.
        if (curSelectBuildingIndex >= buildingGroupsDict.Count)
        {
            return;
        }

        // Every group is deactivated first, then only the outgoing and incoming ones are
        // re-enabled for the slide.
        for (int i = 1; i <= buildingGroupsDict.Count; i++)
        {
            buildingGroupsDict[i].gameObject.SetActive(false);
        }

        // Character clicks stay blocked until the outgoing slide completes.
        MaininterfacePanel.Instance.isCanOnclickCharacter = false;

        Transform preBuild = buildingGroupsDict[curSelectBuildingIndex].transform;
        buildingGroupsDict[curSelectBuildingIndex].ShowEnvironment(false);
        curSelectBuildingIndex++;
        buildingGroupsDict[curSelectBuildingIndex].ShowEnvironment(false);
        MainBgController.Instance.SetSkyBg(curSelectBuildingIndex - 1, false);
        Transform curBuild = buildingGroupsDict[curSelectBuildingIndex].transform; 


        // DOKill drops any slide still running on this transform, so rapid presses start fresh
        // tweens instead of stacking them.
        preBuild.DOKill();
        preBuild.gameObject.SetActive(true);
        // The outgoing building moves from its current x to +80 in 0.7 s, while the incoming one
        // is placed at -80 and moves to 0.
        preBuild.DOLocalMoveX(buildingWidth, changeTime).OnComplete(() => 
        {
            preBuild.gameObject.SetActive(false);
            MaininterfacePanel.Instance.isCanOnclickCharacter = true;
            // The index is read when the tween completes, so this uses the building selected at
            // that moment.
            buildingGroupsDict[curSelectBuildingIndex].ShowEnvironment(true);
        });
        Vector3 curPos = curBuild.localPosition;
        curPos.x = -buildingWidth;
        curBuild.localPosition = curPos;
        curBuild.gameObject.SetActive(true);
        curBuild.DOKill();
        curBuild.DOLocalMoveX(0, changeTime);


        if (enterCoroutine != null)
        {
            StopCoroutine(enterCoroutine);
        }
        if (buildUnitUnlockState[curSelectBuildingIndex - 1] == 0)
        {
            CharacterShowManager.Instance.HideCurChar();
        }
        else
        {
            // The entrance starts after 0.7 × 0.7 = 0.49 s, before the 0.7 s slide ends. With
            // isLeft false, the character enters from the left.
            enterCoroutine = StartCoroutine(RoleEnter(false, changeTime * 0.7f));
        }
        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SceneShow);


        ChangeFog();

        SceneType sceneType = (SceneType)(curSelectBuildingIndex - 1);
        SingletonBase<ResourcesLoadManager>.Instance.PreLoadResoureces(sceneType);
        SingletonBase<ResourcesLoadManager>.Instance.UnLoadUnUseRes();
    }

    public void SelectPre()
    {
        // Mirrors SelectNext: it stops at index 1, sends the outgoing building to -80 and brings
        // the incoming one in from +80.
        if (curSelectBuildingIndex <= 1)
        {
            return;
        }
        for (int i = 1; i <= buildingGroupsDict.Count; i++)
        {
            buildingGroupsDict[i].gameObject.SetActive(false);
        }

        MaininterfacePanel.Instance.isCanOnclickCharacter = false;

        Transform preBuild = buildingGroupsDict[curSelectBuildingIndex].transform;
        buildingGroupsDict[curSelectBuildingIndex].ShowEnvironment(false);
        curSelectBuildingIndex--;

        buildingGroupsDict[curSelectBuildingIndex].ShowEnvironment(false);
        MainBgController.Instance.SetSkyBg(curSelectBuildingIndex - 1, false);
        Transform curBuild = buildingGroupsDict[curSelectBuildingIndex].transform; 

        preBuild.DOKill();
        preBuild.gameObject.SetActive(true);
        preBuild.DOLocalMoveX(-buildingWidth, changeTime).OnComplete(() => 
        {
            preBuild.gameObject.SetActive(false);
            MaininterfacePanel.Instance.isCanOnclickCharacter = true;
            buildingGroupsDict[curSelectBuildingIndex].ShowEnvironment(true);
        });

        Vector3 curPos = curBuild.localPosition;
        curPos.x = buildingWidth;
        curBuild.localPosition = curPos;
        curBuild.gameObject.SetActive(true);
        curBuild.DOKill();
        curBuild.DOLocalMoveX(0, changeTime);

        if (enterCoroutine != null)
        {
            StopCoroutine(enterCoroutine);
        }
        if (buildUnitUnlockState[curSelectBuildingIndex - 1] == 0)
        {
            CharacterShowManager.Instance.HideCurChar();
        }
        else
        {
            // With isLeft true, RoleEnter calls RoleEnterFromRight.
            enterCoroutine = StartCoroutine(RoleEnter(true, changeTime * 0.7f));
        }
        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SceneShow);

        ChangeFog();

        SceneType sceneType = (SceneType)(curSelectBuildingIndex - 1);
        SingletonBase<ResourcesLoadManager>.Instance.PreLoadResoureces(sceneType);
        SingletonBase<ResourcesLoadManager>.Instance.UnLoadUnUseRes();
    }



    void ChangeFog()
    {
        // Uses the same CityBG1-based scene type that the curSelectBuildingIndex setter computes.
        SceneType nextSceneType = SceneType.CityBG1 + (curSelectBuildingIndex - 1);
        FogController.Instance.ChangeFog(DeviceQualityLevel.Null, nextSceneType, false);
    }




    IEnumerator RoleEnter(bool isLeft, float delayTime = 2)
    {
        // The character is hidden at once so it is absent during the delay, then shown again with
        // the entrance for the chosen side.
        CharacterShowManager.Instance.HideCurChar();

        yield return new WaitForSeconds(delayTime);
        CharacterShowManager.Instance.ShowCurChar();
        if (isLeft)
        {
            CharacterShowManager.Instance.RoleEnterFromRight();
        }
        else
        {
            CharacterShowManager.Instance.RoleEnterFromLeft();
        }

    }
}

/*
 * Runs the game loop for the scene: it boots the data tables and managers, starts and ends runs,
 * and drives per-frame updates while a run is active. Init loads the data tables before the
 * managers that read them. StartRun sets GameData's flags and resets per-run state. Update
 * advances GameTime and passes its DeltaTime to GameData, the space controller, updateAction
 * subscribers, the player and road building. GameEnd stores task progress and returns the scene to
 * its display state, and Pause, Resume and the run flags are shared through GameData, which Update
 * checks before doing any work.
 */
using System;
using PathologicalGames;
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// 游戏管理器单例
    /// </summary>
    public static GameController Instance;

    /// <summary>
    /// Extra per-frame callbacks, called with GameTime's DeltaTime after the space controller and
    /// before the player; Init drops all subscribers.
    /// </summary>
    public Action<float> updateAction;

    /// <summary>
    /// 引用下管理器
    /// </summary>
    private void Awake()
    {
        // Sets the static instance that other code reads; the screen is kept awake and the frame
        // rate is capped at 30.
        Instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 30;
    }

    private void Start()
    {
        SingletonBase<ResourcesLoadManager>.Instance.PreLoadResoureces(new[] {SceneType.Normal,SceneType.City});
    }

    /// <summary>
    /// 初始化管理器
    /// </summary>
    public void Init()
    {
        // Clearing first keeps handlers from an earlier Init from staying attached. Order matters
        // below: the reward, prop and item tables are initialised before DropItemManager.Init
        // reads them, and the pool manager before it looks up its pool.
        updateAction = null;

        // 随机道具数据初始化
        SingletonBase<RandomPropData>.Instance.JustInit();
        // 奖励数据初始化
        SingletonBase<RewardData>.Instance.JustInit();

        // 物品数据初始化
        SingletonBase<ItemData>.Instance.JustInit();

        // 组数据初始化
        SingletonBase<GroupData>.Instance.JustInit();
        // 组里物体数据初始化
        SingletonBase<ItemGroupData>.Instance.JustInit();
        // 路的组数据初始化
        SingletonBase<RoadGroupData>.Instance.JustInit();
        // 段数据初始化
        SingletonBase<SectionData>.Instance.JustInit();

        // 画面控制器初始化
        SingletonBase<QualitySetting>.Instance.Init();
        // 辉光控制器初始化
        GlowEffectControl.Instance.Init();
        // 灰度特效控制器初始化
        GrayScaleEffect.Instance.Init();

        // 物体池管理器
        PoolManager.Init();
        // 掉落管理器
        SingletonBase<DropItemManager>.Instance.Init();
        // 玩家控制器初始化
        PlayerController.Instance.Init();
        // 玩家摄像机控制器初始化
        PlayerCamera.Instance.Init();
        // 建造路段管理器初始化
        CreateSectionManager.Instance.Init();
        // 移动粒子物体控制器
        SceneParticleController.Instance.Init();
        // 玩家展示管理器
        CharacterShowManager.Instance.Init();
        // 穿越机控制器
        SpaceController.Instance.Init();
    }

    /// <summary>
    /// 更新模块
    /// </summary>
    private void Update()
    {
        // 如果死亡暂停游戏逻辑
        // 暂停游戏逻辑
        if (SingletonBase<GameData>.Instance.IsDead || SingletonBase<GameData>.Instance.IsPause)
        {
            // While dead or paused nothing here runs, GameTime included, so the run clock is not
            // advanced.
            return;
        }

        // 如果没开始，不用更新
        if (SingletonBase<GameData>.Instance.IsRunning == false)
        {
            // Before StartRun and after GameEnd the flag is false, so menus and the display scene
            // get no game updates.
            return;
        }

        // 游戏时间
        SingletonBase<GameTime>.Instance.OnUpdate(Time.smoothDeltaTime);
        // 游戏数据
        SingletonBase<GameData>.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);
        // 穿越机更新
        SpaceController.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);

        // 更新方法
        if (updateAction != null)
        {
            // Subscribers get GameTime's DeltaTime, the same value passed to every other per-frame
            // update here.
            updateAction(SingletonBase<GameTime>.Instance.DeltaTime);
        }

        // 玩家更新
        PlayerController.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);
        // Roads are built only while the player is not in its dead state, checked after the
        // player's own update this frame.
        if (PlayerController.Instance.IsDeadState() == false)
        {
            // 生成道路
            CreateSectionManager.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);
        }
    }

    /// <summary>
    /// 开始运行
    /// </summary>
    public void StartRun()
    {
        // Resets the time scale that Pause sets to 0 and clears the dead and pause flags, so
        // Update does its work from the next frame.
        SingletonBase<GameTime>.Instance.TimeScale = 1;
        SingletonBase<GameData>.Instance.IsPause = false;
        SingletonBase<GameData>.Instance.IsDead = false;
        // The selected scene is numbered from 1 and becomes a SceneType by subtracting 1, so scene
        // 1 maps to the enum value 0.
        SingletonBase<GameData>.Instance.IsRunning = true;

        // 设置角色到循环状态
        CharacterShowManager.Instance.SetToStartRun();

        // 选择场景
        var sceneType = (SceneType) (SingletonBase<PlayerData>.Instance.GetSelectScene() - 1);

        // 传送门管理器初始化
        SingletonBase<TurnDoorManager>.Instance.Init();
        // 游戏数据初始化
        SingletonBase<GameData>.Instance.Init();
        // 游戏时间初始化
        SingletonBase<GameTime>.Instance.Init();
        // 穿越机开始运行
        SpaceController.Instance.StartRun();
        // 玩家角色开始运行
        PlayerController.Instance.StartRun();
        // 玩家摄像机初始化
        PlayerCamera.Instance.StartRun();
        // 建造路段管理器开始运行初始化内部关闭部分段
        CreateSectionManager.Instance.StartRun(sceneType);

        // 材质控制器切换场景
        GameMaterialsController.Instance.ChangeCurve(sceneType, true);

        // 辉光关闭
        GlowEffectControl.Instance.TurnOffGlowEffect();

        // 主背景管理器
        MainBgController.Instance.StartRun();
    }

    /// <summary>
    /// 结束这局
    /// </summary>
    public void GameEnd()
    {
        // 设置任务数据
        SingletonBase<GameData>.Instance.SetTaskData();

        // 设置游戏状态
        SingletonBase<GameData>.Instance.IsRunning = false;

        // 摄像机设置，设置远景
        PlayerCamera.Instance.SetFarClipPlane(DeviceQualityLevel.Null);

        // 结束玩家道具
        PlayerController.Instance.playerPropController.EndRun();
        // 玩家重设为展示状态
        PlayerController.Instance.ResetToShow();
        // 清除所有道路
        CreateSectionManager.Instance.ClearAll();

        // 材质球曲线
        GameMaterialsController.Instance.ChangeToStright(false);
        // 辉光开启
        GlowEffectControl.Instance.TurnOnGlowEffect();

        // 场景雾效切换
        var sceneType = SceneType.CityBG1 + (SingletonBase<PlayerData>.Instance.GetSelectScene() - 1);
        // The fog scene is offset from CityBG1 by the selected scene minus 1: scene 1 uses
        // CityBG1, scene 2 the next enum member.
        FogController.Instance.ChangeFog(DeviceQualityLevel.Null, sceneType, true);

        PlayerController.Instance.SetAnimSpeed(1f);
        
        // A full collection is forced when a run ends, on Pause and when the app is sent to the
        // background.
        GC.Collect();
    }

    /// <summary>
    /// 用于暂停
    /// </summary>
    public void Pause()
    {
        // A TimeScale of 0 stops game time, and IsPause makes Update return early.
        SingletonBase<GameTime>.Instance.TimeScale = 0;
        SingletonBase<GameData>.Instance.IsPause = true;
        
        GC.Collect();
    }

    /// <summary>
    /// 用于回复
    /// </summary>
    public void Resume()
    {
        SingletonBase<GameData>.Instance.IsPause = false;
    }

    /// <summary>
    /// 因为安卓客户端移动不定时会锁30帧，所以是移动时会强制锁压30帧，所以设置移动时帧率上限为0
    /// </summary>
    /// <param name="isPause"></param>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Application.targetFrameRate = 0;
            GC.Collect();
        }
        else
        {
            // Restores the same 30 cap that Awake sets.
            Application.targetFrameRate = 30;
        }
    }

    private void OnApplicationQuit()
    {
        // Change-event subscribers are removed before the player data is saved.
        SingletonBase<PlayerData>.Instance.ClearPlayerDataChangeEvent();
        SingletonBase<PlayerData>.Instance.SaveData();
    }
}

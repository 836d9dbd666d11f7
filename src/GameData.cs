/*
 * Holds the per-run state of a game: prop durations derived from upgrade levels, the dead, pause
 * and running flags, the coin, score and multiplier counters, and progress on the current daily
 * task. Init resets all of it at the start of a run, reading upgrade levels and the active task
 * from PlayerData, the task pool and the daily task manager. Counter setters raise change events
 * or, for task counters, call CheckTask, which tells the daily task manager when the active task's
 * target is reached. OnUpdate turns the streak tasks into whole-second counts, and SetTaskData
 * writes the counting tasks' progress back to PlayerData and saves.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏数据
/// </summary>
public class GameData : SingletonBase<GameData>
{
    /// <summary>
    /// Prop durations, recomputed by SetPropTime on each Init from the selected character's upgrade
    /// levels.
    /// </summary>
    public float magnetTime;
    public float protectShieldTime;
    public float aircraftTime;
    public float doubleCoinTime;
    /// <summary>
    /// Starts at 10 and SetPropTime sets it back to 10; unlike the other four it doesn't depend on
    /// upgrade levels.
    /// </summary>
    public float doubleScoreTime = 10f;

    /// <summary>
    /// 复活次数
    /// </summary>
    public int rebornTimes;

    #region 游戏状态

    /// <summary>
    /// 死亡暂停
    /// </summary>
    private bool isDead;

    /// <summary>
    /// 暂停
    /// </summary>
    private bool isPause;

    /// <summary>
    /// True from StartRun until GameEnd; GameController.Update does nothing while it is false.
    /// </summary>
    private bool isRunning;

    /// <summary>
    /// 磁铁状态
    /// </summary>
    private bool isMagnet;

    /// <summary>
    /// 双倍金币
    /// </summary>
    private bool isDoubleCoin;

    /// <summary>
    /// 双倍积分
    /// </summary>
    private bool isDoubleScore;

    /// <summary>
    /// 获取是否有保护盾
    /// </summary>
    private bool isProtectShield;

    /// <summary>
    /// 飞机状态
    /// </summary>
    private bool isAircraft;

    #endregion

    /// <summary>
    /// 当前金币数量
    /// </summary>
    private int energyCount;

    /// <summary>
    /// 当前积分
    /// </summary>
    private float scoreCount;

    /// <summary>
    /// 当前积分倍数
    /// </summary>
    private int scoreMultiple = 1;

    /// <summary>
    /// 已跑的距离
    /// </summary>
    private float runDistance;

    /// <summary>
    /// The three events fire on every assignment through their properties, even when the value is
    /// unchanged, so Init's resets to 0 fire them too.
    /// </summary>
    public event Action<int> EnergyChangeEvent;

    public event Action<float> ScoreChangeEvent;

    public event Action<int> ScoreMultipleChangeEvent;

    /// <summary>
    /// Called at the start of each run. Counters are reset through their properties so listeners
    /// see the zeros, and the multiplier comes from PlayerData. Task data is loaded last, after the
    /// prop times.
    /// </summary>
    public void Init()
    {
        RunDistance = 0;

        EnergyCount = 0;
        ScoreCount = 0;
        ScoreMultiple = SingletonBase<PlayerData>.Instance.GetScoreMultiple();

        // 磁铁状态
        IsMagnet = false;
        // 获取是否有保护盾
        IsProtectShield = false;
        // 飞机状态
        IsAircraft = false;
        // 双倍金币
        IsDoubleCoin = false;
        // 双倍积分
        IsDoubleScore = false;

        // The revival count starts at 0 for each run.
        rebornTimes = 0;

        SetPropTime();

        InitTaskData();
    }

    private void SetPropTime()
    {
        // Levels are read for the selected model; props 1 to 4 use entries 0 to 3, so the array
        // needs at least four entries. Each duration is base plus addition times level: base 8,
        // addition 1.5 and level 2 give 11.
        var propLevels = SingletonBase<PlayerData>.Instance.GetCharacterPopLevel(SingletonBase<PlayerData>.Instance
            .GetSelectedModel());

        // 磁铁
        magnetTime = SingletonBase<PropUpgradeData>.Instance.GetTimeBaseValue(1) +
                     SingletonBase<PropUpgradeData>.Instance.GetTimeAdditionValue(1) * propLevels[0];

        // 保护盾
        protectShieldTime = SingletonBase<PropUpgradeData>.Instance.GetTimeBaseValue(2) +
                            SingletonBase<PropUpgradeData>.Instance.GetTimeAdditionValue(2) * propLevels[1];

        // 飞机
        aircraftTime = SingletonBase<PropUpgradeData>.Instance.GetTimeBaseValue(3) +
                       SingletonBase<PropUpgradeData>.Instance.GetTimeAdditionValue(3) * propLevels[2];

        // 双倍金币
        doubleCoinTime = SingletonBase<PropUpgradeData>.Instance.GetTimeBaseValue(4) +
                         SingletonBase<PropUpgradeData>.Instance.GetTimeAdditionValue(4) * propLevels[3];

        // 双倍积分
        doubleScoreTime = 10;
    }

    #region 游戏状态

    /// <summary>
    /// Read by GameController.Update to stop all per-frame work; StartRun clears it.
    /// </summary>
    public bool IsDead
    {
        get { return isDead; }
        set { isDead = value; }
    }

    /// <summary>
    /// Set by Pause and cleared by Resume and StartRun.
    /// </summary>
    public bool IsPause
    {
        get { return isPause; }
        set { isPause = value; }
    }

    public bool IsRunning
    {
        get { return isRunning; }
        set { isRunning = value; }
    }

    /// <summary>
    /// The prop flags are plain storage here; Init sets all five to false.
    /// </summary>
    public bool IsMagnet
    {
        get { return isMagnet; }
        set { isMagnet = value; }
    }

    public bool IsDoubleCoin
    {
        get { return isDoubleCoin; }
        set { isDoubleCoin = value; }
    }

    public bool IsDoubleScore
    {
        get { return isDoubleScore; }
        set { isDoubleScore = value; }
    }

    public bool IsProtectShield
    {
        get { return isProtectShield; }
        set { isProtectShield = value; }
    }

    public bool IsAircraft
    {
        get { return isAircraft; }
        set { isAircraft = value; }
    }

    #endregion

    #region 金币积分数据

    /// <summary>
    /// The setter stores the count first and then notifies listeners with the new value.
    /// </summary>
    public int EnergyCount
    {
        get { return energyCount; }
        set
        {
            energyCount = value;
            if (EnergyChangeEvent != null)
            {
                EnergyChangeEvent(energyCount);
            }
        }
    }

    /// <summary>
    /// Score is a float, so fractional gains can build up between events.
    /// </summary>
    public float ScoreCount
    {
        get { return scoreCount; }
        set
        {
            scoreCount = value;
            if (ScoreChangeEvent != null)
            {
                ScoreChangeEvent(scoreCount);
            }
        }
    }

    public int ScoreMultiple
    {
        get { return scoreMultiple; }
        set
        {
            scoreMultiple = value;
            if (ScoreMultipleChangeEvent != null)
            {
                ScoreMultipleChangeEvent(scoreMultiple);
            }
        }
    }

    #endregion

    /// <summary>
    /// 每局已跑的距离
    /// </summary>
    public float RunDistance
    {
        // Reset to 0 by Init; no event is raised.
        get { return runDistance; }
        set { runDistance = value; }
    }

    #region 任务相关

    /// <summary>
    /// Ticks the streak tasks once per whole second of game time, and does nothing if the task was
    /// already complete when the run began.
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        if (curTaskState == DailyTaskState.Complete)
        {
            return;
        }

        deltaSecond += deltaTime;
        if (deltaSecond >= 1)
        {
            // Subtracting 1 keeps the leftover: 0.98 plus a 0.05 frame gives 1.03, so 0.03 is
            // carried. Only one tick happens per call even if two seconds have built up.
            deltaSecond -= 1;
            switch (curTaskType)
            {
                case TaskType.ContinueNoColletCoin:
                    // The streak is run time since the last restart mark, rounded: RunTime 12.6
                    // and a mark of 4 give 9. The mark starts at 0 in InitTaskData, and setting it
                    // elsewhere restarts the streak.
                    TaskContinueNoColletCoin =
                        Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - PreTimeColletCoin);
                    break;
                case TaskType.ContinueNoCollision:
                    TaskContinueNoCollision = Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - PreTimeCollision);
                    break;
                case TaskType.ContinueNoGoThroughSlideRoadblocks:
                    TaskContinueNoGoThroughSlideRoadblocks =
                        Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - PreTimeGoThroughSlideRoadblocks);
                    break;
                case TaskType.ContinueNoSkipBox:
                    TaskContinueNoSkipBox = Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - PreTimeSkipBox);
                    break;
                case TaskType.ContinueStayLeftMid:
                    // Being in the right lane moves the mark to now, so the count stays 0 there
                    // and grows only while the lane is not Right. Example: right lane until 20 s,
                    // then left until 27 s, gives 7.
                    if (PlayerController.Instance.playerLaneController.curLaneType == LaneType.Right)
                    {
                        PreTimeStayRight = SingletonBase<GameTime>.Instance.RunTime;
                    }

                    TaskContinueStayLeftMid =
                        Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - PreTimeStayRight);
                    break;
                case TaskType.ContinueStayRightMid:
                    // Mirror of the case above, with the left lane restarting the streak.
                    if (PlayerController.Instance.playerLaneController.curLaneType == LaneType.Left)
                    {
                        PreTimeStayLeft = SingletonBase<GameTime>.Instance.RunTime;
                    }

                    TaskContinueStayRightMid =
                        Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - PreTimeStayLeft);
                    break;
            }
        }
    }

    /// <summary>
    /// Active task details, filled by InitTaskData; CheckTask compares against curTaskType and
    /// curTargetCount.
    /// </summary>
    private int curTaskId;

    private int curTargetCount;

    private TaskType curTaskType = TaskType.CollectCoin;

    /// <summary>
    /// Read from PlayerData only in InitTaskData, so it stays fixed for the whole run.
    /// </summary>
    private DailyTaskState curTaskState;

    /// <summary>
    /// The fraction of a second not yet counted by OnUpdate.
    /// </summary>
    private float deltaSecond;

    /// <summary>
    /// State, type and target are set before the switch because each task setter calls CheckTask,
    /// which reads them; stored progress already at the target therefore reaches the daily task
    /// manager right away. Counting tasks resume from stored progress, while streak tasks start
    /// from 0 with their mark at run time 0.
    /// </summary>
    private void InitTaskData()
    {
        curTaskState = SingletonBase<PlayerData>.Instance.GetTaskState();
        deltaSecond = 0;

        curTaskId = SingletonMonoBehaviour<DailyTaskManager>.Instance.CurrentTaskId;
        curTaskType = SingletonBase<TaskPoolData>.Instance.GetTaskType(curTaskId);
        curTargetCount = SingletonBase<TaskPoolData>.Instance.GetTargetCount(curTaskId);

        switch (curTaskType)
        {
            case TaskType.CollectCoin:
                TaskCollectCoin = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.CollectCoinByMagnet:
                TaskCollectCoinByMagnet = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.CollectMagnet:
                TaskCollectMagnet = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.CollectSheild:
                TaskCollectSheild = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.ColletCoinByFly:
                TaskColletCoinByFly = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.ColletScore:
                TaskColletScore = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.ContinueNoColletCoin:
                PreTimeColletCoin = 0;
                TaskContinueNoColletCoin = 0;
                break;
            case TaskType.ContinueNoCollision:
                PreTimeCollision = 0;
                TaskContinueNoCollision = 0;
                break;
            case TaskType.ContinueNoGoThroughSlideRoadblocks:
                PreTimeGoThroughSlideRoadblocks = 0;
                TaskContinueNoGoThroughSlideRoadblocks = 0;
                break;
            case TaskType.ContinueNoSkipBox:
                PreTimeSkipBox = 0;
                TaskContinueNoSkipBox = 0;
                break;
            case TaskType.ContinueStayLeftMid:
                PreTimeStayRight = 0;
                TaskContinueStayLeftMid = 0;
                break;
            case TaskType.ContinueStayRightMid:
                PreTimeStayLeft = 0;
                TaskContinueStayRightMid = 0;
                break;
            case TaskType.EnterTransferGate:
                TaskEnterTransferGate = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.GoThroughCheckPoint:
                TaskGoThroughCheckPoint = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.SkipBox:
                TaskSkipBox = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.SkipCar:
                TaskSkipCar = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.SkipRoadblocks:
                TaskSkipRoadblocks = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.SlidCrash:
                TaskSlidCrash = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.SlideThroughObstacle:
                TaskSlideThroughObstacle = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
            case TaskType.UpperSlope:
                TaskUpperSlope = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
                break;
        }
    }

    /// <summary>
    /// Called from GameEnd. Counting tasks store the run's total, while streak tasks store nothing,
    /// so their progress does not carry over to the next run. Player data is saved in every case.
    /// </summary>
    public void SetTaskData()
    {
        switch (curTaskType)
        {
            case TaskType.CollectCoin:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskCollectCoin);
                break;
            case TaskType.CollectCoinByMagnet:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskCollectCoinByMagnet);
                break;
            case TaskType.CollectMagnet:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskCollectMagnet);
                break;
            case TaskType.CollectSheild:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskCollectSheild);
                break;
            case TaskType.ColletCoinByFly:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskColletCoinByFly);
                break;
            case TaskType.ColletScore:
                // The float score is rounded to an int before it is stored.
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(Mathf.RoundToInt(TaskColletScore));
                break;
            case TaskType.ContinueNoColletCoin:
            case TaskType.ContinueNoCollision:
            case TaskType.ContinueNoSkipBox:
            case TaskType.ContinueNoGoThroughSlideRoadblocks:
            case TaskType.ContinueStayLeftMid:
            case TaskType.ContinueStayRightMid:

                break;
            case TaskType.EnterTransferGate:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskEnterTransferGate);
                break;
            case TaskType.GoThroughCheckPoint:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskGoThroughCheckPoint);
                break;
            case TaskType.SkipBox:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskSkipBox);
                break;
            case TaskType.SkipCar:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskSkipCar);
                break;
            case TaskType.SkipRoadblocks:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskSkipRoadblocks);
                break;
            case TaskType.SlidCrash:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskSlidCrash);
                break;
            case TaskType.SlideThroughObstacle:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskSlideThroughObstacle);
                break;
            case TaskType.UpperSlope:
                SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(TaskUpperSlope);
                break;
        }

        SingletonBase<PlayerData>.Instance.SaveData();
    }

    /// <summary>
    /// Returns the live counter for the active task type, or 0 for a type not listed. Score is
    /// rounded the same way as when it is stored.
    /// </summary>
    public int GetCurrentTaskCompleteCount()
    {
        int count = 0;
        switch (curTaskType)
        {
            case TaskType.CollectCoin:
                count = TaskCollectCoin;
                break;
            case TaskType.CollectCoinByMagnet:
                count = TaskCollectCoinByMagnet;
                break;
            case TaskType.CollectMagnet:
                count = TaskCollectMagnet;
                break;
            case TaskType.CollectSheild:
                count = TaskCollectSheild;
                break;
            case TaskType.ColletCoinByFly:
                count = TaskColletCoinByFly;
                break;
            case TaskType.ColletScore:
                count = Mathf.RoundToInt(TaskColletScore);
                break;
            case TaskType.ContinueNoColletCoin:
                count = TaskContinueNoColletCoin;
                break;
            case TaskType.ContinueNoCollision:
                count = TaskContinueNoCollision;
                break;
            case TaskType.ContinueNoGoThroughSlideRoadblocks:
                count = TaskContinueNoGoThroughSlideRoadblocks;
                break;
            case TaskType.ContinueNoSkipBox:
                count = TaskContinueNoSkipBox;
                break;
            case TaskType.ContinueStayLeftMid:
                count = TaskContinueStayLeftMid;
                break;
            case TaskType.ContinueStayRightMid:
                count = TaskContinueStayRightMid;
                break;
            case TaskType.EnterTransferGate:
                count = TaskEnterTransferGate;
                break;
            case TaskType.GoThroughCheckPoint:
                count = TaskGoThroughCheckPoint;
                break;
            case TaskType.SkipBox:
                count = TaskSkipBox;
                break;
            case TaskType.SkipCar:
                count = TaskSkipCar;
                break;
            case TaskType.SkipRoadblocks:
                count = TaskSkipRoadblocks;
                break;
            case TaskType.SlidCrash:
                count = TaskSlidCrash;
                break;
            case TaskType.SlideThroughObstacle:
                count = TaskSlideThroughObstacle;
                break;
            case TaskType.UpperSlope:
                count = TaskUpperSlope;
                break;
        }

        return count;
    }

    /// <summary>
    /// 检查任务
    /// </summary>
    /// <param name="taskType"></param>
    /// <param name="taskCount"></param>
    private void CheckTask(TaskType taskType, int taskCount)
    {
        // 任务已完成
        if (curTaskState == DailyTaskState.Complete)
        {
            return;
        }

        // 和任务对不上
        if (taskType != curTaskType)
        {
            return;
        }

        // 达成任务
        if (taskCount >= curTargetCount)
        {
            // Example: with a target of 50, a count of 50 calls Check with 50, while 49 does
            // nothing.
            SingletonMonoBehaviour<DailyTaskManager>.Instance.Check(taskType, taskCount);
        }
    }

    /// <summary>
    /// Progress for the counting tasks; only the one matching the active type is loaded, checked
    /// and saved.
    /// </summary>
    private int taskCollectCoin;
    private int taskCollectCoinByMagnet;
    private int taskCollectMagnet;
    private int taskCollectSheild;
    private int taskColletCoinByFly;
    /// <summary>
    /// Kept as a float; checks and saving use its rounded value.
    /// </summary>
    private float taskColletScore;

    /// <summary>
    /// Each mark is the run time at which its streak last restarted; its paired int is the streak
    /// length in whole seconds, computed in OnUpdate.
    /// </summary>
    private float preTimeColletCoin;
    private int taskContinueNoColletCoin;

    private float preTimeCollision;
    private int taskContinueNoCollision;

    private float preTimeGoThroughSlideRoadblocks;
    private int taskContinueNoGoThroughSlideRoadblocks;

    private float preTimeSkipBox;
    private int taskContinueNoSkipBox;

    private float preTimeStayRight;
    private int taskContinueStayLeftMid;

    private float preTimeStayLeft;
    private int taskContinueStayRightMid;

    private int taskEnterTransferGate;
    private int taskGoThroughCheckPoint;
    private int taskSkipBox;
    private int taskSkipCar;
    private int taskSkipRoadblocks;
    private int taskSlidCrash;
    private int taskSlideThroughObstacle;
    private int taskUpperSlope;

    /// <summary>
    /// Each task setter stores the value first and then checks it, so the check sees the new count.
    /// </summary>
    public int TaskCollectCoin
    {
        get { return taskCollectCoin; }
        set
        {
            taskCollectCoin = value;
            CheckTask(TaskType.CollectCoin, taskCollectCoin);
        }
    }

    public int TaskCollectCoinByMagnet
    {
        get { return taskCollectCoinByMagnet; }
        set
        {
            taskCollectCoinByMagnet = value;
            CheckTask(TaskType.CollectCoinByMagnet, taskCollectCoinByMagnet);
        }
    }

    public int TaskCollectMagnet
    {
        get { return taskCollectMagnet; }
        set
        {
            taskCollectMagnet = value;
            CheckTask(TaskType.CollectMagnet, taskCollectMagnet);
        }
    }

    public int TaskCollectSheild
    {
        get { return taskCollectSheild; }
        set
        {
            taskCollectSheild = value;
            CheckTask(TaskType.CollectSheild, taskCollectSheild);
        }
    }

    public int TaskColletCoinByFly
    {
        get { return taskColletCoinByFly; }
        set
        {
            taskColletCoinByFly = value;
            CheckTask(TaskType.ColletCoinByFly, taskColletCoinByFly);
        }
    }

    /// <summary>
    /// Checked with the rounded value: 49.4 checks as 49 and 49.6 as 50.
    /// </summary>
    public float TaskColletScore
    {
        get { return taskColletScore; }
        set
        {
            taskColletScore = value;
            CheckTask(TaskType.ColletScore, Mathf.RoundToInt(taskColletScore));
        }
    }

    /// <summary>
    /// Marks have no check of their own; setting one only moves the start of its streak.
    /// </summary>
    public float PreTimeColletCoin
    {
        get { return preTimeColletCoin; }
        set { preTimeColletCoin = value; }
    }

    /// <summary>
    /// Set by OnUpdate once per second while this streak task is active; the value is the current
    /// streak's length, not a running total.
    /// </summary>
    public int TaskContinueNoColletCoin
    {
        get { return taskContinueNoColletCoin; }
        set
        {
            taskContinueNoColletCoin = value;
            CheckTask(TaskType.ContinueNoColletCoin, taskContinueNoColletCoin);
        }
    }

    public float PreTimeCollision
    {
        get { return preTimeCollision; }
        set { preTimeCollision = value; }
    }

    public int TaskContinueNoCollision
    {
        get { return taskContinueNoCollision; }
        set
        {
            taskContinueNoCollision = value;
            CheckTask(TaskType.ContinueNoCollision, taskContinueNoCollision);
        }
    }

    public float PreTimeGoThroughSlideRoadblocks
    {
        get { return preTimeGoThroughSlideRoadblocks; }
        set { preTimeGoThroughSlideRoadblocks = value; }
    }

    public int TaskContinueNoGoThroughSlideRoadblocks
    {
        get { return taskContinueNoGoThroughSlideRoadblocks; }
        set
        {
            taskContinueNoGoThroughSlideRoadblocks = value;
            CheckTask(TaskType.ContinueNoGoThroughSlideRoadblocks, taskContinueNoGoThroughSlideRoadblocks);
        }
    }

    public float PreTimeSkipBox
    {
        get { return preTimeSkipBox; }
        set { preTimeSkipBox = value; }
    }

    public int TaskContinueNoSkipBox
    {
        get { return taskContinueNoSkipBox; }
        set
        {
            taskContinueNoSkipBox = value;
            CheckTask(TaskType.ContinueNoSkipBox, taskContinueNoSkipBox);
        }
    }

    /// <summary>
    /// OnUpdate sets it to the run time whenever the player is in the right lane, sampled once per
    /// second.
    /// </summary>
    public float PreTimeStayRight
    {
        get { return preTimeStayRight; }
        set { preTimeStayRight = value; }
    }

    public int TaskContinueStayLeftMid
    {
        get { return taskContinueStayLeftMid; }
        set
        {
            taskContinueStayLeftMid = value;
            CheckTask(TaskType.ContinueStayLeftMid, taskContinueStayLeftMid);
        }
    }

    /// <summary>
    /// Same as the right-lane mark, for the left lane.
    /// </summary>
    public float PreTimeStayLeft
    {
        get { return preTimeStayLeft; }
        set { preTimeStayLeft = value; }
    }

    public int TaskContinueStayRightMid
    {
        get { return taskContinueStayRightMid; }
        set
        {
            taskContinueStayRightMid = value;
            CheckTask(TaskType.ContinueStayRightMid, taskContinueStayRightMid);
        }
    }

    /// <summary>
    /// Adding to any counter from outside, for example with +=, runs CheckTask, which does nothing
    /// when another task type is active.
    /// </summary>
    public int TaskEnterTransferGate
    {
        get { return taskEnterTransferGate; }
        set
        {
            taskEnterTransferGate = value;
            CheckTask(TaskType.EnterTransferGate, taskEnterTransferGate);
        }
    }

    public int TaskGoThroughCheckPoint
    {
        get { return taskGoThroughCheckPoint; }
        set
        {
            taskGoThroughCheckPoint = value;
            CheckTask(TaskType.GoThroughCheckPoint, taskGoThroughCheckPoint);
        }
    }

    public int TaskSkipBox
    {
        get { return taskSkipBox; }
        set
        {
            taskSkipBox = value;
            CheckTask(TaskType.SkipBox, taskSkipBox);
        }
    }

    public int TaskSkipCar
    {
        get { return taskSkipCar; }
        set
        {
            taskSkipCar = value;
            CheckTask(TaskType.SkipCar, taskSkipCar);
        }
    }

    public int TaskSkipRoadblocks
    {
        get { return taskSkipRoadblocks; }
        set
        {
            taskSkipRoadblocks = value;
            CheckTask(TaskType.SkipRoadblocks, taskSkipRoadblocks);
        }
    }

    public int TaskSlidCrash
    {
        get { return taskSlidCrash; }
        set
        {
            taskSlidCrash = value;
            CheckTask(TaskType.SlidCrash, taskSlidCrash);
        }
    }

    public int TaskSlideThroughObstacle
    {
        get { return taskSlideThroughObstacle; }
        set
        {
            taskSlideThroughObstacle = value;
            CheckTask(TaskType.SlideThroughObstacle, taskSlideThroughObstacle);
        }
    }

    /// <summary>
    /// Stored progress for this type is loaded in InitTaskData and written back by SetTaskData only
    /// while it is the active task.
    /// </summary>
    public int TaskUpperSlope
    {
        get { return taskUpperSlope; }
        set
        {
            taskUpperSlope = value;
            CheckTask(TaskType.UpperSlope, taskUpperSlope);
        }
    }

    #endregion
}

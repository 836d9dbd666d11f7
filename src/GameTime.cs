/*
 * A shared game clock: OnUpdate turns the raw frame time into a clamped, scaled DeltaTime and adds
 * it to RunTime. Setting TimeScale notifies both animation-speed events. A scale below 1 eases
 * back toward 1 on its own.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏时间
/// 1. 放置时间变化全局参考 [2 TimeScale可变]
/// 2. 暂停时设置时间为0 [1 IsPause 时设置DeltaTime = 0]
/// 3. 放置游戏进行时间参考 [3 记录RunTime]
/// 4. 如果单独需要用到DeltaTime，可用 时间调度器 来实现
/// </summary>
public class GameTime : SingletonBase<GameTime>
{
    private float deltaTime;
    private float runTime;

    private float timeScale = 1;

    /// <summary>
    /// 角色动画速度
    /// </summary>
    public event Action<float> PlayerTimeScaleChangeEvent;
    /// <summary>
    /// 物品动画速度
    /// </summary>
    public event Action<float> ItemTimeScaleChangeEvent;

    /// <summary>
    /// 全局帧时间
    /// </summary>
    public float DeltaTime { get => deltaTime; set => deltaTime = value; }

    /// <summary>
    /// 全局time缩放比例
    /// </summary>
    public float TimeScale
    {
        get => timeScale;
        set
        {
            timeScale = value;
            if (PlayerTimeScaleChangeEvent != null)
            {
                PlayerTimeScaleChangeEvent(timeScale);
            }
            if (ItemTimeScaleChangeEvent != null)
            {
                ItemTimeScaleChangeEvent(timeScale);
            }
        }
    }

    /// <summary>
    /// 游戏进行时间 通常用于计算分数(提示:若超过 int.maxvalue， 则可用32位的时间来记录)
    /// </summary>
    public float RunTime { get => runTime; set => runTime = value; }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        RunTime = 0;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        // While paused, DeltaTime is zero and RunTime and TimeScale stay frozen.
        if (GameData.Instance.IsPause)
        {
            DeltaTime = 0;
            return;
        }

        // Capping the frame at 0.1s means a 0.5s hitch advances the game by only 0.1s.
        deltaTime = Mathf.Min(0.1f, deltaTime);
        DeltaTime = deltaTime * TimeScale;

        // Only scales below 1 recover on their own; a scale above 1 stays until it is set again.
        if (TimeScale < 1f)
        {
            if (TimeScale < 0.99f)
            {
                // The easing uses unscaled time: from 0.5 with a 0.02 frame the scale becomes
                // 0.51. Each step goes through the setter, so both events fire every frame during
                // recovery.
                TimeScale = Mathf.Lerp(TimeScale, 1, deltaTime);
            }
            else
            {
                // Snapping to exactly 1 stops the slow approach, because Lerp would keep creeping
                // toward 1.
                TimeScale = 1;
            }
        }
        // RunTime counts scaled time only, so slow motion adds less to it.
        RunTime += DeltaTime;
    }

    /// <summary>
    /// Changes only item animation speed; the stored TimeScale is not touched.
    /// </summary>
    public void SetItemAnimSpeed(float speed)
    {
        if (ItemTimeScaleChangeEvent != null)
        {
            ItemTimeScaleChangeEvent(speed);
        }
    }
}

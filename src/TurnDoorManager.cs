/*
 * Picks the scene a turn door leads to from the player's scene states. Init keeps only scenes
 * whose state is 1, giving each a priority of 100000 plus its index. It also remembers the first
 * scene with any other state as the new scene type. GetSceneTypeByPriority sorts the kept scenes
 * highest first and returns the top one, and SetPriorityBySceneType lowers a scene by 10 so that
 * others take turns.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 转向口管理器
/// </summary>
public class TurnDoorManager : SingletonBase<TurnDoorManager> 
{
    /// <summary>
    /// 场景列表
    /// </summary>
    private List<SceneStruct> sceneList = new List<SceneStruct>();

    /// <summary>
    /// 新场景类型
    /// </summary>
    private SceneType newSceneType = SceneType.Null;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        sceneList.Clear();
        newSceneType = SceneType.Null;

        int[] sceneState = PlayerData.Instance.GetSceneState();
        // Index 0 of the state array is skipped, so scene types start at 1.
        for (int i = 1; i < sceneState.Length; i++)
        {
            SceneStruct scene = new SceneStruct();
            scene.sceneType = (SceneType)i;
            if (sceneState[i] == 1)
            {
                // For example, with scenes 1 and 2 at state 1 the priorities are 100001 and
                // 100002, so scene 2 is picked first. Lowering it by 10 to 99992 makes scene 1 the
                // next pick.
                scene.priority = 100000 + i;
                sceneList.Add(scene);
            }
            else
            {
                scene.priority = 0;
                if (newSceneType == SceneType.Null)
                {
                    newSceneType = scene.sceneType;
                }
            }
        }
    }

    /// <summary>
    /// 按优先级从高到低比较场景
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    private int CompareScene(SceneStruct x, SceneStruct y)
    {
        return y.priority.CompareTo(x.priority);
    }

    /// <summary>
    /// 根据优先级获取场景类型
    /// </summary>
    /// <returns></returns>
    public SceneType GetSceneTypeByPriority()
    {
        if (sceneList == null || sceneList.Count < 1)
        {
            // With no scene at state 1, Null is returned.
            return SceneType.Null;
        }

        // 排序
        sceneList.Sort(CompareScene);

        return sceneList[0].sceneType;
    }

    /// <summary>
    /// 根据场景类型设置优化等级
    /// </summary>
    /// <param name="sceneType"></param>
    /// <returns></returns>
    public void SetPriorityBySceneType(SceneType sceneType)
    {
        for (int i = 0; i < sceneList.Count; i++)
        {
            if (sceneList[i].sceneType == sceneType)
 
            {
                sceneList[i].priority -= 10;
                break;
            }
        }
    }

    /// <summary>
    /// 获取新场景类型
    /// </summary>
    /// <returns></returns>
    public SceneType GetNewSceneType()
    {
        return newSceneType;
    }
}

/*
 * Drives two shader properties, _TurnOnCurve and _UVOffset, on a list of materials to bend the
 * runway and sea per scene type. ChangeCurve looks up the CurveConfigure for a scene and either
 * sets the offset at once or tweens it under the DOTween id "ChangeCurve". While a tween runs,
 * isRealTimeControl makes LateUpdate push the values to the materials every frame. ChangeToStright
 * tweens the offset back to zero. Pause and resume act on the same tween id.
 */
using DG.Tweening;
using DG.Tweening.Core.Surrogates;
using UnityEngine;
using System.Collections.Generic;

public class GameMaterialsController : MonoBehaviour
{
    public static GameMaterialsController Instance;
    public List<string> pathList = new List<string>();
    public List<Material> materialList = new List<Material>();

    public bool isRresh;

    // 为true时 每帧都会修改 _TurnOnCurve 和 _UVOffset 参数, 主要用于动画表演时
    [Space(20)]
    public bool isRealTimeControl;

    /// <summary> 是否开启弯曲 </summary>
    public bool turnOnCurve;

    /// <summary> 跑道偏移坐标  xy轴控制地形偏移, zw轴控制海平面偏移 </summary>
    public Vector4 curveOffset = Vector4.zero;

    /// <summary> 弯曲距离 </summary>
    public float curveDis = 1000;

    [SerializeField]
    private SceneType curSceneType;

    [Header("不同跑道场景的弯曲配置")]
    public CurveConfigure[] curveConfigure;


    #region 创建实例 初始化

    void Awake()
    {
        Instance = this;
    }

    void LateUpdate()
    {
        // Pushing stops while paused or during the player's delayed death, so the materials hold
        // their last values.
        if (isRealTimeControl && !SingletonBase<GameData>.Instance.IsPause && !PlayerController.Instance.playerMoveController.isDelayDead)
        {
            ChangeMatrials();
        }
    }

    void OnDisable()
    {
        // Resets the materials to flat on disable so they do not keep a curved state after this
        // controller is gone.
        turnOnCurve = false;
        curveOffset = Vector4.zero;
        ChangeMatrials();
    }

    void ChangeMatrials()
    {
        for (int i = 0; i < materialList.Count; i++)
        {
            // Null entries in the list are skipped, so an empty slot does not stop the remaining
            // materials from updating.
            if (materialList[i] == null) { continue; }
            materialList[i].SetFloat("_TurnOnCurve", turnOnCurve ? 1 : 0);
            materialList[i].SetVector("_UVOffset", curveOffset);
        }
    }
    #endregion

    #region 弯曲参数调整

    /// <summary>
    /// 修改跑道弯曲程度
    /// </summary>
    /// <param name="sceneType"></param>
    public void ChangeCurve(SceneType sceneType, bool isAnim = true)
    {
        // 传入相同的场景类型不进行更改
        if (sceneType == curSceneType) { return; }

        // The scene type is stored before the lookup, so if no config exists, later calls with the
        // same type still return early and do nothing.
        curSceneType = sceneType;
        CurveConfigure conf = null;
        for (int i = 0; i < curveConfigure.Length; i++)
        {
            if (curveConfigure[i].sceneType != curSceneType) { continue; }
            conf = curveConfigure[i];
            break;
        }

        if (conf == null)
        {
            Debug.LogError("你没配置这个场景的弯曲效果啊 ： " + sceneType);
            return;
        }

        ChangeToCurve(conf, isAnim);
    }

    public void ChangeToStright(bool isAnim = true)
    {
        curSceneType = SceneType.Null;
        // Killing by id first keeps only one offset tween running, so a curve tween cannot fight
        // the straightening one.
        DOTween.Kill("ChangeCurve");
        if (isAnim)
        {
            isRealTimeControl = true;
            // Curving stays on for the 3-second return to zero, so the bend visibly eases out. The
            // completion callback then switches it off and pushes the final state once.
            turnOnCurve = true;
            // Vector4Wrapper is the DOTween surrogate type that lets a Vector4 field be tweened
            // through a getter and setter.
            DOTween.To(() => { return (Vector4Wrapper)curveOffset; }, x => { curveOffset = (Vector4)x; }, Vector4.zero, 3)
                .SetId("ChangeCurve")
                .OnComplete(() => {
                    isRealTimeControl = false;
                    turnOnCurve = false;
                    ChangeMatrials();
                });
        }
        else
        {
            turnOnCurve = false;
            ChangeMatrials();
        }
    }

    void ChangeToCurve(CurveConfigure conf, bool isAnim = true)
    {
        DOTween.Kill("ChangeCurve");
        turnOnCurve = true;
        if (isAnim)
        {
            isRealTimeControl = true;
            // While this tween runs over conf.changeTime, LateUpdate writes each new offset to the
            // materials. Completion only ends the per-frame pushing.
            DOTween.To(() => { return (Vector4Wrapper)curveOffset; }, x => { curveOffset = (Vector4)x; }, conf.curveOffset, conf.changeTime)
                .SetId("ChangeCurve")
                .OnComplete(() =>
                {
                    isRealTimeControl = false;
                });

        }
        else
        {
            curveOffset = conf.curveOffset;
            ChangeMatrials();
        }
    }


    #endregion


    #region 事件处理

    /// <summary>
    /// 游戏暂停与继续事件
    /// </summary>
    /// <param name="ispause"></param>
    void GameStateChange(bool ispause, bool isgameend)
    {
        if (ispause)
        {
            // The pause and resume calls act only on tweens with the "ChangeCurve" id.
            DOTween.Pause("ChangeCurve");
        }
        else
        {
            DOTween.Play("ChangeCurve");
        }
    }

    #endregion
}

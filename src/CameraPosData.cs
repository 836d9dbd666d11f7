using System;
using UnityEngine;

/// <summary>
/// A camera placement: position, rotation and field of view.
/// </summary>
[Serializable]
public class ShowCameraConfigure
{
    public Vector3 showPos;
    public Vector3 showRotation;
    public int showFieldOfView;
}

/// <summary>
/// The camera placements of each camera type, in the asset Resources/CameraPosData.
/// </summary>
public class CameraPosData : ScriptableObject
{
    [Header("跑酷")]
    public ShowCameraConfigure gameCamConfig;
    [Header("单道跑酷")]
    public ShowCameraConfigure singleCamConfig;
    [Header("飞行")]
    public ShowCameraConfigure flyCamConfig;
    [Header("结算")]
    public ShowCameraConfigure gameEndCamConfig;
    [Header("角色信息")]
    public ShowCameraConfigure detailCamConfig;
    /// <summary>
    /// One placement per building, indexed by building index - 1.
    /// </summary>
    [Header("建筑展示")]
    public ShowCameraConfigure[] showCameraConfigData;

    private static CameraPosData _instance = null;

    public static CameraPosData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<CameraPosData>("CameraPosData");
            }
            return _instance;
        }
    }
}

/*
 * A serializable Inspector entry pairing a curve offset with a scene type and a change time.
 */
using UnityEngine;

[System.Serializable]
public class CurveConfigure
{
    [Header("弯曲变化时间")]
    public float changeTime;
    [Header("场景类型")]
    public SceneType sceneType = SceneType.Null;
    [Header("弯曲值")]
    public Vector4 curveOffset = Vector4.zero;
}

/*
 * Enables or disables the assigned camera so callers can switch its rendering on or off.
 */
using UnityEngine;
using UnityEngine.UI;
 
/// <summary>
/// Function：用于控制立绘摄像机
/// </summary>
public class UIModelCameraController : SingletonMonoBehaviour<UIModelCameraController> {

    public Camera uiModelCamera;

    public void SetCameraState(bool state)
    {
        uiModelCamera.enabled = state;
    }
}

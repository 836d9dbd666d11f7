/*
 * Drives a Unity camera that follows the player along lanes, with a position offset, rotation and
 * field of view taken from a per-mode config. The owner calls UpdateCamera each frame, while
 * Update here only runs the shake. Init must run after PlayerController.Instance exists, and Awake
 * caches the components first. During the intro animation the Animator moves the camera,
 * UpdateCamera returns early and touch input is off until StopCameraAnimator. The shake jitters
 * around curCameraPos, which UpdateCamera writes.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake wins.
    /// </summary>
    public static PlayerCamera Instance = null;

    public Transform playerTran;
    [Header("镜头左右偏移")]
    public float leftRightOffset;

    public ParticleSystem turnDoorPS;

    public ParticleSystem clearPS;
    public ParticleSystem changeScenePS;

    public Camera playerCamera;
    Animator cameraAnimator;

    public bool isUsingAnimatorFollowing;

    void Awake()
    {
        Instance = this;
        selfTran = transform;

        playerCamera = GetComponent<Camera>();
        cameraAnimator = GetComponent<Animator>();
    }

    public void Init()
    { 
        playerLaneController = PlayerController.Instance.playerLaneController;
        playerTran = PlayerController.Instance.transform;

        isUsingAnimatorFollowing = false;

        ResetToShow();
        SetFarClipPlane(DeviceQualityLevel.Null);
    }

    void StartCameraAnimator()
    {
        // While this flag is set, UpdateCamera returns at once and the Animator alone moves the
        // camera.
        isUsingAnimatorFollowing = true;
        cameraAnimator.enabled = true;
        cameraAnimator.Play("StartCamera");

        PlayerController.Instance.playerInputController.isCanTouch = false;
    }

    public void StopCameraAnimator()
    {
        isUsingAnimatorFollowing = false;
        cameraAnimator.enabled = false;

        PlayerController.Instance.playerInputController.isCanTouch = true;
    }

    public void StartRun()
    {
        SetCameraType(CameraType.Run);
        isXOffset = true;

        SetFarClipPlane(SingletonBase<QualitySetting>.Instance.CurDeviceQualityLevel);

        StartCameraAnimator();
    }

    public void SetFarClipPlane(DeviceQualityLevel level)
    {
        // The enum's integer value is the array index, so the Null level used by Init reads its
        // own entry.
        playerCamera.farClipPlane = SectionSettingData.Instance.farClipPlaneArr[(int) level];
    }

    /// <summary>
    /// 回到展示镜头模式
    /// </summary>
    public void ResetToShow()
    {
        //移动镜头和FOV
        SetCameraType(CameraType.GameEndShow);
        isXOffset = true;
    }

    public enum CameraType
    {
        Run,
        Fly,
        SceneShow,
        SingleRun,
        GameEndShow,
        DetailShow
    }

    public Vector3 pos = new Vector3(0, 4.2f, -7.5f);
    public Vector3 angle = new Vector3(14, 0, 0);
    public int fieldOfView = 35;

    [Space(10)]
    [Header("镜头左右移动速度")]
    public float changeSpeed = 5;
    [Header("镜头上下移动速度")]
    public float changeYSpeed = 2f;

    Transform selfTran;

    Vector3 targetPos;
    Vector3 targetAngle;
    public CameraType curCameraType = CameraType.SceneShow;

    PlayerLaneController playerLaneController;

    public bool isXOffset = true;

    public void UpdateCamera()
    {
        //跟相机做动画的时候 就交给它就好啦
        if (isUsingAnimatorFollowing)
        {
            return;
        }

        // pos is the offset from the active config, so the camera sits at player position plus
        // that offset.
        targetPos = playerTran.position + pos;
        if (!SingletonBase<GameData>.Instance.IsDead)
        {
            // While the player is alive, x follows the current lane's centre rather than the
            // player's own x, so drift inside a lane does not move the camera.
            targetPos.x = playerLaneController.GetPosXByCurLane();
        }
        // The offset pulls the view toward the middle: on the left lane the target shifts right,
        // and on the right lane it shifts left.
        if (isXOffset)
        {
            if (playerLaneController.curLaneType == LaneType.Left)
            {
                targetPos.x += leftRightOffset;
            }
            else if (playerLaneController.curLaneType == LaneType.Right)
            {
                targetPos.x -= leftRightOffset;
            }
        }
        // t peaks when the camera is half a lane width from its target. With laneWidth 2, a gap of
        // 1 gives t = 1 (full speed), while gaps of 0 or 2 give 0.5.
        float t = Mathf.Abs(selfTran.position.x - targetPos.x) / playerLaneController.laneWidth - 0.5f;
        t = 1f - Mathf.Abs(t);
        t = Mathf.Clamp01(t);
        float tSpeed = 0;
        if (selfTran.position.x < targetPos.x)
        {
            tSpeed = changeSpeed * Time.smoothDeltaTime * t;
            // Caps the step at the remaining gap so the camera never passes the target.
            tSpeed = selfTran.position.x + tSpeed > targetPos.x ? targetPos.x - selfTran.position.x : tSpeed;
        }
        else if (selfTran.position.x > targetPos.x)
        {
            tSpeed = -1 * changeSpeed * Time.smoothDeltaTime * t;
            tSpeed = selfTran.position.x + tSpeed < targetPos.x ? targetPos.x - selfTran.position.x : tSpeed;
        }
        targetPos.x = selfTran.position.x + tSpeed;

        // Fly mode sets the position directly; curCameraPos follows it for the shake.
        if (curCameraType == CameraType.Fly)
        {
            //飞的话 就可以不平滑了 直接赋值 随便整整就OK啦
            curCameraPos = targetPos;
            // Fly mode takes player y plus pos.y as it is, with no grounded cap or easing.
            selfTran.position = curCameraPos;
            return;
        }

        // Caps y at the last grounded height plus the offset, so jumps do not lift the camera. The
        // Lerp then eases it down at changeYSpeed.
        targetPos.y = Mathf.Min(PlayerController.Instance.playerMoveController.lastGroundedY + pos.y, targetPos.y);
        float yValue = Mathf.Lerp(selfTran.position.y, targetPos.y, changeYSpeed * Time.smoothDeltaTime);

        curCameraPos = new Vector3(targetPos.x, yValue, targetPos.z);
        selfTran.position = curCameraPos;
    }


    public void ShowTurnDoorPS()
    {
        // Stopping the effect and toggling its object off and on restarts it from the beginning
        // even if it is still playing.
        turnDoorPS.Stop();
        turnDoorPS.gameObject.SetActive(false);
        turnDoorPS.gameObject.SetActive(true);
        turnDoorPS.Play();
    }

    public void ShowChangeScenePS()
    {
        changeScenePS.Stop();
        changeScenePS.gameObject.SetActive(false);
        changeScenePS.gameObject.SetActive(true);
        changeScenePS.Play();
    }

    public void ShowClearPS()
    {
        clearPS.gameObject.SetActive(true);
        clearPS.Play();
    }

    public void ShakeCamera(int total = 8, int interval = 3)
    {
        // cameraOrigPos is stored, but the shake offsets from curCameraPos.
        isShakeCamera = true;
        shakeFrameCal = 0;
        cameraOrigPos = selfTran.position;
        shakeFrameCount = total;
        shakeInterval = interval;
    }

    bool isShakeCamera;
    int shakeFrameCount = 8;
    int shakeInterval = 3;
    float shakeScale = 0.1f;
    int shakeFrameCal;
    Vector3 cameraOrigPos;

    Vector3 curCameraPos;

    void Update()
    {
        ShakeCameraUpdate();
    }

    void ShakeCameraUpdate()
    {
        if (!isShakeCamera)
        {
            return;
        }

        shakeFrameCal++;
        // The camera jitters only every shakeInterval frames, so interval must not be zero. With
        // the defaults 8 and 3 it jitters on frames 3, 6 and 9, and at 9 (> 8) it stops and goes
        // back to curCameraPos.
        if (shakeFrameCal % shakeInterval != 0)
        {
            return;
        }
        
        // Random.value is in [0,1], so the jitter only moves the camera right and up, by at most
        // shakeScale.
        selfTran.position = curCameraPos + new Vector3(Random.value * shakeScale, Random.value * shakeScale, 0);

        if (shakeFrameCal > shakeFrameCount)
        {
            isShakeCamera = false;
            selfTran.position = curCameraPos;
        }
    }
    public Vector3 GetOpsPlayerPos()
    {
        // Reverses the follow offset to estimate where the player stands from the camera's
        // position.
        return this.transform.position - pos;
    }

    public void SetCameraType(CameraType type)
    {
        CameraType oldType = curCameraType;
        curCameraType = type;

        ShowCameraConfigure config = null;
        switch (type)
        {
            case CameraType.Run:
                config = CameraPosData.Instance.gameCamConfig;
                break;
            case CameraType.SingleRun:
                config = CameraPosData.Instance.singleCamConfig;
                break;
            case CameraType.Fly:
                config = CameraPosData.Instance.flyCamConfig;
                break;
            case CameraType.SceneShow:
                // Building indices start at 1, so the config array is read at index minus one.
                var index = BuildingUpgrade3DController.Instance.curSelectBuildingIndex - 1;
                config = CameraPosData.Instance.showCameraConfigData[index];
                break;
            case CameraType.GameEndShow:
                config = CameraPosData.Instance.gameEndCamConfig;
                break;
            case CameraType.DetailShow:
                config = CameraPosData.Instance.detailCamConfig;
                break;

            default:
                config = CameraPosData.Instance.gameCamConfig;
                break;
        }

        pos = config.showPos;
        angle = config.showRotation;
        fieldOfView = config.showFieldOfView;

        bool isDirectlyChangeToCamera = true;
        // Show modes always snap. Fly↔Run switches only change the offset and let UpdateCamera
        // ease toward it. Every other switch snaps as well.
        if (curCameraType == CameraType.SceneShow || curCameraType == CameraType.GameEndShow || curCameraType == CameraType.DetailShow)
        {
            isDirectlyChangeToCamera = true;
//以下情况不瞬间移动相机的位置
        }
        else if (oldType == CameraType.Fly && type == CameraType.Run)
        {
            isDirectlyChangeToCamera = false;
        }
        else if (oldType == CameraType.Run && type == CameraType.Fly)
        {
            isDirectlyChangeToCamera = false;
        }
        if (isDirectlyChangeToCamera)
        {
            // The snap writes the raw config position as a world position, not one relative to the
            // player.
            selfTran.position = pos;
            selfTran.localRotation = Quaternion.Euler(angle);
            playerCamera.fieldOfView = fieldOfView;
        }
    }
}

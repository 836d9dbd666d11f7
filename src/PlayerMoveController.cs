/*
 * Drives the runner's per-frame motion through a CharacterController. OnUpdate first advances a
 * pending death fall; otherwise it reads one input from PlayerInputControllor, applies turns,
 * jumps and rolls, integrates the vertical speed jumpUpSpeed according to playerState, then moves
 * forward, blends between lanes and updates flight, and finally updates the camera. jumpUpSpeed,
 * playerState, preLaneX and laneChangeTimePrecent are the state these steps share. StartRun must
 * run before updates because it fetches the animator used throughout. Flight lifts the player to a
 * fixed height at a fixed speed for a timed period.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayerMoveController : MonoBehaviour
{

    /// <summary>
    /// Movement steps use GameTime's delta time.
    /// </summary>
    private float DeltaTime
    {
        get
        {
            return GameTime.Instance.DeltaTime;
        }
    }

    //在这个范围看作在地面
    private float groundCheckValue = 0.3f;
    //当前移动速度
    public float moveSpeed = 10f;
    //重力，模拟真实的
    private float gravity = 15f;
    //玩家状态
    public PlayerMoveState playerState;

    private CharacterController characterController;
    private AnimatorManager playerAnimatorController;

    public PlayerLaneController playerLaneController;
    public PlayerInputControllor playerInputController;

    private PlayerController playerControl;

    //跳跃方向向上的速度，向下也是这个值
    public float jumpUpSpeed;


    //下落的重力值计算
    private float gravityUpCal;
    /// <summary>
    /// Extra gravity accumulated while falling; it and gravityUpCal are reset to zero at every jump
    /// start.
    /// </summary>
    private float gravityDownCal;
    //按下落时，快速下落
    private bool isQuickRoll;
    /// <summary>
    /// Set when Up is pressed in the air, so the next landing starts a jump at once; any later
    /// input clears it.
    /// </summary>
    private bool isPreJump;

    private PlayerMoveData moveConfigData;

    private Transform selfTran;

    /// <summary>
    /// World X at the start of the current lane change; MoveForward blends from here to the target
    /// lane.
    /// </summary>
    private float preLaneX;

    /// <summary>
    /// Progress of the current lane change from 0 to 1; 1 means no change in progress.
    /// </summary>
    private float laneChangeTimePrecent = 1f;

    /// <summary>
    /// Ground Y from the last GroundRoadLayer hit; kept unchanged when the ray finds nothing.
    /// </summary>
    public float lastGroundedY;

    public float startJumpY;

    public bool isDelayDead;

    private PathologicalGames.SpawnPool particlePool;

    private PlayerTransformControl __transformCon;
    /// <summary>
    /// Found among children on first use and cached.
    /// </summary>
    private PlayerTransformControl transformCon
    {
        get
        {
            if (__transformCon == null)
            {
                __transformCon = GetComponentInChildren<PlayerTransformControl>();
            }
            return __transformCon;
        }
    }

    /// <summary>
    /// Z at the last distance sample taken in MoveForward.
    /// </summary>
    private float playerLastZ = 0f;

    void Awake()
    {
        selfTran = transform;
        characterController = GetComponent<CharacterController>();
        playerLaneController = GetComponent<PlayerLaneController>();
        playerInputController = GetComponent<PlayerInputControllor>();
        playerControl = GetComponent<PlayerController>();

        moveConfigData = PlayerMoveData.Instance;
    }

    void Start()
    {
        // The pool is looked up by name and is needed for the flight effect.
        particlePool = PathologicalGames.PoolManager.Pools["ParticlePool"];
    }

    //初始化
    public void Init()
    {
        lastGroundedY = 0;
    }

    //开始跑动
    public void StartRun()
    {
        // The animator comes from the currently shown character, so StartRun must precede
        // OnUpdate, RebornRun and ResetToShow, which all use it.
        playerAnimatorController = CharacterShowManager.Instance.GetCharacter().animManager;
        // Resets to the first speed level before reading its speed.
        moveConfigData.speedLevelIndex = 0;
        moveSpeed = moveConfigData.GetCurLevelSpeed();
        isDelayDead = false;
        playerState = PlayerMoveState.Run;

        laneChangeTimePrecent = 1;
        isForbidLeft = false;
        isForbinRight = false;
        // Distance counting starts from the current Z, so earlier travel is not scored.
        playerLastZ = transform.position.z;
        startJumpY = 0;
    }

    public void EndRun()
    {
        if (isFly)
        {
            StopFly();
        }
    }

    /// <summary>
    /// 重生
    /// </summary>
    public void RebornRun()
    {
        // Keeps the current speed level instead of resetting it as StartRun does.
        moveSpeed = moveConfigData.GetCurLevelSpeed();
        jumpUpSpeed = 0;
        playerAnimatorController.Run();
        isDelayDead = false;

        laneChangeTimePrecent = 1;
        isForbidLeft = false;
        isForbinRight = false;
        startJumpY = 0;
    }

    public void ResetToShow()
    {
        playerAnimatorController.Idle();
    }

    //每帧更新移动
    public void OnUpdate(float deltaTime)
    {
        // While a death fall is pending, input, jumping, forward motion and flight are skipped,
        // but the camera still updates.
        DelayDeadUpdate();
        if (!isDelayDead)
        {
            //检查输入
            PlayerInputType input = playerInputController.CheckInput();

            //处理玩家相应按键
            HandlePlayerAction(input);

            HandlePlayerJumpAndFall();

            MoveForward();

            UpdateFly();
        }
      
        PlayerCamera.Instance.UpdateCamera();
    }

    public bool IsLeftRightJump()
    {
        // Any progress short of 0.9999 counts as still changing lanes.
        if (laneChangeTimePrecent < 0.9999f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 玩家行为
    /// </summary>
    private void HandlePlayerAction(PlayerInputType input)
    {
        if (input != PlayerInputType.Null)
        {
            // Any real input cancels a buffered jump, so only an Up pressed last is kept for the
            // next landing.
            isPreJump = false;
        }
        //左转向
        if (input == PlayerInputType.Left)
        {
            if (isForbidLeft)
            {
                Debug.Log("forbin left");
                return;
            }
            //检查是否会撞车 撞上则直接死亡播动画
            playerControl.CheckDeadWhenTurn(true, playerLaneController.curLaneType);
            // The lane is switched after the collision check, so the check sees the lane being
            // left.
            LaneType currentLane = playerLaneController.SetTurnLeft();
            if (currentLane != LaneType.Null)
            {
                // Blending from the actual X rather than the old lane center keeps a turn that
                // interrupts another turn continuous.
                preLaneX = selfTran.position.x;
                laneChangeTimePrecent = 0;
            }


            // Animation depends on where the player is: a grounded turn, a flying turn, or, in
            // mid-jump, a yaw tilt by turnAngle that MoveForward resets once the lane change ends.
            if (currentLane != LaneType.Null && IsPlayerGrounded() && !isFly)
            {
                playerAnimatorController.TurnLeft();
            }
            else if (currentLane != LaneType.Null && isFly)
            {
                playerAnimatorController.FlyLeft();
            }
            else if (currentLane != LaneType.Null && playerState == PlayerMoveState.Jump)
            {
                //空中的时候左右倾斜角度
                selfTran.localRotation = Quaternion.Euler(0f, -moveConfigData.turnAngle, 0f);
            }
        }
        //右转向
        else if (input == PlayerInputType.Right)
        {
            if (isForbinRight)
            {
                Debug.Log("forbin right");
                return;
            }
            //检查是否会撞车 撞上则直接死亡播动画
            playerControl.CheckDeadWhenTurn(false, playerLaneController.curLaneType);
            LaneType currentLane = playerLaneController.SetTurnRight();
            if (currentLane != LaneType.Null)
            {
                preLaneX = selfTran.position.x;
                laneChangeTimePrecent = 0;
            }

            if (currentLane != LaneType.Null && IsPlayerGrounded() && !isFly)
            {
                playerAnimatorController.TurnRight();
            }
            else if (currentLane != LaneType.Null && isFly)
            {
                playerAnimatorController.FlyRight();
            }
            else if (currentLane != LaneType.Null && playerState == PlayerMoveState.Jump)
            {
                //空中的时候左右倾斜角度
                selfTran.localRotation = Quaternion.Euler(0f, moveConfigData.turnAngle, 0f);
            }
        }
        //后翻滚
        else if (input == PlayerInputType.Down)
        {
            if (isFly)
            {
                //不允许翻滚动作
                return;
            }
            if (playerState == PlayerMoveState.Jump)
            {
                // Down in mid-jump forces a fast descent and marks a roll to play on landing.
                jumpUpSpeed = -moveConfigData.jumpDownSpeed;
                isQuickRoll = true;
            }
            else
            {
                playerAnimatorController.Roll(-1);
            }

        }
        //跳跃
        else if (input == PlayerInputType.Up)
        {
            if (isFly)
            {
                //不允许跳跃动作
                return;
            }
            // A jump starts with the initial upward speed, fresh gravity accumulators, the ground
            // height refreshed and the take-off height stored.
            if (IsPlayerGrounded())//still on the ground 跳
            {
                playerAnimatorController.Jump(-1);
                jumpUpSpeed = moveConfigData.jumpUpInitSpeed;
                gravityUpCal = 0;
                gravityDownCal = 0;
                GroundRoadLayer();
                startJumpY = selfTran.position.y;
            }
            else if (playerState == PlayerMoveState.Jump || playerState == PlayerMoveState.FallDown)//jump在空中，先记录跳跃，等到下次落地时快速跳
            {
                isPreJump = true;
            }
        }
    }

    /// <summary>
    /// 处理玩家跳跃跟下落
    /// </summary>
    private void HandlePlayerJumpAndFall()
    {
        //计算跳跃与下落
        if (playerState == PlayerMoveState.Jump)
        {
            // Landing counts only while descending, so the ground contact right after take-off,
            // while jumpUpSpeed is still positive, does not end the jump.
            bool isQuickTouchGround = IsPlayerGrounded() && jumpUpSpeed < 0;
            if (PlayerCamera.Instance.curCameraType == PlayerCamera.CameraType.Fly && isQuickTouchGround)
            {
                PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.Run);
            }

            // Landing outcomes are checked in order: a pending quick roll, then a buffered jump,
            // then a plain landing.
            if (isQuickTouchGround && isQuickRoll)
            {
                //快速下落时碰地，立刻做滚动，加快上升速度
                isQuickRoll = false;
                jumpUpSpeed = 0;
                playerAnimatorController.QuickRoll();
                gravity = moveConfigData.gravityUp;
            }
            else if (isQuickTouchGround && isPreJump)
            {
                isPreJump = false;
                playerAnimatorController.Jump(-1);
                jumpUpSpeed = moveConfigData.jumpUpInitSpeed;
                gravityUpCal = 0;
                gravityDownCal = 0;
                GroundRoadLayer();
                startJumpY = selfTran.position.y;
            }
            else if (isQuickTouchGround)    //到最高点之前落地
            {
                jumpUpSpeed = 0;
                playerAnimatorController.EndJump();
                gravity = moveConfigData.gravityUp;
            }
            else
            {
                //其他时间则计算重力
                //下落中
                if (jumpUpSpeed < moveConfigData.downGravityChangeSpeedThreshold)
                {
                    gravityDownCal += moveConfigData.gravityDownChange * DeltaTime;
                    gravity = moveConfigData.gravityDown + gravityDownCal;
                }
                //最高点附近
                else if(jumpUpSpeed <= 0)
                {
                    gravity = moveConfigData.gravityHight;
                }
                else
                {
                    gravityUpCal += moveConfigData.gravityUpChange * DeltaTime;
                    gravity = moveConfigData.gravityUp + gravityUpCal;
                }
                // The gravity just chosen has three bands: speeds below
                // downGravityChangeSpeedThreshold use gravityDown plus an amount growing by
                // gravityDownChange per second; other speeds at or below 0 use gravityHight;
                // positive speeds use gravityUp plus an amount growing by gravityUpChange per
                // second. Example: gravityUp 15 and gravityUpChange 10 give 20 after 0.5 s of
                // rising.
                jumpUpSpeed -= gravity * DeltaTime;
            }
        }
        else if (playerState == PlayerMoveState.Run || playerState == PlayerMoveState.Roll)
        {
            if (IsPlayerGrounded())
            {
                // Grounded running keeps a small downward speed so CharacterController.Move keeps
                // touching the ground and isGrounded stays true.
                jumpUpSpeed = runDownSpeed;
            }
            else
            {
                // Running off an edge switches to a constant fall speed.
                jumpUpSpeed = -moveConfigData.fallDownSpeed;
                playerAnimatorController.FallDown();
            }
        }
        else if (playerState == PlayerMoveState.FallDown)
        {
            // A jump buffered in the air starts as soon as the fall lands.
            if (IsPlayerGrounded() && isPreJump)
            {
                isPreJump = false;
                playerAnimatorController.Jump(-1);
                jumpUpSpeed = moveConfigData.jumpUpInitSpeed;
                gravityUpCal = 0;
                gravityDownCal = 0;
                GroundRoadLayer();
                startJumpY = selfTran.position.y;
            }
            else if (IsPlayerGrounded())
            {
                playerAnimatorController.Run();
                jumpUpSpeed = runDownSpeed;
            }
            else
            {
                jumpUpSpeed = -moveConfigData.fallDownSpeed;
            }
        }
    }

    //处理玩家持续向前跑
    private void MoveForward()
    {
        // Forward and vertical speed go into one Move, so the CharacterController resolves both
        // against colliders together.
        Vector3 motion = Vector3.forward * moveSpeed + Vector3.up * jumpUpSpeed;
        characterController.Move(motion * DeltaTime);

        // Distance and score are sampled every third frame; because playerLastZ is updated at each
        // sample, no travel is lost between samples. Example: 3 units of Z with ScoreMultiple 2
        // adds 3 to RunDistance and 6 to each score.
        if (Time.frameCount % 3 == 0)
        {
            float offset = base.transform.position.z - playerLastZ;
            GameData.Instance.RunDistance += offset;
            float score = offset * GameData.Instance.ScoreMultiple;
            GameData.Instance.ScoreCount += score;
            GameData.Instance.TaskColletScore += score;
            playerLastZ = base.transform.position.z;
        }


        if (isFly)
        {
            // Lerp with factor DeltaTime * flyHeightSpeed closes that fraction of the remaining
            // height each frame, e.g. 10 * 0.016 = 0.16, so the player eases toward flyHeight.
            Vector3 flyTargetPos = selfTran.position;
            flyTargetPos.y = flyHeight;
            selfTran.position = Vector3.Lerp(selfTran.position, flyTargetPos, DeltaTime * flyHeightSpeed);
        }

        //玩家在左右道间切换
        Vector3 curLanePos = playerLaneController.GetPlayerPosByCurLane(selfTran);
        // Progress grows by changeSpeed per second and is clamped at 1, so with changeSpeed 10 a
        // lane change takes 0.1 s; the lane position keeps Y and Z, so only X takes the blended
        // value.
        laneChangeTimePrecent += playerLaneController.changeSpeed * DeltaTime;

        laneChangeTimePrecent = Mathf.Clamp01(laneChangeTimePrecent);
        curLanePos.x = Mathf.Lerp(preLaneX, curLanePos.x, laneChangeTimePrecent);
        selfTran.position = curLanePos;
        if (!IsLeftRightJump())
        {
            //空中左右摆动结束
            selfTran.localRotation = Quaternion.identity;
        }

        //处理点在地板上的坐标值
        if (playerState == PlayerMoveState.Roll || playerState == PlayerMoveState.Run || LadderChangeSpeed.isLaddering)
        {
            // Ground height is refreshed every frame while running, rolling or on a ladder.
            GroundRoadLayer();
        }

        // Any Y below -0.1 is logged as an error and reset to 0.04.
        if (selfTran.position.y < -0.1f)
        {
            Debug.LogError("Player is Down " + selfTran.position.ToString());
            selfTran.position = new Vector3(selfTran.position.x, 0.04f, selfTran.position.z);
        }

    }


    private float runDownSpeed = -0.1f;
    public bool IsPlayerGrounded()
    {
        // The mask 1 << 9 selects physics layer 9 only; the ray reaches groundCheckValue (0.3)
        // below the player's position.
        LayerMask groundLayer = 1 << 9;
        return characterController.isGrounded || Physics.Raycast(selfTran.position, -Vector3.up, groundCheckValue, groundLayer);
    }

    //当前点击地面图层
    private void GroundRoadLayer()
    {
        LayerMask groundLayer = 1 << 9;
        RaycastHit hitInfo;
        // The ray reaches 1.9 below the player; with no hit, lastGroundedY keeps its previous
        // value.
        float maxDis = 1.9f;

        Ray ray = new Ray(selfTran.position, -Vector3.up);

        if (Physics.Raycast(ray, out hitInfo, maxDis, groundLayer))
        {
            lastGroundedY = hitInfo.point.y;
        }
    }

    public void AddSpeedLevel()
    {
        if (isFly)
        {
            return;
        }
        float speed = moveConfigData.GetCurLevelSpeed();
        // Tweens moveSpeed to the new level's speed over checkPointAddSpeedTime, tagged with an id
        // so StartFly can stop it; no change is made during flight.
        DOTween.To(() => moveSpeed, r => moveSpeed = r, speed, moveConfigData.checkPointAddSpeedTime).SetId("ChangeMoveSpeedId");
    }

    public void TurnToLane(LaneType laneType)
    {
        // Moves to a chosen lane through the same blend as a turn, without the collision check or
        // turn animation.
        preLaneX = selfTran.position.x;
        laneChangeTimePrecent = 0;
        playerLaneController.SetCurLaneType(laneType);
    }

    public void DizzFallDown()
    {
        playerState = PlayerMoveState.FallDown;
        playerAnimatorController.FallDown();
        jumpUpSpeed = moveConfigData.fallDownSpeed;
    }

    public bool isForbidLeft = false;
    public bool isForbinRight = false;

    /// <summary>
    /// Blocks turning one way for five frames; stopping the coroutine first restarts the count on a
    /// repeated call.
    /// </summary>
    public void ForbinTurn(bool isLeft)
    {
        if (isLeft)
        {
            isForbidLeft = true;
            StopCoroutine("IEResetLeft");
            StartCoroutine("IEResetLeft");
        }
        else
        {
            isForbinRight = true;
            StopCoroutine("IEResetRight");
            StartCoroutine("IEResetRight");
        }
    }

    IEnumerator IEResetLeft()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return null;
        }
        isForbidLeft = false;
    }

    IEnumerator IEResetRight()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return null;
        }
        isForbinRight = false;
    }




    /// <summary>
    /// Stops forward motion and picks the death fall speed: dizzDeadFallDownSpeed for a dizzy death
    /// in mid-jump, deadFallDownSpeed otherwise. Setting isDelayDead hands motion to
    /// DelayDeadUpdate, and the wall death animation plays only for a non-dizzy death during a
    /// jump.
    /// </summary>
    public void SetupDelayDead(bool isDizzDead)
    {
        selfTran.rotation = Quaternion.identity;
        moveSpeed = 0;
        jumpUpSpeed = PlayerMoveData.Instance.deadFallDownSpeed;
        isDelayDead = true;
        if (isDizzDead && playerState == PlayerMoveState.Jump)
        {
            jumpUpSpeed = PlayerMoveData.Instance.dizzDeadFallDownSpeed;
        }
        else
        {
            jumpUpSpeed = PlayerMoveData.Instance.deadFallDownSpeed;
        }
        if (!isDizzDead && playerState == PlayerMoveState.Jump)
        {
            playerAnimatorController.DeadWall();
        }
    }

    /// <summary>
    /// Moves only vertically at jumpUpSpeed and calls FinalDead on any frame the player is
    /// grounded.
    /// </summary>
    private void DelayDeadUpdate()
    {
        if (!isDelayDead)
        {
            return;
        }
        if (IsPlayerGrounded())
        {
            playerControl.FinalDead();
        }
        Vector3 motion = Vector3.up * jumpUpSpeed;

        characterController.Move(motion * DeltaTime);

    }




    #region 飞机


    /// <summary>
    /// Seconds of flight remaining.
    /// </summary>
    private float flyTime = 0;

    private bool isFly = false;

    /// <summary>
    /// True until this flight's sections have been removed near the end of the flight.
    /// </summary>
    private bool isRecycle = false;

    private Transform flyPartiTrans;
    private bool isFlyEndTips = false;

    private Material flyMaterial;
    private float flyBrightness = 0;


    private float flyHeight = 10;


    private float flyHeightSpeed = 10;



    /// <summary>
    /// 飞机
    /// </summary>
    public void StartFly()
    {
        // The flight section is created 50 units ahead at flight height.
        CreateSectionManager.Instance.CreateFlySection(new Vector3(0, flyHeight, selfTran.position.z + 50));
        playerAnimatorController.PreFly();
        flyTime = GameData.Instance.aircraftTime;
        isFly = true;
        GameData.Instance.IsAircraft = true;
        isRecycle = true;


        // Killing the speed tween first keeps a running level-up tween from pulling moveSpeed away
        // from flySpeed.
        DOTween.Kill("ChangeMoveSpeedId", false);

        moveSpeed = moveConfigData.flySpeed;


        jumpUpSpeed = 0;
        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.Fly);
        transformCon.ShowPiFeng();


        // The flight effect appears 0.7 s later.
        Invoke("DelayShowFlyParticle", 0.7f);

        isFlyEndTips = false;
        SkinnedMeshRenderer skin = transformCon.piFeng.GetComponent<SkinnedMeshRenderer>();
        // The cape's shared material is cached for the _AddWhite flashes in FlyShine.
        flyMaterial = skin.sharedMaterial;
    }

    void DelayShowFlyParticle()
    {
        // Spawns only when no flight effect is attached, so repeated calls do not stack effects.
        if (flyPartiTrans == null)
        {
            flyPartiTrans = particlePool.Spawn("FX_feixing01");
            flyPartiTrans.parent = selfTran;
            flyPartiTrans.localPosition = Vector3.zero;
            flyPartiTrans.localRotation = Quaternion.identity;
            flyPartiTrans.localScale = Vector3.one;
        }
    }

    void FlyShine()
    {
        // One cycle brightens to 0.9 over 0.2 s and dims to 0 over 0.3 s; six loops last 3 s,
        // matching the 3 s warning point in UpdateFly.
        var sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => flyBrightness, x => flyBrightness = x, 0.9f, 0.2f));
        sequence.Append(DOTween.To(() => flyBrightness, x => flyBrightness = x, 0, 0.3f));
        sequence.OnUpdate(() => { flyMaterial.SetFloat("_AddWhite", flyBrightness); });
        sequence.SetLoops(6);
    }

    void UpdateFly()
    {
        if (!isFly)
        {
            return;
        }
        // Counts down with Unity's Time.deltaTime rather than GameTime's DeltaTime.
        flyTime -= Time.deltaTime;

        if (!isFlyEndTips && flyTime < 3)
        {
            isFlyEndTips = true;
            FlyShine();
        }
        //在飞机时间小于150m时清理道具
        if (isRecycle && flyTime < 150 / moveConfigData.flySpeed)
        {
            // Once the remaining time covers less than 150 units at flySpeed, e.g. under 5 s at
            // flySpeed 30, flight sections are removed a single time.
            CreateSectionManager.Instance.isEndFlyTime = true;
            CreateSectionManager.Instance.RemoveAllFlySection();
            isRecycle = false;
        }
        GameUIPanel.Instance.AircraftCountDown(flyTime);
        // Flight ends once the timer drops below zero.
        if (flyTime < 0)
        {
            StopFly();
        }
    }

    public void StopFly()
    {
        isFlyEndTips = false;
        CreateSectionManager.Instance.isEndFlyTime = false;
        playerAnimatorController.LastFly();
        isFly = false;
        GameData.Instance.IsAircraft = false;
        // Returns to the current level's speed.
        moveSpeed = moveConfigData.GetCurLevelSpeed();

        GameUIPanel.Instance.StopAircraftCountDown();
        // The cape hides 1.2 s later.
        Invoke("DelayHidePiFeng", 1.2f);

        if (flyPartiTrans != null)
        {
            particlePool.Despawn(flyPartiTrans);
            // After despawning, the effect is reparented under the pool, detaching it from the
            // player.
            flyPartiTrans.parent = particlePool.transform;
            flyPartiTrans = null;
        }
    }

    void DelayHidePiFeng()
    {
        transformCon.HidePiFeng();
    }
    #endregion

    #region 上坡
    public void LadderSpeed(bool isUp)
    {
        if (isUp)
        {
            // Climbing scales the current speed by the cosine of LadderAngle in degrees, e.g. 30
            // degrees gives about 0.866, so 10 becomes 8.66; the other branch restores the level
            // speed.
            moveSpeed = moveSpeed * Mathf.Cos(moveConfigData.LadderAngle / 180 * Mathf.PI);
        }
        else
        {
            moveSpeed = moveConfigData.GetCurLevelSpeed();
        }
    }
    #endregion


    //玩家状态
    public enum PlayerMoveState
    {
        Run,	    //跑动状态
        Jump,   	//跳跃中
        Roll,   	//滚动中
        FallDown,   //下落
        Fly,  //飞机
        Dead        //死亡
    }
}

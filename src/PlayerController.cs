/*
 * Player root for the run: Init wires the sibling controllers, OnUpdate drives them, and trigger
 * hits become pickups, stuns or deaths. Obstacle hits go through HandlerColliderType, which picks
 * DizzHit (stun) or DeadHit (the item's GetItem) by hit side, jump height and lane change. A hit
 * during a stun, including one from the side raycast on turning, leads through PreDead to
 * FinalDead. FinalDead plays the animation chosen by GetDeadAninType and shows the resurrection
 * panel after 2 unpaused seconds. The itemBase and colliderType fields carry the last hit between
 * these steps. StartRun, Reborn and ResetToShow all call Reset.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

[RequireComponent(typeof(PlayerMoveController))]
[RequireComponent(typeof(PlayerLaneController))]
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(PlayerInputControllor))]
[RequireComponent(typeof(PlayerPropControl))]
public class PlayerController : MonoBehaviour
{
    private CharacterController characterController;

    private CharacterShowManager characterManager;
    private CharacterInstance activeCharacter;
    private PlayerParticleControl playerParticle;

    [HideInInspector]
    public PlayerLaneController playerLaneController;
    [HideInInspector]
    public PlayerInputControllor playerInputController;
    [HideInInspector]
    public PlayerMoveController playerMoveController;
    [HideInInspector]
    public PlayerPropControl playerPropController;

    public static PlayerController Instance = null;
    /// <summary>
    /// Set when death comes from a second hit during a stun. GetDeadAninType then uses type 3 for
    /// static obstacles, and FinalDead clears the flag.
    /// </summary>
    bool isDizzDead;

    /// <summary>
    /// Position used at Init and after ResetToShow, while the player object is inactive.
    /// </summary>
    Vector3 initPosition = new Vector3(0f, 0f, -3f);
    Vector3 startRunPosition = new Vector3(0f, 0f, 0.5f);
    public Transform selfTran;
    RoadTriggerPointBase roadTriggerPoint;
    ItemBase itemBase;
    /// <summary>
    /// Instance ID of the last obstacle hit; 0 means none. It blocks further hits from the same
    /// obstacle for 0.4 seconds.
    /// </summary>
    int preItemIntanceID;
    ItemColliderType colliderType;
    /// <summary>
    /// If the obstacle's top is at most this far above the player's feet during a jump, a front hit
    /// stuns instead of killing.
    /// </summary>
    float dizzJumpHeight = 0.5f;
    /// <summary>
    /// A jump that has risen this far or more above its start always makes a front hit deadly.
    /// </summary>
    float maxDizzJumHeight = 1.7f;
    /// <summary>
    /// Marks a stun caused by a front hit so that DizzHit does not call DizzFallDown in the air.
    /// DizzHit clears it at the end.
    /// </summary>
    bool isFrontDizz;
    /// <summary>
    /// True while IETurnBack runs; side colliders are ignored then so a single crash is not counted
    /// twice.
    /// </summary>
    bool isUsingRayCheck;
    Coroutine resetPreInstanceID;

    [HideInInspector]
    public bool isDizz;
    /// <summary>
    /// Remaining stun seconds, counted down in OnDizzUpdate.
    /// </summary>
    float dizzTime;
    Coroutine turnBack;
    /// <summary>
    /// Set when PreDead defers death in the air, so FinalDead does not play the static-hit sound a
    /// second time.
    /// </summary>
    bool isDelayDead;

    void Awake()
    {
        Instance = this;
        selfTran = transform;
    }

    #region init public方法

    public void Init()
    {
        characterController = GetComponent<CharacterController>();
        characterManager = CharacterShowManager.Instance;
        playerLaneController = GetComponent<PlayerLaneController>();
        playerInputController = GetComponent<PlayerInputControllor>();
        playerMoveController = GetComponent<PlayerMoveController>();
        playerPropController = GetComponent<PlayerPropControl>();

        playerMoveController.Init();
        playerParticle = GetComponent<PlayerParticleControl>();
        // The game stays paused and the player inactive until StartRun.
        GameData.Instance.IsPause = true;
        selfTran.position = initPosition;
        gameObject.SetActive(false);
        // SetAnimSpeed ignores these events until StartRun sets activeCharacter.
        GameTime.Instance.PlayerTimeScaleChangeEvent += SetAnimSpeed;
    }

    public void SetAnimSpeed(float speed)
    {
        if (activeCharacter == null || activeCharacter.animManager == null)
            return;
        activeCharacter.animManager.SetSpeed(speed);
    }

    public void OnUpdate(float deltaTime)
    {
        // Order: movement, then props, then the stun countdown.
        playerMoveController.OnUpdate(deltaTime);
        playerPropController.OnUpdate(deltaTime);
        OnDizzUpdate(deltaTime);
    }

    // 跑酷游戏开始
    public void StartRun()
    {
        gameObject.SetActive(true);
        playerMoveController.StartRun();
        // Runs whichever model the show manager reports as selected.
        activeCharacter = characterManager.GetCharacter();
        activeCharacter.animManager.Run();

        Reset();
    }

    public void Reborn()
    {
        // Clears items with distance 50 at the player's z, passing true as DizzHit does to keep
        // turn doors.
        GameTime.Instance.TimeScale = 0f;
        PlayerCamera.Instance.ShowClearPS();
        PlayerCamera.Instance.isXOffset = true;
        CreateSectionManager.Instance.RemoveItemByDistance(selfTran.position.z, 50f, true);
        GameData.Instance.IsDead = false;
        GameData.Instance.IsPause = false;
        playerMoveController.RebornRun();

        Reset();
    }

    public void ResetToShow()
    {
        // Reset runs while the object is still active, before the model returns to the UI and the
        // player is hidden.
        Reset();
        GameData.Instance.IsPause = false;

        PlayerCamera.Instance.ResetToShow();
        CharacterShowManager.Instance.SetToUIShow();
        gameObject.SetActive(false);
        selfTran.position = initPosition;
    }

    void Reset()
    {
        playerParticle.HideParticle(PlayerParticleControl.PlayerParticleType.Dizziness);
        isDizz = false;
        playerMoveController.isDelayDead = false;
        playerLaneController.SetCurLaneType(LaneType.Center);
        // Snaps the player to the center lane's position.
        selfTran.position = playerLaneController.GetPlayerPosByCurLane(selfTran);
        preItemIntanceID = 0;
        // Finds the AnimatorManager of a model currently parented under the player; if none is
        // found, the call is skipped.
        AnimatorManager charManager = GetComponentInChildren<AnimatorManager>();

        if (charManager != null)
            charManager.Init(true);
    }
    #endregion

    void OnTriggerEnter(Collider col)
    {
        // Triggers are ignored once dead or while a delayed death is pending.
        if (GameData.Instance.IsDead || playerMoveController.isDelayDead)
            return;

        if (col.CompareTag("RoadTriggerPoint"))
        {
            roadTriggerPoint = col.GetComponent<RoadTriggerPointBase>();
            if (roadTriggerPoint != null)
            {
                roadTriggerPoint.TriggerPointEnter(characterController);
            }
        }
        // 碰到道具
        else if (col.CompareTag("ItemProp"))
        {
            itemBase = col.GetComponentInParent<ItemBase>();
            itemBase.GetItem();
        }
        else if (col.CompareTag("ItemObs"))
        {
            itemBase = col.GetComponentInParent<ItemBase>();

            // An obstacle can carry several colliders, such as front and sides, under one
            // ItemBase, so only the first of them to fire counts.
            if (preItemIntanceID == itemBase.GetInstanceID())
            {
                Debug.Log("hit the same go same instance id");
                return;
            }

            preItemIntanceID = itemBase.GetInstanceID();
            colliderType = col.GetComponent<ItemColliderType>();
            HandlerColliderType(colliderType);
            // Restarts the 0.4-second timer so the window runs from the latest hit.
            if (resetPreInstanceID != null) StopCoroutine(resetPreInstanceID);
            resetPreInstanceID = StartCoroutine(IEResetPreInstanceID());
        }
    }

    IEnumerator IEResetPreInstanceID()//重置preInstanceID
    {
        yield return new WaitForSeconds(0.4f);
        preItemIntanceID = 0;
    }

    void OnTriggerExit(Collider col)
    {

    }

    void HandlerColliderType(ItemColliderType colliderType)
    {
        Vector3 itemPos = colliderType.transform.position;
        switch (colliderType.colType)
        {
            case ItemColliderType.ColType.Front://碰到正面有碰撞方块
                // Front hit during a sideways jump when the obstacle's lane differs from the
                // player's current lane: stun and hide the obstacle's top collider.
                // ForbinTurn(true) is used if the current lane value is greater than the
                // obstacle's and ForbinTurn(false) if it is smaller; the lanes cannot be equal
                // here.
                if (playerMoveController.IsLeftRightJump())
                {
                    if (playerLaneController.curLaneType != playerLaneController.GetItemLaneType(colliderType.transform.position.x))
                    {
                        isFrontDizz = true;
                        ((ObstacleBase)itemBase).HideAboveColliderForSec();
                        DizzHit();
                        int targetType = (int)playerLaneController.GetItemLaneType(colliderType.transform.position.x);
                        int curType = (int)playerLaneController.curLaneType;
                        if (curType > targetType)
                        {
                            playerMoveController.ForbinTurn(true);
                        }
                        else if (curType < targetType)
                        {
                            playerMoveController.ForbinTurn(false);
                        }
                        break;
                    }
                }


                if (playerMoveController.playerState == PlayerMoveController.PlayerMoveState.Jump)
                {
                    // Example: the jump started at y 0 and the player is now at 1.8, which is at
                    // least 1.7, so the hit kills. At 1.0, with an obstacle top of 1.2 and player
                    // feet at 0.8, ver is 0.4, which is at most 0.5, so the hit only stuns. A
                    // front hit while not jumping always kills.
                    float jumpHeight = selfTran.position.y - playerMoveController.startJumpY;
                    if (jumpHeight >= maxDizzJumHeight)
                    {
                        DeadHit();
                        break;
                    }
                    Bounds itemBounds = colliderType.boxCollider.bounds;
                    Bounds playerBounds = characterController.bounds;
                    float ver = itemBounds.max.y - playerBounds.min.y;
                    if (ver <= dizzJumpHeight)
                    {
                        isFrontDizz = true;
                        ((ObstacleBase)itemBase).HideAboveColliderForSec();
                        DizzHit();
                    }
                    else
                    {
                        DeadHit();
                    }
                }
                else
                {
                    DeadHit();
                }
                break;
            case ItemColliderType.ColType.LeftSide://碰到左面
                // Left-side hit: pushes the player one lane left of the obstacle (a Right-lane
                // obstacle moves the player to Center, a Center one to Left), counts a slide crash
                // and stuns.
                if (isUsingRayCheck)
                    return;
                LaneType itemType = playerLaneController.GetItemLaneType(itemPos.x);
                if (itemType == LaneType.Right)
                {
                    playerMoveController.ForbinTurn(false);
                    playerMoveController.TurnToLane(LaneType.Center);
                }
                else if (itemType == LaneType.Center)
                {
                    playerMoveController.ForbinTurn(false);
                    playerMoveController.TurnToLane(LaneType.Left);
                }
                GameData.Instance.TaskSlidCrash += 1;
                DizzHit();
                break;
            case ItemColliderType.ColType.RightSide://碰到右边
                // Mirror of the left case: pushes the player one lane right of the obstacle.
                if (isUsingRayCheck)
                    return;
                itemType = playerLaneController.GetItemLaneType(itemPos.x);
                if (itemType == LaneType.Left)
                {
                    playerMoveController.ForbinTurn(true);
                    playerMoveController.TurnToLane(LaneType.Center);
                }
                else if (itemType == LaneType.Center)
                {
                    playerMoveController.ForbinTurn(true);
                    playerMoveController.TurnToLane(LaneType.Right);
                }
                GameData.Instance.TaskSlidCrash += 1;
                DizzHit();
                break;
        }

    }

    void DeadHit()
    {
        // Hands death handling to the hit item's GetItem.
        itemBase.GetItem();
    }

    #region dizz

    /// <summary>
    /// 作为一个中间处理过程，检测 isDizz，是否死亡
    /// </summary>
    void DizzHit()
    {
        // The collision time is recorded before any early return.
        GameData.Instance.PreTimeCollision = GameTime.Instance.RunTime;
        // 是不是完全死亡了
        if (IsDeadState())
            return;
        // 眩晕又碰撞，死亡
        if (isDizz)
        {
            // A second hit during a stun goes to death; the stun effect is ended first.
            isDizzDead = true;
            EndDizz();
            PreDead();
        }
        // 判断有没有优盾，有则失效清障碍物
        else if (GameData.Instance.IsProtectShield)
        {
            // The shield absorbs the hit and clears nearby items. Turn doors are kept unless the
            // item's id is 22.
            playerPropController.EndProtectShield();
            PlayerCamera.Instance.ShowClearPS();

            bool isKeepTurnDoor = true;
            if (itemBase.id == 22)
                isKeepTurnDoor = false;
            CreateSectionManager.Instance.RemoveItemByDistance(selfTran.position.z, 50f, isKeepTurnDoor);
        }
        else
        {
            AudioManager.Instance.PlaySound(SoundName.Stun);
            // Stun length comes from PlayerMoveData. On the ground the Hurt animation plays; in
            // the air, only hits that are not from the front cause a fall.
            dizzTime = PlayerMoveData.Instance.DizzTime;
            isDizz = true;
            if (playerMoveController.IsPlayerGrounded())
                activeCharacter.animManager.Hurt();
            else if (!playerMoveController.IsPlayerGrounded() && !isFrontDizz)
                playerMoveController.DizzFallDown();

            playerParticle.ShowParticle(PlayerParticleControl.PlayerParticleType.Dizziness, 0f, selfTran);
        }
        isFrontDizz = false;
    }

    public void EndDizz() //1 眩晕结束
    {
        isDizz = false;
        playerParticle.HideParticle(PlayerParticleControl.PlayerParticleType.Dizziness);
    }

    /// <summary>
    /// 眩晕更新，计算眩晕时间，是否被碰撞
    /// </summary>
    /// <param name="deltaTime"></param>
    void OnDizzUpdate(float deltaTime)
    {
        if (!isDizz)
            return;

        // Example: dizzTime 2 with deltas of 0.5 ends the stun on the fourth update.
        dizzTime -= deltaTime;

        if (dizzTime <= 0f)
        {
            EndDizz();
        }
    }

    #endregion

    #region 转弯检测死亡
    public bool CheckDeadWhenTurn(bool isLeft, LaneType laneType)
    {
        // When the side raycast hits, any earlier turn-back coroutine is stopped and a new one
        // started, and the caller receives true.
        if (CheckSideCollider(isLeft))
        {
            if (turnBack != null)
                StopCoroutine(turnBack);

            turnBack = StartCoroutine(IETurnBack(isLeft, laneType));
            return true;
        }
        return false;
    }

    IEnumerator IETurnBack(bool isLeft, LaneType laneType)//旋转检测
    {
        // Blocks the turning side, moves the player to laneType after 0.05 seconds with a camera
        // shake, and stuns 0.1 seconds later, then clears the flags.
        isUsingRayCheck = true;
        if (isLeft)
            playerMoveController.isForbidLeft = true;
        else
            playerMoveController.isForbinRight = true;
        yield return new WaitForSeconds(0.05f);
        playerMoveController.TurnToLane(laneType);
        PlayerCamera.Instance.ShakeCamera(15, 2);

        yield return new WaitForSeconds(0.1f);
        GameData.Instance.TaskSlidCrash++;
        DizzHit();
        isUsingRayCheck = false;

        if (playerMoveController.isForbidLeft)
            playerMoveController.isForbidLeft = false;
        if (playerMoveController.isForbinRight)
            playerMoveController.isForbinRight = false;
    }


    bool CheckSideCollider(bool isLeft)
    {
        Vector3 side = Vector3.right;
        if (isLeft)
        {
            side = -Vector3.right;
        }

        // Frames needed to cover half a lane: 0.5 / (changeSpeed * dt), because the lane width
        // cancels. Example: changeSpeed 5 and dt 0.02 give 5 frames; with moveSpeed 10, aheadDis
        // is 10 * 0.02 * 5 = 1.0. The ray starts 0.3 up, that far ahead and 0.4 lane widths to the
        // side, and is one lane width long.
        float halfLaneFrames = (0.5f * playerLaneController.laneWidth) / (playerLaneController.changeSpeed * GameTime.Instance.DeltaTime * playerLaneController.laneWidth);
        float aheadDis = playerMoveController.moveSpeed * GameTime.Instance.DeltaTime * halfLaneFrames;
        Vector3 offset = side * playerLaneController.laneWidth * 0.4f;
        Ray ray = new Ray(selfTran.position + selfTran.up * 0.3f + selfTran.forward * aheadDis + offset, side);
        // The mask tests layer 10 only.
        LayerMask layer = 1 << 10;
        RaycastHit hit;
        float rayLength = playerLaneController.laneWidth;
        Debug.DrawRay(selfTran.position + selfTran.up * 0.3f + offset, side * rayLength, Color.red, 1f);
        Debug.DrawRay(selfTran.position + selfTran.up * 0.3f + selfTran.forward * aheadDis + offset, side * rayLength, Color.green, 1f);
        if (Physics.Raycast(ray, out hit, rayLength, layer) && hit.transform.GetComponent<ObstacleBase>() != null)
        {
            // The hit obstacle becomes itemBase. colliderType is set to null so SetPosZWhiteHit
            // makes no correction for this death.
            itemBase = hit.transform.GetComponent<ObstacleBase>();
            colliderType = null;
            return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// 死亡修正
    /// </summary>
    /// <param name="colliderType"></param>
    private void SetPosZWhiteHit(ItemColliderType colliderType)
    {
        // Only a Front collider moves the player, snapping z to the obstacle box's minimum z. A
        // correction longer than 1.5 units is dropped.
        if (colliderType == null)
        {
            Debug.Log("colliderType is Null");
            return;
        }
        Vector3 targetPos = selfTran.position;
        Bounds bounds = colliderType.boxCollider.bounds;
        switch (colliderType.colType)
        {
            case ItemColliderType.ColType.Front:
                targetPos.z = bounds.min.z;
                break;
            default:
                break;
        }

        //如果矫正之后的坐标和原始坐标的距离大于 1.5， 说明不能和原始坐标相近， 直接返回不修改
        if (Vector3.Distance(selfTran.position, targetPos) > 1.5f)
            return;

        selfTran.position = targetPos;
    }

    /// <summary>
    /// 主角死亡，做各种矫正，同时判断死亡动画再延时播下
    /// </summary>
    public void PreDead()
    {
        SetPosZWhiteHit(colliderType);
        selfTran.localRotation = Quaternion.identity;
        isDizz = false;
        // Death is immediate on the ground or for death type 1. Otherwise the sound plays now and
        // the move controller performs the delayed death.
        if (playerMoveController.IsPlayerGrounded())
        {
            FinalDead();
        }
        else if (GetDeadAninType() == 1)
        {
            FinalDead();
        }
        else
        {
            AudioManager.Instance.PlaySound(SoundName.HitStaticObstacle);
            playerMoveController.SetupDelayDead(isDizzDead);
            isDelayDead = true;
        }
        playerParticle.HideParticle(PlayerParticleControl.PlayerParticleType.Dizziness);
        //玩家死亡镜头抖
        PlayerCamera.Instance.ShakeCamera(8, 3);
    }

    /// <summary>
    /// 死亡触发
    /// </summary>
    public void FinalDead()
    {
        GameData.Instance.IsDead = true;
        GameTime.Instance.SetItemAnimSpeed(0f);
        int type = GetDeadAninType();
        isDizzDead = false;
        if (type == 1)//死亡效果是被汽车播放撞
        {
            AudioManager.Instance.PlaySound(SoundName.HitMoveObstacle);
            // Type 1 moves the player to a position supplied by the camera and turns off the
            // camera's x offset.
            selfTran.position = PlayerCamera.Instance.GetOpsPlayerPos();
            PlayerCamera.Instance.isXOffset = false;
        }
        //被静态碰撞
        else if (!isDelayDead)
            AudioManager.Instance.PlaySound(SoundName.HitStaticObstacle);

        isDelayDead = false;
        activeCharacter.animManager.Dead(type);
        StartCoroutine(IEDelayShowDeadPanel());
    }

    int GetDeadAninType()
    {
        int type = 0;
        // Moving obstacle: type 1 within 1.2 units in z of its FrontBoxClider child, otherwise
        // type 3. Static obstacle: type 3 after a death from a stun, otherwise the obstacle's
        // deadType.
        if (itemBase.isMoving)
        {
            Transform frontTran = itemBase.transform.Find("FrontBoxClider");
            if (frontTran != null)
            {
                if (Mathf.Abs(transform.position.z - frontTran.position.z) < 1.2f)
                {
                    type = 1;
                }
                else
                {
                    type = 3;
                }
            }
            else
            {
                type = 3;
            }
        }
        else
        {
            if (isDizzDead)
            {
                type = 3;
            }
            else
            {
                ObstacleBase.DeadAnimType deadType = ObstacleBase.DeadAnimType.Random;
                // The cast throws InvalidCastException when itemBase is not an ObstacleBase; the
                // catch falls back to Random.
                try
                {
                    deadType = ((ObstacleBase)itemBase).deadType;
                }
                catch
                {
                    deadType = ObstacleBase.DeadAnimType.Random;
                }
                if (deadType == ObstacleBase.DeadAnimType.Random)
                {
                    int[] randomType = { 0, 3, 4 };
                    // Random.Range(0, 3) gives 0, 1 or 2, so the type is 0, 3 or 4.
                    type = randomType[Random.Range(0, 3)];
                }
                else
                    type = (int)deadType;
            }
        }
        return type;
    }

    IEnumerator IEDelayShowDeadPanel()
    {
        // Counts 2 seconds with Time.deltaTime, and the inner loop waits out pauses without using
        // up any of that time.
        float time = 2f;
        while (time > 0f)
        {
            while (GameData.Instance.IsPause)
                yield return null;
            time -= Time.deltaTime;
            yield return null;
        }
        UIManager.Instance.ShowPanel(PanelType.ResurreecPanel);
    }

    public bool IsDeadState()
    {
        // True for a final death and for a pending delayed death.
        return GameData.Instance.IsDead || playerMoveController.isDelayDead;
    }
}

/*
 * Turns raw player input into one PlayerInputType per call for the movement code. CheckInput gates
 * everything on isCanTouch, then prefers a queued simulated input, then a touch swipe, and reads
 * keys only when the swipe gave Null. A swipe compares the first touch's current position with
 * where it began, both mapped through the UI camera into world space, and yields one direction per
 * gesture by clearing activeInput. Some keys fire game actions directly instead of returning a
 * direction. LockInput disables all input for a time and schedules UnlockInput to re-enable it.
 */
using UnityEngine;

public class PlayerInputControllor : MonoBehaviour
{
    /// <summary>
    /// keyInput and touchInput are set to true in Init, so inspector values for these two are
    /// replaced at Awake.
    /// </summary>
    public bool keyInput = false, touchInput = false, simulateInput = false;
    
    /// <summary>
    /// True from the start of a touch or press until a direction is reported; while false, further
    /// movement of the same touch produces nothing.
    /// </summary>
    private bool activeInput = false;

    private Vector3 currentPos;

    private PlayerController playerControl;
    private PlayerMoveController playerMove;

    public Camera uiCamera;

    /// <summary>
    /// Shared result slot, reset to Null at the start of KeyInput, MobieTouchInput and MouseInput
    /// and returned by each.
    /// </summary>
    private PlayerInputType inputType;

    //用于检查无效点击的数据
    private Vector3 beginPos;

    public bool isCanTouch = true;
    /// <summary>
    /// Minimum swipe length, compared squared against sqrMagnitude, so 0.1 becomes 0.01; touch
    /// deltas are in UI camera world units, mouse deltas in screen pixels.
    /// </summary>
    private float minTouch = 0.1f;

    void Awake()
    {
        Init();
    }

    void OnEnable()
    {
        // Looked up by object name on every enable; touch input needs this camera to map screen
        // positions, so an active object named UICamera with a Camera must exist.
        uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
    }

    private Vector3 moveDeltaPos = Vector3.zero;
    private Vector3 preTouchPos = Vector3.zero;

    public void ResetInput()
    {
        // Drops any swipe in progress, so the current touch cannot produce a direction until a new
        // touch begins.
        activeInput = false;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        keyInput = true;
        touchInput = true;

        isCanTouch = true;
        playerControl = GetComponent<PlayerController>();
        playerMove = GetComponent<PlayerMoveController>();
    }

    /// <summary>
    /// 检查是否有输入  
    /// </summary>
    public PlayerInputType CheckInput()
    {
        PlayerInputType input = PlayerInputType.Null;
        // While locked by LockInput nothing is read, simulated input included.
        if (!isCanTouch)
        {
            return input;
        }
        //模拟输入
        if(simulateInput)
        {
            // While simulateInput is set, touch and keys are ignored; the getter clears the stored
            // value, so each queued input is returned once and Null afterwards.
            return SimulatePlayerInput;
        }

        //检查点击输入  
        if (touchInput)
        {
            input = MobieTouchInput();
        }

        //检查按键输入
        if (keyInput && input == PlayerInputType.Null)
        {
            // Keys are consulted only when touch gave nothing, so a swipe wins over a key press in
            // the same frame.
            input = KeyInput();
        }

        return input;
    }

    private PlayerInputType KeyInput()
    {
        // GetKeyDown is true only on the frame a key goes down, and the else-if chain handles at
        // most one key per frame in the order shown. The action keys below call other systems
        // directly and leave the result Null.
        inputType = PlayerInputType.Null;

        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            inputType = PlayerInputType.Left;
        }
        else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            inputType = PlayerInputType.Right;
        }
        else if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            inputType = PlayerInputType.Up;
        }
        else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            inputType = PlayerInputType.Down;
        }
        else if (Input.GetKeyDown(KeyCode.Q))
        {
            playerControl.PreDead();
        }
        else if (Input.GetKeyDown(KeyCode.F))
        {
            // F starts flight only when GameData reports no flight active, so pressing it during
            // flight does nothing.
            if (!GameData.Instance.IsAircraft)
            {
                playerMove.StartFly();
            }
        }
        else if (Input.GetKeyDown(KeyCode.M))
        {
            //吸铁石
            PlayerController.Instance.playerPropController.StartMagnet();
        }
        else if (Input.GetKeyDown(KeyCode.P))
        {
            //护盾
            PlayerController.Instance.playerPropController.StartProtectShield();
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            //双倍金币
            PlayerController.Instance.playerPropController.StartDoubleCoin();
        }
        else if (Input.GetKeyDown(KeyCode.Space))
        {
            SpaceController.Instance.Show();
        }

        return inputType;
    }

     bool CullInputPos(Vector3 pos)
    {
        if (pos.x>500 && pos.y>500)
        {
            return true;
        }
        return false;
    }

    private PlayerInputType MobieTouchInput()
    {
        inputType = PlayerInputType.Null;

        // Only the first touch is tracked.
        if(Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if(touch.phase == TouchPhase.Began)
            {
                // On Began the start point is stored in world space and a new gesture is armed.
                preTouchPos = new Vector3(touch.position.x, touch.position.y, 0);

                
                beginPos = uiCamera.ScreenToWorldPoint(preTouchPos);

                activeInput = true;
            }

            if (activeInput)
            {
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended
                    || touch.phase == TouchPhase.Canceled)
                {
                    Vector3 touchPos = new Vector3(touch.position.x, touch.position.y, 0);
                    Vector3 curWorldPos = uiCamera.ScreenToWorldPoint(touchPos);

                    moveDeltaPos = curWorldPos - beginPos;
                    // A movement shorter than minTouch returns Null but leaves activeInput set, so
                    // the same touch can still qualify later as it moves further.
                    if (moveDeltaPos.sqrMagnitude < minTouch * minTouch)
                    {
                        inputType = PlayerInputType.Null;
                        return inputType;
                    }

                    // Each axis replaces the result only when its dot product is strictly larger
                    // than the best so far, so the dominant direction wins and ties go to the
                    // earlier axis. Example: delta (0.3, 0.5) gives Up 0.5, Down -0.5, Left -0.3,
                    // Right 0.3, so Up; delta (0.5, 0.5) also gives Up.
                    float f = 0;
                    float tem;

                    tem = Vector3.Dot(moveDeltaPos, Vector3.up);
                    if (tem > f)
                    {
                        f = tem;
                        inputType = PlayerInputType.Up;
                        // Clearing activeInput ends the gesture, so one swipe yields a single
                        // direction even though later Moved and Ended phases still arrive.
                        activeInput = false;
                    }

                    tem = Vector3.Dot(moveDeltaPos, Vector3.down);
                    if (tem > f)
                    {
                        f = tem;
                        inputType = PlayerInputType.Down;
                        activeInput = false;
                    }

                    tem = Vector3.Dot(moveDeltaPos, Vector3.left);
                    if (tem > f)
                    {
                        f = tem;
                        inputType = PlayerInputType.Left;
                        activeInput = false;
                    }

                    tem = Vector3.Dot(moveDeltaPos, Vector3.right);
                    if (tem > f)
                    {
                        f = tem;
                        inputType = PlayerInputType.Right;
                        activeInput = false;
                    }
                }
            }
        }

        return inputType;
    }

    private PlayerInputType MouseInput()
    {
        inputType = PlayerInputType.Null;

        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            activeInput = true;
        }

        if (Input.GetMouseButton(0) && activeInput)
        {

            // The mouse delta is measured in screen pixels from the press position.
            moveDeltaPos = Input.mousePosition - currentPos;
            if (moveDeltaPos.sqrMagnitude < minTouch * minTouch)
            {
                inputType = PlayerInputType.Null;
                return inputType;
            }

            float stand = 0;
            float tem;

            tem = Vector3.Dot(moveDeltaPos, Vector3.up);
            if (tem > stand)
            {
                stand = tem;
                inputType = PlayerInputType.Up;
                activeInput = false;
            }

            tem = Vector3.Dot(moveDeltaPos, Vector3.down);
            if (tem > stand)
            {
                stand = tem;
                inputType = PlayerInputType.Down;
                activeInput = false;
            }

            tem = Vector3.Dot(moveDeltaPos, Vector3.left);
            if (tem > stand)
            {
                stand = tem;
                inputType = PlayerInputType.Left;
                activeInput = false;
            }

            tem = Vector3.Dot(moveDeltaPos, Vector3.right);
            if (tem > stand)
            {
                stand = tem;
                inputType = PlayerInputType.Right;
                activeInput = false;
            }
        }

        // Releasing the button while the gesture is still armed, that is without having moved past
        // minTouch, reports a Click.
        if (Input.GetMouseButtonUp(0))
        {
            if (activeInput)
            {
                inputType = PlayerInputType.Click;
            }

            activeInput = false;
        }

        return inputType;
    }

    private PlayerInputType simulatePlayerInput;

    /// <summary>
    /// Writing queues one input; reading returns it and resets the queue to Null.
    /// </summary>
    public PlayerInputType SimulatePlayerInput
    {
        get
        {
            PlayerInputType input = simulatePlayerInput;
            simulatePlayerInput = PlayerInputType.Null;
            return input;
        }

        set
        {
            simulatePlayerInput = value;
        }
    }

    
    /// <summary>
    /// A call while already locked returns without extending the lock. Otherwise any pending
    /// UnlockInput is cancelled before a new one is scheduled sec seconds later, so at most one is
    /// pending.
    /// </summary>
    public void LockInput(float sec=1)
    {
        if (!isCanTouch)
        {
            return;
        }
        isCanTouch = false;

        if (IsInvoking("UnlockInput"))
        {
            CancelInvoke("UnlockInput");
        }

        Invoke("UnlockInput", sec);
    }

    void UnlockInput()
    {
        isCanTouch = true;
    }
}

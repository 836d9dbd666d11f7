/*
 * Drives the player's Animator by writing named bools, floats and triggers when gameplay code
 * calls its action methods. Init caches the Animator, sets AlwaysAnimate culling and gives every
 * AnimatorStateCallBack behaviour on the controller a reference back to this manager. OnEnable and
 * OnDisable switch the culling mode, so the character keeps animating only while the component is
 * enabled. Show stores a one-shot callback that EnterShowStateCallBack fires once with the chosen
 * blend index and then clears. Jump and Roll also play a sound, and Jump sets the move
 * controller's state directly.
 */
using UnityEngine;

/// <summary>
/// 玩家角色动画播放
/// </summary>
public class AnimatorManager : MonoBehaviour
{
    [HideInInspector]
    public PlayerController playerController;
	[HideInInspector]
    public Animator anim;
    private AnimatorStateInfo animState;
	private CharacterController character;
	//动画情况
	public bool testMode;

	Vector3 moveDelta = Vector3.zero;
	//动画是否为初始阶段
	int loopIndex = 1;
	/// <summary>
	/// Blend value last written to ShowBlend by Show; it is the argument passed to the stored show
	/// callback.
	/// </summary>
	int showindexTemp;

    /// <summary>
    /// Holds at most one pending callback, because Show assigns rather than adds; a new non-null
    /// callback replaces any earlier one.
    /// </summary>
    private event EnterShowCallBackHandler EnterShowCallBack = null;
    public delegate void EnterShowCallBackHandler(int showIndex);

    private void Awake()
    {
        Init();
    }

    void OnEnable()
	{
		anim = GetComponent<Animator>();
		// Awake's Init has already set this mode; it is set again here because OnDisable changes
		// it.
		anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
	}

	void OnDisable()
	{
		anim = GetComponent<Animator>();
		// CullCompletely stops animation evaluation while the renderers are off-screen.
		anim.cullingMode = AnimatorCullingMode.CullCompletely;
	}

    /// <summary>
    /// Passing false only refreshes the Animator reference and culling mode, and skips wiring the
    /// state behaviours.
    /// </summary>
    public void Init(bool initAnimCallBack = true)
    {
        anim = GetComponent<Animator>();
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        if(initAnimCallBack)
        {
            // GetBehaviours returns every instance of this StateMachineBehaviour type on the
            // controller's states, so each one gets the back-reference.
            AnimatorStateCallBack[] callBackArr = anim.GetBehaviours<AnimatorStateCallBack>();
            for (int i = 0; i < callBackArr.Length; i++)
            {
                callBackArr[i].animatorController = this;
            }
        }
    }

    /// <summary>
    /// Write-only; the ground flag lives only in the Animator parameter.
    /// </summary>
    public bool IsGround
    {
        set
        {
            anim.SetBool("IsGround", value);
        }
    }

    //待机
    public void Idle()
    {
        // Clears the bools that Run, Dead and FallDown set, so none of them is left true when the
        // idle trigger fires.
        anim.SetBool("IsStartRun", false);
        anim.SetBool("IsDead", false);
        anim.SetBool("IsFallDown", false);
        anim.SetTrigger("idleTrigger");
       
    }
    //奔跑
    public void Run()
	{
        anim.SetBool("IsStartRun", true);
        anim.SetBool("IsDead", false);
        anim.SetBool("IsFallDown", false);

        
    }
	//向左转弯
	public void TurnLeft()
	{
		anim.SetTrigger("TurnLeftTrigger");
	}
	//向右转弯
	public void TurnRight()
	{
		anim.SetTrigger("TurnRightTrigger");
	}
	//Fly向左转弯
	public void FlyLeft()
	{
		anim.SetTrigger("FlyTurnLeftTrigger");
	}
	//Fly向右转弯
	public void FlyRight()
	{
		anim.SetTrigger("FlyTurnRightTrigger");
	}

	public void Dead(float deadBlend = 0)
	{
        //-1,为对墙碰撞死亡，0-3为被障碍物碰撞死亡，对应1-3
        anim.SetBool("IsDead", true);
        // Clears the fall-down flag so that it is never set together with the dead flag.
        anim.SetBool("IsFallDown", false);
        anim.SetFloat("DeadBlend", deadBlend);
    }

    public void Show(int showIndex = 1, EnterShowCallBackHandler callback = null)
    {
        // Index 2 is not written as a blend value. It makes calls alternate between blends 0 and
        // 1. Every other index is written unchanged.
        anim.SetTrigger("ShowTrigger");
        if (showIndex == 2)
        {
            // Bitwise NOT flips loopIndex between 1 and -2 (~1 is -2, ~-2 is 1). Starting from 1,
            // the first Show(2) gives -2 and blend 1, and the next gives 1 and blend 0.
            loopIndex = ~loopIndex;
            if (loopIndex == 1)
            {
                anim.SetFloat("ShowBlend", 0);
                showindexTemp = 0;
            }
            else
            {
                anim.SetFloat("ShowBlend",1);
                showindexTemp = 1;
            }
        }
        else
        {
            anim.SetFloat("ShowBlend", showIndex);
            showindexTemp = showIndex;
        }

        // A null callback leaves any earlier pending callback in place instead of clearing it.
        if(callback != null)
        {
            EnterShowCallBack = callback;
        }
    }

    public void EnterShowStateCallBack()
    {
        if(EnterShowCallBack != null)
        {
            EnterShowCallBack(showindexTemp);
            // Cleared after the call, so a later state entry does not invoke the same callback
            // again.
            EnterShowCallBack = null;
        }
    }

    //结束跳跃
    public void EndJump()
    {
            IsGround = true;
    }
	//滑铲
    public void Roll(int index = -1)
    {
        // The integer Random.Range excludes its upper bound, so a negative index picks blend 0 or
        // 1; any index of 0 or more is used as given.
        anim.SetFloat("RollBlend", index < 0 ? Random.Range(0, 2) : index);
        anim.SetTrigger("RollTrigger");
		//滑铲声
		AudioManager.Instance.PlaySound(SoundName.Roll);
	}	

	//跳跃
	public void Jump(int index = -1)
	{
        if (index < 0)
        {
            // Picks 0, 1 or 2, because the upper bound is exclusive.
            anim.SetFloat("JumpBlend", Random.Range(0, 3));
        }
        else
        {
            anim.SetFloat("JumpBlend", index);
        }
        anim.SetTrigger("JumpTrigger");
        // Discards a Stop trigger that is set but not yet consumed, so it cannot fire after the
        // jump starts.
        anim.ResetTrigger("StopTrigger");
        anim.SetBool("IsFallDown", false);
        IsGround = false;
		//跳跃声
		AudioManager.Instance.PlaySound(SoundName.Jump);
        // Sets Jump at once instead of waiting for the jump state's OnStateEnter in
        // AnimatorStateCallBack.
        PlayerController.Instance.playerMoveController.playerState = PlayerMoveController.PlayerMoveState.Jump;
    }

    public void Change()
    {
        anim.SetTrigger("ChangeTrigger");
    }

	public void FallDown()
	{
        anim.SetBool("IsFallDown", true);
    }

    public void Stop()
    {
        anim.SetTrigger("StopTrigger");
    }

    public void QuickRoll()
    {
        anim.SetTrigger("QuickRoll");
    }

    public void Win()
    {
        anim.SetTrigger("WinTrigger");
        anim.SetBool("IsDead", false);
        anim.SetBool("IsStartRun", false);
        anim.SetBool("IsFallDown", false);
    }

    public void PreFly()
    {
        anim.SetTrigger("PreFlyTrigger");
        IsGround = false;
    }

    public void LastFly()
    {
        anim.SetTrigger("LastFlyTrigger");
    }
    public void LastFlyToGround()
    {
        anim.SetTrigger("LastFlyToGroundTrigger");
    }

    public void HighToLow()
    {
        // Stays true until HighToLowOnGround clears it.
        anim.SetBool("IsHighToLow", true);
    }

    public void GetProp()
    {
        anim.SetTrigger("GetPropTrigger");
    }

    public void Hurt()
    {
        anim.SetTrigger("HurtTrigger");
    }

    public void EnterSceneRight()
    {
        anim.SetTrigger("EnterSceneRightTrigger");
    }

    public void EnterSceneLeft()
    {
        anim.SetTrigger("EnterSceneLeftTrigger");
    }

    public void HighToLowOnGround()
    {
        anim.SetBool("IsHighToLow", false);
    }

    public void StartUpgradeBuilding()
    {
        anim.SetTrigger("upgradeBuildingStartTrigger");
    }

    public void EndUpgradeBuilding()
    {
        anim.SetTrigger("upgradeBuildingEndTrigger");
    }

    public void Select()
    {

    }

    public void PropUpgrade()
    {
        anim.SetTrigger("propUpgradeTrigger");
    }

    public void DeadWall()
    {
        anim.SetTrigger("deadWallTrigger");
    }

    public void SetSpeed(float speed)
    {
        // Scales playback of every state: 1 is normal speed and 0 freezes the character.
        anim.speed = speed;
    }
}

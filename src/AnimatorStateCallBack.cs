/*
 * Maps Animator state entries to the player's movement state. AnimatorNameDefine holds full state
 * paths in the form layer, optional sub-state-machine, state, for use with
 * AnimatorStateInfo.IsName. AnimatorStateCallBack runs as a behaviour on animator states. When a
 * state is entered, it checks the state against those paths in order and writes
 * PlayerMoveController.playerState. For the upgrade-to-idle state it calls ShowEndCelebrate
 * instead. Its animatorController field is filled in by AnimatorManager.Init.
 */
using UnityEngine;
public class AnimatorNameDefine
{
    /// <summary>
    /// IsName compares against the full path, so these strings must match the controller's layer
    /// and sub-state-machine names exactly, or the branch never matches.
    /// </summary>
    public static readonly string IdleState = "BaseLayer.idle";
    public static readonly string RunState = "BaseLayer.run";
    public static readonly string ShowState = "BaseLayer.show";
    public static readonly string RollState = "BaseLayer.roll";
    public static readonly string QuickRollState = "BaseLayer.quickRoll";
    public static readonly string FlyState = "BaseLayer.fly.fly";
    public static readonly string PreFlyState = "BaseLayer.fly.preFly";
    public static readonly string LastFlyState = "BaseLayer.fly.lastFly";
    public static readonly string JumpState = "BaseLayer.jump";
    public static readonly string JumpDownState = "BaseLayer.jumpDown";
    public static readonly string JumpLandState = "BaseLayer.jumpLand";
    public static readonly string DeadState = "BaseLayer.dead";
    public static readonly string FallDownState = "BaseLayer.fallDown";
    public static readonly string UpgradeToIdle = "BaseLayer.upgrade.upgradeToIdle";
    public static readonly string PropUpgrade = "BaseLayer.propUpgrade";
}
public class AnimatorStateCallBack : StateMachineBehaviour
{
    private PlayerMoveController _playerMove;
    /// <summary>
    /// Looks up the move controller on first use and caches it, so PlayerController.Instance is
    /// only read once a state is entered.
    /// </summary>
    private PlayerMoveController playerMove
    {
        get {
            if (_playerMove == null)
            {
                _playerMove = PlayerController.Instance.playerMoveController;
            }
            return _playerMove;
        }

    }

    [HideInInspector]
    public AnimatorManager animatorController;

    /// <summary>
    /// The first match wins. States with no branch here (idle, show, fly.fly, lastFly, propUpgrade)
    /// leave playerState as it was. Roll and quickRoll both map to Roll. Jump, jumpDown and
    /// jumpLand all map to Jump. Only preFly sets Fly.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName(AnimatorNameDefine.RunState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Run;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.RollState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Roll;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.QuickRollState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Roll;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.PreFlyState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Fly;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.JumpState) || stateInfo.IsName(AnimatorNameDefine.JumpDownState) ||
            stateInfo.IsName(AnimatorNameDefine.JumpLandState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Jump;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.DeadState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Dead;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.FallDownState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.FallDown;
        }
        else if(stateInfo.IsName(AnimatorNameDefine.UpgradeToIdle))
        {
            // This state triggers the celebration only; it does not change playerState.
            CharacterShowManager.Instance.ShowEndCelebrate();
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animatorController == null) return;
    }
}

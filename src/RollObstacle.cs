/*
 * Obstacle the player gets past by sliding. A hit while the player is in the Roll state disables
 * its upper collider and records the slide-through count and time. A hit in any other state falls
 * back to ObstacleBase's handling.
 */
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 滑铲道具
/// </summary>
public class RollObstacle : ObstacleBase
{

	#region 统一的触发接口
	public override void GetItem()
	{
		PlayerMoveController move = PlayerController.Instance.playerMoveController;
		//滑铲状态
		if (move.playerState == PlayerMoveController.PlayerMoveState.Roll)
		{
			// Find with a plain name searches direct children only; the child must be named
			// exactly this, or aboveCollider is null.
			Transform aboveCollider = transform.Find("AboveBoxClider");
			aboveCollider.gameObject.SetActive(false);

			GameData.Instance.TaskSlideThroughObstacle++;
			GameData.Instance.PreTimeGoThroughSlideRoadblocks = GameTime.Instance.RunTime;
		}
		else
        {
			base.GetItem();
        }
	}
	#endregion
}

/*
 * A trigger that switches the player's ladder speed on entry and off on exit. It counts each exit
 * toward the upper-slope task.
 */
using UnityEngine;

/// <summary>
/// 梯子改变速度
/// </summary>
public class LadderChangeSpeed : MonoBehaviour
{
    /// <summary>
    /// A static flag shared by all ladders, so leaving any ladder clears it.
    /// </summary>
    public static bool isLaddering = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The collider itself must carry the PlayerController, but the change goes through the
            // singleton instance.
            if (other.GetComponent<PlayerController>() != null)
            {
                PlayerController.Instance.playerMoveController.LadderSpeed(true);
                isLaddering = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (other.GetComponent<PlayerController>() != null)
            {
                // Each exit counts as one completed climb, so re-entering and leaving again adds
                // another.
                GameData.Instance.TaskUpperSlope += 1;
                PlayerController.Instance.playerMoveController.LadderSpeed(false);
                isLaddering = false;
            }
        }
    }
}

/*
 * Checkpoint prop that, when initialised, spawns a reward drop 2 units toward negative z of
 * itself, special only when the player holds exactly four normal treasures. Collecting it counts a
 * checkpoint pass and raises the speed level in both the move data and the move controller, and
 * recycling returns the drop to its manager.
 */
using UnityEngine;

public class CheckPointProp : PropBase
{
    Transform dropTran;

    public override void InitData(int id)
    {
        base.InitData(id);
        bool isSpecial = SingletonBase<PlayerData>.Instance.GetNormalTreasureCount() == 4;
        dropTran = SingletonBase<DropItemManager>.Instance.DropReward(transform.position - new Vector3(0, 0, 2), isSpecial);
    }

    public override void GetItem()
    {
        // The character reaction is skipped while flying, but the pass count and speed increase
        // still apply.
        if(!SingletonBase<GameData>.Instance.IsAircraft)
        {
            CharacterShowManager.Instance.GetProp();
        }
        SingletonBase<GameData>.Instance.TaskGoThroughCheckPoint++;
        PlayerMoveData.Instance.AddSpeedLevel();
        PlayerController.Instance.playerMoveController.AddSpeedLevel();
    }

    public override void Recycle()
    {
        base.Recycle();
        if (dropTran != null) {
            SingletonBase<DropItemManager>.Instance.Recycle(dropTran);
            // Cleared so a second Recycle on the pooled prop does not hand the same drop back
            // twice.
            dropTran = null;
        }
    }
}

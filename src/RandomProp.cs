/*
 * Prop that, on init, asks DropItemManager to drop a prop at its own position unless the end-fly
 * phase is active. When this prop is recycled, it returns that drop to DropItemManager.
 */
using UnityEngine;

/// <summary>
/// 随机道具（生成掉落道具）
/// </summary>
public class RandomProp : PropBase
{
    Transform dropTran;
    public override void InitData(int id)
    {
        base.InitData(id);

        if (!CreateSectionManager.Instance.isEndFlyTime)
        {
            // dropTran stays null during the end-fly phase, so Recycle has nothing to return.
            dropTran = DropItemManager.Instance.DropProp(transform.position);
        }
    }

    #region 统一的触发接口
    public override void GetItem()
    {

    }
    #endregion

    public override void Recycle()
    {
        base.Recycle();
        if (dropTran != null)
        {
            DropItemManager.Instance.Recycle(dropTran);
            // Cleared so that a second Recycle does not hand back the same drop again.
            dropTran = null;
        }
    }
}

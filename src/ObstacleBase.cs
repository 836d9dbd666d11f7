/*
 * Base for obstacles. On init it shows or hides an optional shadow according to the quality
 * setting. On contact it records the collision time, then either spends the player's shield to
 * clear nearby items or starts the player's death. It can also turn off its above-collider child
 * for 0.3 seconds.
 */
using UnityEngine;

#region 使用说明
//描述：障碍类物体的基类，继承自物品类
#endregion

public class ObstacleBase : ItemBase
{
    public GameObject shadowGO;

    [Header("死亡动作")]
    public DeadAnimType deadType = DeadAnimType.Random;



    /// <summary>
    /// Cached here so the delayed ShowAboveCollider call re-enables the same child that was turned
    /// off.
    /// </summary>
    private Transform above;

    public override void InitData(int id)
    {
        base.InitData(id);
        // The shadow is optional, so obstacles without one skip the quality toggle.
        if (shadowGO != null)
        {
            if (SingletonBase<QualitySetting>.Instance.IsLowQuality)
            {
                shadowGO.SetActive(false);
            }
            else
            {
                shadowGO.SetActive(true);
            }
        }
    }

    public override void GetItem()
    {
        // The collision time is recorded before the branch, so both the shield path and the death
        // path update it.
        SingletonBase<GameData>.Instance.PreTimeCollision = SingletonBase<GameTime>.Instance.RunTime;

        if (SingletonBase<GameData>.Instance.IsProtectShield)
        {
            PlayerController.Instance.playerPropController.EndProtectShield();
            // With a shield, the hit is absorbed: the shield ends, a clear effect plays, and items
            // within 50 of the player's z are removed.
            PlayerCamera.Instance.ShowClearPS();
            // 删除
            CreateSectionManager.Instance.RemoveItemByDistance(PlayerController.Instance.transform.position.z, 50, true);
        }
        else
        {
            // 角色死亡
            PlayerController.Instance.PreDead();
        }
    }

    public void HideAboveColliderForSec()
    {
        above = transform.Find("AboveBoxClider");
        if (above == null)
        {
            return;
        }
        above.gameObject.SetActive(false);
        // Invoke finds the method by name, so renaming ShowAboveCollider would stop the collider
        // from coming back.
        Invoke("ShowAboveCollider", 0.3f);
    }

    void ShowAboveCollider()
    {
        if (above != null)
        {
            above.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 死亡动画类型
    /// </summary>
    public enum DeadAnimType
    {
        Back,
        Screen,
        Drop,
        HitFeet,

        SitDown,

        /// <summary>
        /// This is the default for deadType.
        /// </summary>
        Random //随机


    }
}

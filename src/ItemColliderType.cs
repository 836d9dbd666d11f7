using UnityEngine;


/// <summary>
/// 挂载物品上，给碰撞体增加物品类型
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[ExecuteInEditMode]
public class ItemColliderType : MonoBehaviour
{
    /// <summary>
    /// 碰撞体类型
    /// </summary>
    public enum ColType
    {
        /// <summary>
        /// 可碰撞角色
        /// </summary>
        Front,

        /// <summary>
        /// 可行走的侧边
        /// </summary>
        LeftSide,

        /// <summary>
        /// 可行走的侧边
        /// </summary>
        RightSide,

        /// <summary>
        /// 坡障碍物上方
        /// </summary>
        Above,

        /// <summary>
        /// 坡道上方
        /// </summary>
        RoadAbove,

        /// <summary>
        /// 各种道具的碰撞体，与 RealComponentCollider相互作用
        /// </summary>
        Prop,

        /// <summary>
        /// 判断起跳时判断是否能起跳
        /// </summary>
        JumpCheck
    }

    ColType preType;
    public ColType colType;
    public BoxCollider boxCollider;
}

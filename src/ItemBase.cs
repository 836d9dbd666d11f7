/*
 * Base class for placed, pooled track items, holding an id, a length used for the despawn z, and a
 * handle code looked up from ItemData. On enable it switches off every child collider and
 * subscribes to GameController.updateAction. SetColliderEnable then turns the colliders back on
 * once the player comes within colliderCheckDis, and after that it stops checking. Subclasses
 * override the lifecycle hooks.
 */
using UnityEngine;

/// <summary>
/// 可放置 可摧毁 的物体的基类
/// </summary>
public class ItemBase : MonoBehaviour
{
    public int id;
    public float itemLength;
    public string handleCode;
    [HideInInspector]
    public bool isMoving = false;

    protected Collider[] selfColliders;
    private bool isCheckCollider = false;
    private Transform selfTran;
    public bool isOpenSetCollider=true;
    int checkFrame = -1;
    protected float colliderCheckDis = 14;//检测碰撞体开启的距离

    public virtual float DespawnZ
    {
        get
        {
            // The item counts as passed once its z plus its length is behind, so longer items stay
            // alive longer.
            return transform.position.z + itemLength;
        }
    }

    public virtual void InitData(int id)
    {
        this.id = id;
        handleCode = SingletonBase<ItemData>.Instance.GetHandleCode(this.id);
        isMoving = false;
    }

    public virtual void OnUpdate(float deltaTime) { }
    public virtual void Recycle() { }
    public virtual void GetItem() { }
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    protected void SetColliderEnable(float delta)
    {
        if (!isCheckCollider) return;
        if (selfColliders == null || selfColliders.Length < 1) return;
        // checkFrame starts at -1, so the first call checks straight away (0 % 5). After that,
        // only every fifth call runs the distance test.
        checkFrame++;
        if (checkFrame % 5 != 0) return;
        checkFrame = 0;
        // The squared distance is compared with 14 squared, which is 196, to avoid a square root.
        // Inside that range all colliders are enabled once.
        if ((selfTran.position - PlayerController.Instance.selfTran.position).sqrMagnitude < colliderCheckDis * colliderCheckDis)
        {
            for (int i = 0; i < selfColliders.Length; i++)
            {
                selfColliders[i].enabled = true;
            }
            isCheckCollider = false;
        }
    }

    private void OnEnable()
    {
        if(!isOpenSetCollider)
        {
            return;
        }
        // Colliders are fetched again on each enable because pooled objects are reused. They stay
        // off until the player is near.
        selfColliders = GetComponentsInChildren<Collider>();
        for (int i = 0; i < selfColliders.Length; i++)
        {
            selfColliders[i].enabled = false;
        }
        isCheckCollider = true;
        checkFrame = -1;
        selfTran = transform;
        GameController.Instance.updateAction += SetColliderEnable;
    }

    private void OnDisable()
    {
        if (!isOpenSetCollider)
        {
            return;
        }
        // Unsubscribing keeps disabled pooled items out of the per-frame update list.
        GameController.Instance.updateAction -= SetColliderEnable;
    }
}

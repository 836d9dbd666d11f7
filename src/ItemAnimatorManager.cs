/*
 * Wraps the object's Animator: it switches culling with the enabled state and exposes trigger and
 * speed calls.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ItemAnimatorManager : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        // While enabled, the Animator keeps running even when the object is off screen.
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    private void OnEnable()
    {
        // The Animator is fetched again so the cached reference is set whichever callback runs
        // first.
        anim = GetComponent<Animator>();
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    private void OnDisable()
    {
        anim = GetComponent<Animator>();
        // While disabled, the animator is fully culled.
        anim.cullingMode = AnimatorCullingMode.CullCompletely;
    }

    public void Idle()
    {
        // The trigger names must match parameters in the Animator controller.
        anim.SetTrigger("IdleTrigger");
    }

    public void FallDown()
    {
        anim.SetTrigger("FallDownTrigger");
    }

    public void Move()
    {
        anim.SetTrigger("MoveTrigger");
    }

    public void SetSpeed(float speed)
    {
        // 1 is normal speed and 0 freezes playback.
        anim.speed = speed;
    }
}

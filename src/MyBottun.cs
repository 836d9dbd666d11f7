/*
 * A Button that shrinks while pressed and grows back on release. OnEnable records the rest scale.
 * Pointer down and re-entry while held aim at rest scale times 0.9, while release and exit while
 * held aim back at rest. A single ScaleTween coroutine lerps between the start and target fields
 * each frame, so later pointer events only retarget it and start no second coroutine. A
 * tweenDuration of zero or less skips the coroutine and sets the scale at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;

public class MyBottun : Button
{
    private float onDownScale = 0.9f;
    public float tweenDuration = 0.1f;
    public bool canButtonBeHeldDown = true;
    private Vector3 tweenTargetScale = Vector3.one;
    private Vector3 tweenStartingScale = Vector3.one;
    /// <summary>
    /// Rest scale captured on each enable; both the press and release targets derive from it.
    /// </summary>
    private Vector3 onUpScale;
    [SerializeField]
    private bool useOnReleaseInsteadOfOnUp;
    /// <summary>
    /// Keeps a second ScaleTween coroutine from starting while one runs; cleared when the loop
    /// finishes.
    /// </summary>
    private bool internalTweenInProgress = false;
    private float tweenTimeElapsed = 0f;

    /// <summary>
    /// Set on press and cleared on release, so exit and enter only change the scale during a press
    /// that started on this button.
    /// </summary>
    private bool isDown;
    public bool UseOnReleaseInsteadOfOnUp { get { return useOnReleaseInsteadOfOnUp; } }

    protected override void OnEnable()
    {
        base.OnEnable();
        // A tween cut short by a disable left a partial scale: back to rest before it is re-read.
        if (internalTweenInProgress)
        {
            transform.localScale = onUpScale;
        }
        internalTweenInProgress = false;
        tweenTimeElapsed = 0f;
        onUpScale = transform.localScale;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        isDown = true;

        if (tweenDuration <= 0f)
        {
            transform.localScale = onUpScale * onDownScale;
        }
        else
        {
            // Snaps to rest before tweening down, so every press runs the full path from rest to
            // 0.9 of it; for example, a rest scale of 2 shrinks from 2 to 1.8.
            transform.localScale = onUpScale;
            tweenTargetScale = onUpScale * onDownScale;
            tweenStartingScale = transform.localScale;

            if (!internalTweenInProgress)
            {
                StartCoroutine(ScaleTween());
                internalTweenInProgress = true;
            }
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        if (tweenDuration <= 0f)
        {
            transform.localScale = onUpScale;
        }
        else
        {
            tweenTargetScale = onUpScale;
            tweenStartingScale = transform.localScale;

            // If a press tween is still running, it is only retargeted. The loop reads the new
            // start and target on its next frame but keeps its elapsed time, so the release
            // finishes within what remains of the press's duration.
            if (!internalTweenInProgress)
            {
                StartCoroutine(ScaleTween());
                internalTweenInProgress = true;
            }
        }

        // Cleared last; from here exit and enter leave the scale alone.
        isDown = false;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        if (!isDown)
        {
            return;
        }
        else
        {
            if (tweenDuration <= 0f)
            {
                transform.localScale = onUpScale;
            }
            else
            {
                tweenTargetScale = onUpScale;
                tweenStartingScale = transform.localScale;

                if (!internalTweenInProgress)
                {
                    StartCoroutine(ScaleTween());
                    internalTweenInProgress = true;
                }
            }
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        if (!isDown)
        {
            return;
        }
        else
        {
            if (tweenDuration <= 0f)
            {
                transform.localScale = onUpScale * onDownScale;
            }
            else
            {
                transform.localScale = onUpScale;
                tweenTargetScale = onUpScale * onDownScale;
                tweenStartingScale = transform.localScale;

                if (!internalTweenInProgress)
                {
                    StartCoroutine(ScaleTween());
                    internalTweenInProgress = true;
                }
            }
        }
    }

    IEnumerator ScaleTween()
    {
        tweenTimeElapsed = 0f;

        while (tweenTimeElapsed < tweenDuration)
        {
            // The fraction runs from 0 toward 1: with a 0.1 s duration and 0.02 s frames the lerp
            // points are 0, 0.2, 0.4 and so on until the loop exits and the target is set exactly.
            transform.localScale = Vector3.Lerp(tweenStartingScale, tweenTargetScale, (tweenTimeElapsed / tweenDuration));
            yield return null;
            tweenTimeElapsed += Time.deltaTime;
        }
        transform.localScale = tweenTargetScale;
        internalTweenInProgress = false;

        // If the tween is completed and the button may not be held down,
        // scale back up in another tween so the state does not stay pressed.
        if (!canButtonBeHeldDown)
        {

            if (tweenDuration <= 0f)
            {
                transform.localScale = onUpScale;
            }
            else
            {
                tweenTargetScale = onUpScale;
                tweenStartingScale = transform.localScale;
                StartCoroutine(ScaleTween());
                internalTweenInProgress = true;
            }
        }
    }

    public void InternalSetUseOnReleaseInsteadOfOnUp(bool state)
    {
        useOnReleaseInsteadOfOnUp = state;
    }
}

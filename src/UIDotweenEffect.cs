/*
 * Drives one Move or Scale tween on a RectTransform between startValue and endValue. OnEnable
 * snaps the target to startValue, DotweenEffectPlay tweens to endValue after delayTime, and
 * DotweenEffectRewind tweens back to startValue and then fires a one-shot callback stored in
 * TweenComplateEvent. With the low-quality setting both calls jump straight to their end value,
 * and rewind still fires the callback. OnDisable and each new tweening call kill running tweens on
 * the target first.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class UIDotweenEffect : MonoBehaviour
{
    public RectTransform tweenRectTransform;
    public TweenEffectType effectType;

    [Space(10)]
    public Vector3 startValue = Vector3.zero;
    public Vector3 endValue = Vector3.zero;
    public float useTime;
    public Ease easeType;
    public Ease remindEaseType;
    public LoopType loopType;
    public int loopCount;
    /// <summary>
    /// Scales the rewind duration: useTime 0.4 with useTimeRate 0.5 rewinds in 0.2 s.
    /// </summary>
    public float useTimeRate = 1;
    public float delayTime = 0.2f;

    public delegate void TweenComplateEventHandler();

    /// <summary>
    /// Holds at most one callback; only a non-null argument to DotweenEffectRewind replaces it, and
    /// it is cleared after it runs.
    /// </summary>
    private event TweenComplateEventHandler TweenComplateEvent;

    private void OnEnable()
    {
        if (tweenRectTransform == null)
        {
            tweenRectTransform = GetComponent<RectTransform>();
        }

        InitEffect();
    }

    private void OnDisable()
    {
        if (tweenRectTransform == null)
        {
            tweenRectTransform = GetComponent<RectTransform>();
        }

        tweenRectTransform.DOKill();
    }

    private void InitEffect()
    {
        tweenRectTransform.DOKill();

        // A zero or negative useTime leaves the target where it is instead of snapping it to
        // startValue.
        if (useTime <= 0)
        {
            return;
        }

        switch (effectType)
        {
            case TweenEffectType.Move:
                tweenRectTransform.localPosition = startValue;
                break;
            case TweenEffectType.Scale:
                tweenRectTransform.localScale = startValue;
                break;
        }
    }

    public void DotweenEffectPlay()
    {
        if (QualitySetting.Instance.IsLowQuality)
        {
            if (effectType == TweenEffectType.Move)
            {
                tweenRectTransform.localPosition = endValue;
            }
            else if (effectType == TweenEffectType.Scale)
            {
                tweenRectTransform.localScale = endValue;
            }
            return;
        }

        tweenRectTransform.DOKill();

        if (useTime <= 0)
        {
            return;
        }

        switch (effectType)
        {
            case TweenEffectType.Move:
                // DOTween treats a loopCount of -1 as endless looping.
                tweenRectTransform.DOLocalMove(endValue, useTime).SetEase(easeType).SetLoops(loopCount, loopType).SetDelay(delayTime);
                break;

            case TweenEffectType.Scale:
                tweenRectTransform.DOScale(endValue, useTime).SetEase(easeType).SetLoops(loopCount, loopType).SetDelay(delayTime);
                break;
        }
    }

    public void DotweenEffectRewind(TweenComplateEventHandler e = null)
    {
        if (e != null)
        {
            TweenComplateEvent = e;
        }

        if (QualitySetting.Instance.IsLowQuality)
        {
            if (effectType == TweenEffectType.Move)
            {
                tweenRectTransform.localPosition = startValue;
            }
            else if (effectType == TweenEffectType.Scale)
            {
                tweenRectTransform.localScale = startValue;
            }

            EventHandler();
            return;
        }

        tweenRectTransform.DOKill();

        if (useTime <= 0)
        {
            // With no tween, the stored callback is invoked at once.
            EventHandler();
            return;
        }

        // The fallback is written back, so later rewinds keep this ease even if easeType changes
        // afterward.
        if (remindEaseType == Ease.Unset)
        {
            remindEaseType = easeType;
        }

        switch (effectType)
        {
            case TweenEffectType.Move:
                // OnComplete runs after all loops, so with endless loops the stored callback never
                // fires.
                tweenRectTransform.DOLocalMove(startValue, useTime * useTimeRate).SetEase(remindEaseType).SetLoops(loopCount, loopType).OnComplete(EventHandler);
                break;
            case TweenEffectType.Scale:
                tweenRectTransform.DOScale(startValue, useTime * useTimeRate).SetEase(remindEaseType).SetLoops(loopCount, loopType).OnComplete(EventHandler);
                break;
        }
    }

    public void EventHandler()
    {
        if (TweenComplateEvent != null)
        {
            // StartCoroutine runs the coroutine up to its first yield at once, so the callback is
            // invoked within this call.
            StartCoroutine(EventHandlerIE());
        }
    }

    private IEnumerator EventHandlerIE()
    {
        TweenComplateEvent();
        // Cleared after the call, so each stored callback fires once.
        TweenComplateEvent = null;

        yield return null;
    }

    /// <summary>
    /// Unity also calls a method with this name in the editor when the component is added or reset,
    /// before any target is assigned; then it does nothing.
    /// </summary>
    public void Reset()
    {
        if (tweenRectTransform == null)
        {
            return;
        }
        // Kills tweens and snaps to startValue without firing the stored callback.
        tweenRectTransform.DOKill();

        switch (effectType)
        {
            case TweenEffectType.Move:
                tweenRectTransform.localPosition = startValue;
                break;
            case TweenEffectType.Scale:
                tweenRectTransform.localScale = startValue;
                break;
        }
    }
}

/*
 * Stretches a RectTransform's width or height between minLength and maxLength by a 0 to 1
 * progress; Init must run first to cache the RectTransform.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public enum StretchType
    {
        Width,
        Height
    }

    public int minLength;
    public int maxLength;
    public StretchType stretchType;

    private RectTransform m_RectTransform;

    public void Init()
    {
        m_RectTransform = GetComponent<RectTransform>();
    }

    public void SetProgress(float value)
    {
        // Equal or reversed bounds only log a warning; the size is left unchanged.
        if (maxLength <= minLength)
        {
            Debug.LogWarning("ProgressBar maxLength less than minLength");
            return;
        }

        float progress = Mathf.Clamp01(value);
        if (stretchType == StretchType.Width)
        {
            // Linear map: with min 20 and max 220, a value of 0.5 gives 0.5 * 200 + 20 = 120, and
            // 1.5 clamps to 1, giving 220.
            float currentLength = progress * (maxLength - minLength) + minLength;
            m_RectTransform.sizeDelta = new Vector2(currentLength, m_RectTransform.sizeDelta.y);
        }
        else if (stretchType == StretchType.Height)
        {
            float currentLength = progress * (maxLength - minLength) + minLength;
            m_RectTransform.sizeDelta = new Vector2(m_RectTransform.sizeDelta.x, currentLength);
        }
    }
}

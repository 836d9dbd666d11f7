/*
 * Sets the assigned Image's fill amount, clamping the value into 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFillAmount : MonoBehaviour
{
    public Image image;

    public void SetFillAmount(float value)
    {
        image.fillAmount = Mathf.Clamp01(value);
    }
}

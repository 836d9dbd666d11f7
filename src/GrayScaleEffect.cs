/*
 * Singleton switch for a Grayscale image effect set in the inspector. Init turns it off, and the
 * two methods toggle its enabled flag.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class GrayScaleEffect : MonoBehaviour
{
    public static GrayScaleEffect Instance;
    public Grayscale grayscale;// 灰色滤镜
    void Awake()
    {
        Instance = this;
    }
	public void Init () {
        TurnOffGrayScale();
	}
	/// <summary>
	/// 打开灰度滤镜
	/// </summary>
    public void TurnOnGrayScale()
    {
        grayscale.enabled = true;
    }
	/// <summary>
	/// 关闭灰度滤镜
	/// </summary>
    public void TurnOffGrayScale()
    {
        grayscale.enabled = false;
    }
}

/*
 * Drives Unity's global fog from a scene type and a device quality level. One component registers
 * itself as Instance in Awake. ChangeFog looks up the first FogConfigure in the inspector-filled
 * array that matches both values. It then applies that entry's color and start and end distances,
 * either at once or as DOTween tweens over three seconds. curFogSceneType remembers the last scene
 * type applied, so a repeated request does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class FogController : MonoBehaviour {

	public static FogController Instance;

	[SerializeField]
	public SceneType curFogSceneType = SceneType.Null;

	public FogConfigure[] fogConfigures;
	void Awake()
	{
		Instance = this;
	}

	public void ChangeFog(DeviceQualityLevel level,SceneType type, bool IsAnim = false)
	{
		// Null turns fog off and is recorded as the current type, so the next real scene type is
		// never skipped as a repeat.
		if(type == SceneType.Null)
		{
			RenderSettings.fog = false;
			curFogSceneType = type;
			return;
		}

		// Only the scene type is compared, so a call that changes only the quality level returns
		// here without applying its settings.
		if(curFogSceneType == type)
			return;

		curFogSceneType = type;
		RenderSettings.fog = true;
		FogConfigure config = null;
		for(var i = 0 ; i < fogConfigures.Length;i++)
		{
			if(level == fogConfigures[i].deviceQualityLevel
				&& type == fogConfigures[i].fogSceneType)
			{
				config = fogConfigures[i];
				break;
			}
		}

		if(config == null){
			Debug.LogError("Doesn't has " + type.ToString() + " Configure!");
			return;
		}

		if (IsAnim)
        {
			DOTween.To(() => { return (DG.Tweening.Core.Surrogates.ColorWrapper)RenderSettings.fogColor; }, x => RenderSettings.fogColor = x, config.fogColor, 3.0f);
			DOTween.To(() => RenderSettings.fogStartDistance, x => RenderSettings.fogStartDistance = x, config.fogStart, 3.0f);
			DOTween.To(() => RenderSettings.fogEndDistance, x => RenderSettings.fogEndDistance = x, config.fogEnd, 3.0f);
		}
        else
        {
			RenderSettings.fogColor = config.fogColor;
			RenderSettings.fogStartDistance = config.fogStart;
			RenderSettings.fogEndDistance = config.fogEnd;
        }	
	}
}

/// <summary>
/// 雾效的配置
/// </summary>
[System.Serializable]
public class FogConfigure
{
	/// <summary>
	/// 对应的画质
	/// </summary>
	public DeviceQualityLevel deviceQualityLevel;

	/// <summary>
	/// 对应的场景
	/// </summary>
	public SceneType fogSceneType = SceneType.Null;

	/// <summary>
	/// 雾的颜色
	/// </summary>
	public Color fogColor;

	/// <summary>
	/// 雾开始的位置
	/// </summary>
	public float fogStart;
	
	/// <summary>
	/// 雾结束的位置
	/// </summary>
	public float fogEnd;
}

/*
 * Obstacle whose optional light particle system is active only under the high-quality setting,
 * checked on every init.
 */
using UnityEngine;

public class RoadLightObs : ObstacleBase
{

	#region 统一的初始化接口
	public ParticleSystem lightPS;
	public override void InitData(int id)
	{
		base.InitData(id);
		if (lightPS != null)
		{
			lightPS.gameObject.SetActive(QualitySetting.Instance.IsHighQuality);
		}
	}
	#endregion
}

/*
 * Prop whose pickup switches the scene curve to the City scene type through
 * GameMaterialsController.
 */
using UnityEngine;

public class SceneCurveProp : PropBase
{

	#region 统一的触发接口
	public override void GetItem()
	{
        GameMaterialsController.Instance.ChangeCurve(SceneType.City, true);
	}
	#endregion
}

/*
 * Prop that, on init, spawns a SceneCurveProp from the "ItemPool" pool 30 units behind itself on z
 * and resets its light tint's alpha to 0.5. On pickup it sets the sky to index 0 and fades that
 * alpha to 0 over one second. Recycle despawns the spawned curve prop.
 */
using PathologicalGames;
using UnityEngine;
using DG.Tweening;

public class WhiteScreenProp : PropBase
{
	public MeshRenderer lightMeshRenderer;
    Vector4 lightColor;

    Transform curveTran;
    SpawnPool itemPool;
	#region 统一的初始化接口
	public override void InitData(int id)
	{
		base.InitData(id);
        lightColor = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
        // sharedMaterial is the material asset itself, so this reset and the fade apply to every
        // renderer that shares it. Resetting on each init undoes the previous fade.
        lightMeshRenderer.sharedMaterial.SetColor("_TintColor", lightColor);
        itemPool = PoolManager.Pools["ItemPool"];
        curveTran = itemPool.Spawn("SceneCurveProp");
        curveTran.position = transform.position - new Vector3(0, 0, 30);
        curveTran.gameObject.SetActive(true);
        colliderCheckDis = 30;
    }
	#endregion

	#region 统一的触发接口
	public override void GetItem()
	{
        MainBgController.Instance.SetSkyBg(0,true);
        // The tween changes only the lightColor field, so OnUpdate pushes each step to the
        // material.
        DOTween.To(() => lightColor, x => lightColor = x, new Vector4(0.5f,0.5f,0.5f,0), 1).OnUpdate(()=> {
            lightMeshRenderer.sharedMaterial.SetColor("_TintColor", lightColor);
        });
    }
	#endregion

	public override void Recycle()
	{
		base.Recycle();
		if (curveTran != null)
		{
			itemPool.Despawn(curveTran);
			// Cleared so that a repeated Recycle does not despawn the same transform twice.
			curveTran = null;
		}
	}
}

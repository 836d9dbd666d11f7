/*
 * Base for collectible props. After ItemBase initialisation it turns the optional particle object
 * off under the low-quality setting and on otherwise. Its GetItem does nothing, so subclasses
 * supply the pickup effect.
 */
using PathologicalGames;
using UnityEngine;

public class PropBase : ItemBase
{
    public GameObject particleGO;
	#region 统一的初始化接口
	public override void InitData(int id)
	{

		base.InitData(id);

        // A prop with no particle object skips the quality toggle.
        if(particleGO != null)
        {
            if (QualitySetting.Instance.IsLowQuality)
            {
                particleGO.SetActive(false);
            }
            else
            {
                particleGO.SetActive(true);
            }
        }
	}
	#endregion

	#region 统一的触发接口
	public override void GetItem()
	{
	}
	#endregion
}

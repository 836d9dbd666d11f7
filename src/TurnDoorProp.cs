/*
 * Transfer door between scenes. On init it asks TurnDoorManager for the next scene type by
 * priority. It hides itself if the type is Null; otherwise it preloads that scene's resources and
 * shows only the matching logo. On pickup it counts the pass and updates the priority. It plays
 * the transfer effect and space, switches the curve and sky to that scene, clears items except the
 * current road, then hides.
 */
using UnityEngine;

/// <summary>
/// 切换场景转场门(场景优先级由 SceneData>TurnDoor 决定,权重越高优先级越高,例如SceneData 为大象, TurnDoor 为 草地, 会由大象->草地)
/// </summary>
public class TurnDoorProp : ObstacleBase
{
    SceneType sceneType;
    public GameObject[] sceneLogoArr;
    #region 统一的初始化接口
    public override void InitData(int id)
    {
        base.InitData(id);

        //先根据优先级获取场景类型
        sceneType = TurnDoorManager.Instance.GetSceneTypeByPriority();
        if (sceneType == SceneType.Null)
        {
            gameObject.SetActive(false);
            return;
        }
        //物体被触发前尽量提前加载下一场景
        ResourcesLoadManager.Instance.PreLoadResoureces(sceneType);

        //设置不同场景 的logo
        int order = (int)sceneType - 1;
        // The logo index is the scene type's value minus 1. For example, a type with value 3 shows
        // sceneLogoArr[2] and hides all the others.
        for (int i = 0; i < sceneLogoArr.Length; i++)
        {
            sceneLogoArr[i].SetActive(i == order);
        }
    }
    #endregion

    #region 统一的触发接口
    public override void GetItem()
    {
        GameData.Instance.TaskEnterTransferGate++;

        //确定场景优先级
        TurnDoorManager.Instance.SetPriorityBySceneType(sceneType);

        //显示transfer特效
        PlayerCamera.Instance.ShowTurnDoorPS();

        //显示transfer space
        SpaceController.Instance.Show();

        //场景切换
        GameMaterialsController.Instance.ChangeCurve(sceneType, false);

        //天空材质切换
        MainBgController.Instance.SetSkyBg((int)sceneType, true);

        //清除所有道具
        CreateSectionManager.Instance.ClearAllWithoutCurRoad(transform.position.z, sceneType);

		Hide();
    }
	#endregion
}

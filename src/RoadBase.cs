using UnityEngine;

/// <summary>
/// 地形的母类，主要用于脚本判断该对象是否是地形
/// </summary>
public class RoadBase : MonoBehaviour
{
	/// <summary>
	/// 本类对象的编号
	/// </summary>
	public int roadId;

	/// <summary>
	/// 开始场景类型
	/// </summary>
	public SceneType startSceneType;

	/// <summary>
	/// 结束场景类型
	/// </summary>
	public SceneType endSceneType;

	/// <summary>
	/// 地形的类型
	/// </summary>
	public RoadType roadType;

	/// <summary>
	/// 起始点
	/// </summary>
	public Transform startPointTran;

	/// <summary>
	/// 结束点
	/// </summary>
	public Transform endPointTran;

	public virtual void Init(int Id)
	{
		roadId = Id;
		
		if (startPointTran == null)
		{
			startPointTran = transform.Find("StartPoint");
		}
		if (endPointTran == null)
		{
			endPointTran = transform.Find("EndPoint");
		}
	}
}

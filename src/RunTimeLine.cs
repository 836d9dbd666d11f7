using UnityEngine;

/// <summary>
/// 路段中跑步数据
/// </summary>
public class RunTimeLine : MonoBehaviour 
{

}

using TFrameWork;
using UnityEngine;

public class CommonObs : ObstacleBase
{
}

/*
 * An obstacle that runs the base initialization and does nothing each frame.
 */
using UnityEngine;

public class FallDownObs : ObstacleBase
{
    public override void InitData(int id)
    {
        base.InitData(id);
    }

    public override void OnUpdate(float deltaTime)
    {
    }
}

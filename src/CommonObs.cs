/*
 * Adds nothing to ObstacleBase, so it behaves exactly as the base class defines.
 */
using UnityEngine;

public class CommonObs : ObstacleBase
{
}

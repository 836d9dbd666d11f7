/*
 * Uses the base level switching unchanged, with no extra animation.
 */
using UnityEngine;

public class JackBuildingItem2 : Building3DItemBase
{
}

// Stand-in for ShaderIndependentGlow (image effect): no renderer, so it only keeps whether the glow is on.
using UnityEngine;

public class ShaderIndependentGlow : MonoBehaviour
{
    public bool TurnOnEffect;
}

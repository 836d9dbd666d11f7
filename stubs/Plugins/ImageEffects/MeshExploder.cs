// Stand-in for MeshExploder (mesh effect): no renderer, so exploding the mesh into flying pieces shows nothing.
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
    public void Explode()
    {
    }
}

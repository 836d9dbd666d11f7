using System.Collections;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Plays one-off effects in the scene from the ParticlePool.
/// </summary>
public class SceneParticleController : MonoBehaviour
{
    public static SceneParticleController Instance;

    private SpawnPool particlePool;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        particlePool = PoolManager.Pools["ParticlePool"];
    }

    /// <summary>
    /// Spawns the named effect at pos under the follow transform, so it moves with it, and
    /// despawns it after lifeTime seconds.
    /// </summary>
    public void PlayParticle(string particleName, Vector3 pos, float lifeTime, Transform follow)
    {
        Transform particleTran = particlePool.Spawn(particleName, follow);
        particleTran.position = pos;
        particleTran.gameObject.SetActive(true);
        StartCoroutine(IEDespawn(particleTran, lifeTime));
    }

    private IEnumerator IEDespawn(Transform particleTran, float lifeTime)
    {
        yield return new WaitForSeconds(lifeTime);
        // Back under the pool, so it no longer follows and a later spawn finds it there.
        particleTran.parent = particlePool.transform;
        particlePool.Despawn(particleTran);
    }
}

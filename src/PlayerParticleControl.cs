/*
 * Spawns and despawns the player's dizziness and shield particle effects from the pool named
 * "ParticlePool", keeping at most one instance of each. ShowParticle spawns an effect, reparents
 * it, zeroes its local pose and plays it. HideParticle returns the effect to the pool and clears
 * its reference so it can be shown again. Both methods use the pool fetched in Start, so Start
 * must run first.
 */
using UnityEngine;
using PathologicalGames;

public class PlayerParticleControl : MonoBehaviour {

	public enum PlayerParticleType{
		Shield,
		Dizziness,
		Magnet
	}

	//粒子池
	private SpawnPool particlePool;

	//保护罩
	private Transform shieldTran;
	//眩晕
	private Transform dizziTran;

	// Use this for initialization
	void Start () {
		particlePool = PoolManager.Pools["ParticlePool"];
	}


	public void ShowParticle(PlayerParticleType pType, float waitTime = 0, Transform parent = null){
		switch (pType) {
		case PlayerParticleType.Dizziness:
			// An effect is already showing, so a repeat call does nothing until HideParticle
			// clears the reference.
			if (dizziTran != null) {
				return;
			}
			dizziTran = particlePool.Spawn("FX_xuanyun01", transform.parent);
			dizziTran.parent = CharacterShowManager.Instance.GetCurRoleXuanYunTran();
			dizziTran.localPosition = Vector3.zero;
			dizziTran.localRotation = Quaternion.identity;
			dizziTran.gameObject.SetActive(true);
			dizziTran.GetComponent<ParticleSystem>().Play();
			break;

		case PlayerParticleType.Shield:
			if (shieldTran != null) {
				return;
			}

			shieldTran = particlePool.Spawn("FX_hudun01", transform.parent);
			// The shield follows the caller-supplied parent, and a null parent leaves it at the
			// scene root.
			shieldTran.parent = parent;
			shieldTran.localPosition = Vector3.zero;
			shieldTran.localRotation = Quaternion.identity;
			shieldTran.gameObject.SetActive(true);
			shieldTran.GetComponent<ParticleSystem>().Play();
			break;
		}
	}

	public void HideParticle(PlayerParticleType pType){
        switch (pType)
        {
            case PlayerParticleType.Dizziness:
			if (dizziTran == null) {
				return;
			}
			particlePool.Despawn(dizziTran);
			// Moving it under the pool's transform after despawn takes it out of the player's
			// hierarchy.
			dizziTran.parent = particlePool.transform;
			dizziTran = null;
                break;

            case PlayerParticleType.Shield:
			if (shieldTran == null) {
				return;
			}
			particlePool.Despawn(shieldTran);
			shieldTran.parent = particlePool.transform;
			shieldTran = null;
                break;
        }
	}

}

// Stand-in for PathologicalGames.SpawnPool (pool plug-in): spawns instances of prefabs by name, reusing
// despawned ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        /// <summary>
        /// The name in PoolManager.Pools; the GameObject's name when empty.
        /// </summary>
        public string poolName = "";

        /// <summary>
        /// Cull settings for the prefab pools that resources loading adds.
        /// </summary>
        public int resCullAbove = 1;
        public int resCullDelay = 30;
        public int resCullMaxPerPass = 1;

        /// <summary>
        /// The prefab pools set on the pool (created by PoolManager.Init).
        /// </summary>
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

        /// <summary>
        /// The pooled prefabs by name.
        /// </summary>
        public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name;
            }

            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
            {
                PoolManager.Pools.Remove(poolName);
            }
        }

        internal void Init()
        {
            foreach (PrefabPool prefabPool in new List<PrefabPool>(_perPrefabPoolOptions))
            {
                if (prefabPool.prefab != null)
                {
                    CreatePrefabPool(prefabPool);
                }
            }
        }

        /// <summary>
        /// Adds a prefab to the pool (nothing when one of that name is pooled already) and preloads
        /// preloadAmount inactive instances.
        /// </summary>
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            string prefabName = prefabPool.prefab.name;
            if (prefabs.ContainsKey(prefabName))
            {
                return;
            }

            prefabs.Add(prefabName, prefabPool.prefab);
            prefabPools.Add(prefabName, prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform inst = NewInstance(prefabPool);
                inst.gameObject.SetActive(false);
                prefabPool.despawned.Add(inst);
            }
        }

        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabName, null);
        }

        /// <summary>
        /// Returns an active instance of the named prefab, a despawned one if there is one, else a new one,
        /// placed where the prefab is and put under parent (the pool when null), keeping its world place.
        /// </summary>
        public Transform Spawn(string prefabName, Transform parent)
        {
            PrefabPool prefabPool;
            if (!prefabPools.TryGetValue(prefabName, out prefabPool))
            {
                Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
                return null;
            }

            Transform inst;
            if (prefabPool.despawned.Count > 0)
            {
                inst = prefabPool.despawned[prefabPool.despawned.Count - 1];
                prefabPool.despawned.RemoveAt(prefabPool.despawned.Count - 1);
            }
            else
            {
                inst = NewInstance(prefabPool);
            }

            inst.position = prefabPool.prefab.position;
            inst.rotation = prefabPool.prefab.rotation;
            inst.parent = parent != null ? parent : transform;
            prefabPool.spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        /// <summary>
        /// Deactivates a spawned instance and keeps it for the next Spawn of its prefab.
        /// </summary>
        public void Despawn(Transform instance)
        {
            foreach (PrefabPool prefabPool in prefabPools.Values)
            {
                if (prefabPool.spawned.Remove(instance))
                {
                    prefabPool.despawned.Add(instance);
                    instance.gameObject.SetActive(false);
                    return;
                }

                if (prefabPool.despawned.Contains(instance))
                {
                    return;
                }
            }

            Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
        }

        /// <summary>
        /// Destroys every instance of the named prefab and drops the prefab from the pool.
        /// </summary>
        public void RemovePrefabPoolAndResources(string prefabName)
        {
            PrefabPool prefabPool;
            if (!prefabPools.TryGetValue(prefabName, out prefabPool))
            {
                return;
            }

            foreach (Transform inst in prefabPool.spawned)
            {
                Destroy(inst.gameObject);
            }

            foreach (Transform inst in prefabPool.despawned)
            {
                Destroy(inst.gameObject);
            }

            prefabPools.Remove(prefabName);
            prefabs.Remove(prefabName);
            _perPrefabPoolOptions.Remove(prefabPool);
        }

        // A new instance under the pool, its clone name numbered within its prefab ("Coin(Clone)001").
        Transform NewInstance(PrefabPool prefabPool)
        {
            int number = prefabPool.spawned.Count + prefabPool.despawned.Count + 1;
            Transform inst = Instantiate(prefabPool.prefab);
            inst.name += number.ToString("#000");
            inst.parent = transform;
            return inst;
        }
    }
}

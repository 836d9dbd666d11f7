/*
 * Replaces the prefabs of the SpawnPool on the same object with copies loaded from an asset
 * bundle, so that later spawns use the bundle's versions. At Awake it asks ResourcesManager for
 * the bundle and for the short names of its prefabs. It matches each name to a pool entry by its
 * lower-cased prefab name and swaps in the loaded prefab. If the bundle cannot be loaded, the pool
 * is left unchanged.
 */
using UnityEngine;
using System;
using PathologicalGames;

namespace BundleHotFix
{
    [RequireComponent(typeof(SpawnPool))]
    public class PoolResourceReplace : MonoBehaviour
    {
        /// <summary>
        /// Bundle file name, used as the ResourcesManager cache key.
        /// </summary>
        public string useAssetBundleName;
        SpawnPool pool;
        
        void Awake()
        {
            AssetBundle bundle = SingletonBase<ResourcesManager>.Instance.GetAssetBundle(useAssetBundleName);
            if (bundle == null)
            {
                return;
            }

            pool = GetComponent<SpawnPool>();
            string[] prefabNames = SingletonBase<ResourcesManager>.Instance.GetAllPrefabNameInBundle(useAssetBundleName);

            foreach (string singlePrefabName in prefabNames)
            {
                // Bundle prefabs that no pool entry uses are skipped.
                PrefabPool perpool = GetPrefabPoolByName(singlePrefabName);
                if (perpool == null)
                {
                    continue;
                }

                // Loads by short name plus extension, e.g. "enemy" becomes "enemy.prefab"; if the
                // asset is not a GameObject, the pool keeps its original prefab.
                UnityEngine.Object bundleItem = bundle.LoadAsset(singlePrefabName + ".prefab");
                GameObject itemRef = bundleItem as GameObject;
                
                if (itemRef != null)
                {
                    perpool.prefab = itemRef.transform;
                    Debug.Log("Replace " + singlePrefabName + " in pool " + pool.poolName);
                }
            }
        }

        PrefabPool GetPrefabPoolByName(string name)
        {
            int poolListCount = pool._perPrefabPoolOptions.Count;
            for (int i = 0; i < poolListCount; i++)
            {
                PrefabPool perpool = pool._perPrefabPoolOptions[i];
                // Pools without a prefab are skipped, and the first pool whose prefab has this
                // name wins. Bundle names are lower case, so the prefab's name is compared in lower case.
                if (perpool.prefab != null && perpool.prefab.name.ToLower().CompareTo(name) == 0)
                {
                    return perpool;
                }
            }

            return null;
        }
    }
}

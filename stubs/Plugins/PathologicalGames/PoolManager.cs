// Stand-in for PathologicalGames.PoolManager (pool plug-in): the scene's spawn pools by name.
using System.Collections.Generic;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>
        /// Each SpawnPool adds itself here, under its poolName, when it wakes.
        /// </summary>
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

        /// <summary>
        /// Creates the prefab pools set on every registered pool (after all Awake calls, so a prefab
        /// replaced in Awake is the one pooled). Pools already created are left as they are.
        /// </summary>
        public static void Init()
        {
            foreach (SpawnPool pool in new List<SpawnPool>(Pools.Values))
            {
                if (pool != null)
                {
                    pool.Init();
                }
            }
        }
    }
}

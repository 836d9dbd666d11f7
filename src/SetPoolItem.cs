/*
 * An edit-mode helper: ticking isRreshPrefab applies one set of cull settings to every per-prefab
 * pool option of the SpawnPool on the same object, then unticks itself. AddPoolItem is an empty
 * component.
 */
using UnityEngine;
using PathologicalGames;

[ExecuteInEditMode]
public class AddPoolItem : MonoBehaviour {

}

[ExecuteInEditMode]
public class SetPoolItem : MonoBehaviour {

	public bool isAllCullDespawned;
	[Space(10)]
	public int preLoadCount = 1;
	public int allCullAbove = 1;
	public int allDelay = 30;
	public int allCullMaxPerPass = 1;

    public bool isRreshPrefab;

	// Update is called once per frame
	void Update () {

        if (isRreshPrefab){
            // Resetting first applies the settings once per tick; nothing changes unless
            // isAllCullDespawned is also set.
            isRreshPrefab = false;
			if (isAllCullDespawned)
			{
				SpawnPool pool = GetComponent<SpawnPool>();
				for (int i = 0; i < pool._perPrefabPoolOptions.Count; i++)
				{

					var item = pool._perPrefabPoolOptions[i];
					item.cullDespawned = true;
					item.cullAbove = allCullAbove;
					item.cullDelay = allDelay;
					item.cullMaxPerPass = allCullMaxPerPass;
				}
			}
        }
	}
}

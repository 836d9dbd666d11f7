/*
 * Loads pooled prefabs from Resources by scene type and later unloads those no longer needed. Each
 * AddResourcesItem sits on a SpawnPool, registers itself with the ResourcesLoadManager singleton
 * in Awake, and groups its parallel label and path lists by scene type. The manager records the
 * current scene type and asks every item to preload; an item then creates a prefab pool, one per
 * frame, for each path not already in its SpawnPool. Unloading waits ten seconds, then removes
 * each of the item's prefabs that the manager reports as neither Normal nor of the current scene
 * type.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using PathologicalGames;

[ExecuteInEditMode]
public class AddResourcesItem : MonoBehaviour {

	public List<string> resourcesPathList = new List<string>();

	public List<SceneType> resourcesLableList = new List<SceneType>();

	private Dictionary<SceneType, List<string>> resTypeListDic = new Dictionary<SceneType, List<string>>();

	public Dictionary<string, SceneType> prefabTypeDic = new Dictionary<string, SceneType>();

	private List<string> prefabNameList = new List<string>();


	private SpawnPool pool;
	private Coroutine corPreLoadRes;

    public bool isRreshPrefab;

    public List<ResourcesPathData> resPathConfigList;
    [System.Serializable]
    public class ResourcesPathData{
        public SceneType sceneType;
        public string resPath;
    }


    //========================================
    void Awake()
    {
		SingletonBase<ResourcesLoadManager>.Instance.AddItem(this);
        pool = GetComponent<SpawnPool>();


		// The two lists are read in parallel: entry i of each pairs a label with a path, so the
		// path list needs at least as many entries as the label list.
		for (int i = 0; i < resourcesLableList.Count; i++)
		{
            var label = resourcesLableList[i];
			var path = resourcesPathList[i];

            if (resTypeListDic.ContainsKey(label)){
                resTypeListDic[label].Add(path);
            }
            else{
                var resList = new List<string>();
                resTypeListDic.Add(label, resList);

				resTypeListDic[label].Add(path);
            }

			// The prefab name is the text after the last slash: "Roads/A/Block01" gives "Block01".
			// With no slash, LastIndexOf returns -1 and the whole path is used.
			int lastLineIndex = path.LastIndexOf('/');
            string prefabName = path.Substring(lastLineIndex + 1);
            // Dictionary.Add throws on a repeated key, so each prefab name may appear only once
            // per item.
            prefabTypeDic.Add(prefabName, label);
			prefabNameList.Add(prefabName);
		}
    }

    public void PreLoadResources(params SceneType[] types){
        // Only one preload runs per item; a new request stops the previous one, even partway
        // through.
        if (corPreLoadRes != null)
        {
            StopCoroutine(corPreLoadRes);
        }
        corPreLoadRes = StartCoroutine(IEPreLoadResources(types));
    }

	private IEnumerator IEPreLoadResources(params SceneType[] types)
	{
		//额外加载的 另外一个场景
		var resPathList = new List<string>();
		for (int i = 0; i < types.Length; i++)
		{
			// An item may list no resources for a type.
			if (resTypeListDic.ContainsKey(types[i]))
			{
				resPathList.AddRange(resTypeListDic[types[i]]);
			}
		}

		for (int i = 0; i < resPathList.Count; i++)
		{
			var path = resPathList[i];

			int lastLineIndex = path.LastIndexOf('/');
			string prefabName = path.Substring(lastLineIndex + 1);

			// Prefabs already in the pool are skipped without waiting, and each newly created
			// prefab pool costs one frame.
			if (!pool.prefabs.ContainsKey(prefabName))
			{
				var tran = Resources.Load<Transform>(path);
				if (tran == null)
				{
					Debug.LogError(prefabName + " is Not exist in resources");
					continue;
				}

				PrefabPool prefabP = new PrefabPool(tran);
				// No instances are made up front, and despawned ones are culled using the pool's
				// res* settings.
				prefabP.preloadAmount = 0;
				prefabP.cullDespawned = true;
                prefabP.cullAbove = pool.resCullAbove;
                prefabP.cullDelay = pool.resCullDelay;
                prefabP.cullMaxPerPass = pool.resCullMaxPerPass;
				pool.CreatePrefabPool(prefabP);

				// Also added to _perPrefabPoolOptions, the list SetPoolItem iterates when it
				// rewrites cull settings.
				pool._perPrefabPoolOptions.Add(prefabP);

				yield return null;
			}
		}

	}

    public void UnLoadUnUseRes(){
        // The coroutine is stopped and started by name, so a repeat call restarts the 10 second
        // wait.
        StopCoroutine("IEUnLoadUnUseRes");
        StartCoroutine("IEUnLoadUnUseRes");
    }

    private IEnumerator IEUnLoadUnUseRes(){
        yield return new WaitForSeconds(10);
		for (int i = 0; i < prefabNameList.Count; i++)
		{
			if (SingletonBase<ResourcesLoadManager>.Instance.IsPrefabCanUnLoad(prefabNameList[i]))
			{
				// Two frames pass after each removal before the next name is checked.
				pool.RemovePrefabPoolAndResources(prefabNameList[i]);
				yield return null;
                yield return null;
			}
		}
    }
}

public class ResourcesLoadManager : SingletonBase<ResourcesLoadManager>{

	public SceneType curResSceneType;

	public List<AddResourcesItem> resItemList = new List<AddResourcesItem>();

	public void AddItem(AddResourcesItem item){
		resItemList.Add(item);
	}

    public void PreLoadResoureces(params SceneType[] types){
        for (int i = 0; i < types.Length; i++)
        {
            // The first type below SceneType.PublicMax becomes the current type, and if none is,
            // the previous value stays. Every type in the array is still passed to each item.
            if (types[i] < SceneType.PublicMax)
            {
                curResSceneType = types[i];
                break;
            }
        }

        for (int i = 0; i < resItemList.Count; i++)
		{
			resItemList[i].PreLoadResources(types);
		}
    }

	public void PreLoadResoureces(SceneType type)
	{
		//没有 work 特殊的 预加载
		curResSceneType = type;

		var tempTypeArray = new SceneType[] { type };
		for (int i = 0; i < resItemList.Count; i++)
		{
			resItemList[i].PreLoadResources(tempTypeArray);
		}
	}

	/// <summary>
	/// A name is kept if any item labels it Normal or the current scene type; a name unknown to
	/// every item returns true.
	/// </summary>
	public bool IsPrefabCanUnLoad(string prefabName){
		for (int i = 0; i < resItemList.Count; i++)
		{
			var resItem = resItemList[i];
			if (resItem.prefabTypeDic.ContainsKey(prefabName))
			{
                var type = resItem.prefabTypeDic[prefabName];
				if (type == SceneType.Normal || type == curResSceneType)
				{
					return false;
				}
			}
		}
		return true;
	}
    
    //延迟 删除一些 不用的资源路径管理
    public void UnLoadUnUseRes(){
        for (int i = 0; i < resItemList.Count; i++)
        {
            var resItem = resItemList[i];
            resItem.UnLoadUnUseRes();
        }
    }
}

using UnityEngine;
using BundleHotFix;

public class LoadTest : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // GetAssetBundle returns null when bundle loading is off or the bundle file is absent.
        AssetBundle bundle = SingletonBase<ResourcesManager>.Instance.GetAssetBundle("cube");
        if (bundle == null)
        {
            return;
        }
        UnityEngine.Object bundleItem = bundle.LoadAsset("Cube.prefab");
        GameObject itemRef = bundleItem as GameObject;

        Object.Instantiate(itemRef);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}

// Stand-in for the engine's AssetBundle and AssetBundleManifest (UnityEngine): a bundle file opened by path. Reading
// assets out of it comes later; for now a bundle holds none.
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        // Null when there is no such file, as in the engine.
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { name = Path.GetFileName(path) };
        }

        public Object LoadAsset(string name) => null;

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name) as T;

        public string[] GetAllAssetNames() => new string[0];

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllDependencies(string assetBundleName) => new string[0];
    }
}

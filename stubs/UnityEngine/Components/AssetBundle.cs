// Stand-in for the engine's AssetBundle and AssetBundleManifest (UnityEngine): a bundle file is a zip of assets by
// their project path ("assets/prefabs/Cube.prefab", "assets/config/ModelData.json"), each in the form Resources uses:
// views (prefabs), scriptable objects and controllers as the view loader reads them, anything else a TextAsset. The
// manifest bundle holds the entry "AssetBundleManifest": a JSON object of each bundle's names of all its dependencies,
// { "cube": ["materials"] }.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        // The entries' text by path, read whole when the bundle opens.
        private Dictionary<string, string> entries = new Dictionary<string, string>();

        // Null when there is no such file, or it is no bundle, as in the engine.
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle bundle = new AssetBundle { name = Path.GetFileName(path) };
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(path))
                {
                    // Folders are no assets.
                    foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.Name.Length > 0))
                    {
                        using (StreamReader reader = new StreamReader(entry.Open()))
                        {
                            bundle.entries[entry.FullName] = reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + bundle.name + "'.");
                return null;
            }
            return bundle;
        }

        // By the asset's path, its file name, or its file name without the extension, in any case; null when none.
        public Object LoadAsset(string name)
        {
            string path = Find(name);
            if (path == null)
            {
                return null;
            }
            string assetName = Path.GetFileNameWithoutExtension(path);
            if (assetName == "AssetBundleManifest")
            {
                return new AssetBundleManifest(JsonSerializer.Deserialize<Dictionary<string, string[]>>(entries[path])) { name = assetName };
            }
            return ViewLoader.Read(entries[path], this.name + ": " + path, assetName, null) ?? new TextAsset(entries[path]) { name = assetName };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            string path = typeof(T) == typeof(TextAsset) ? Find(name) : null;
            return path != null ? new TextAsset(entries[path]) { name = Path.GetFileNameWithoutExtension(path) } as T : LoadAsset(name) as T;
        }

        private string Find(string name)
        {
            foreach (string path in entries.Keys)
            {
                if (string.Equals(path, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileName(path), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(path), name, StringComparison.OrdinalIgnoreCase))
                {
                    return path;
                }
            }
            return null;
        }

        // The assets' paths in lower case, as the engine gives them.
        public string[] GetAllAssetNames()
        {
            List<string> names = new List<string>();
            foreach (string path in entries.Keys)
            {
                names.Add(path.ToLowerInvariant());
            }
            return names.ToArray();
        }

        // The bundle is gone (== null); the assets loaded from it stay (src unloads only with false).
        public void Unload(bool unloadAllLoadedObjects)
        {
            entries = null;
            destroyed = true;
        }
    }

    public class AssetBundleManifest : Object
    {
        private readonly Dictionary<string, string[]> dependencies;

        internal AssetBundleManifest(Dictionary<string, string[]> dependencies)
        {
            this.dependencies = dependencies;
        }

        // None for a bundle the manifest does not list.
        public string[] GetAllDependencies(string assetBundleName) =>
            dependencies.TryGetValue(assetBundleName, out string[] names) ? names : new string[0];
    }
}

/*
 * Loads asset bundles from the extension data folder and caches them by name, loading each
 * bundle's dependencies first. The dependency list comes from a manifest that is read lazily from
 * the bundle named after the platform folder. Callers get bundles from GetAssetBundle, short
 * prefab names from GetAllPrefabNameInBundle, and config text from GetConfigData.
 * UnLoadWithDependen and UnLoadAllBundle release bundles and drop their cache entries, so later
 * requests read the files from disk again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BestHTTP;
using MiniJSON;
using System.IO;

namespace BundleHotFix
{
    public class ResourcesManager : SingletonBase<ResourcesManager>
    {
        /// <summary>
        /// The manifest and the bundle that holds it; that bundle is not in bundleDic, so the
        /// unload methods leave it loaded.
        /// </summary>
        private AssetBundleManifest _BundleManifest;
        private AssetBundle totalAssetBundle;
        /// <summary>
        /// Keyed by the bundle name as passed in; an entry is added only after a successful load.
        /// </summary>
        private Dictionary<string, AssetBundle> bundleDic = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// Reads the manifest from the file named after the platform folder, e.g.
        /// ServerExtensionDataPath + "Android" on Android. On an exception it logs and returns
        /// null, and the field stays null, so the next access tries again.
        /// </summary>
        public AssetBundleManifest BundleManifest
        {
            get
            {
                if (_BundleManifest != null)
                {
                    return _BundleManifest;
                }

                try
                {
                    string BundlePath = AssetBundleFilePath.ServerExtensionDataPath + GetPlatformFolderForAssetBundles();
                    totalAssetBundle = AssetBundle.LoadFromFile(BundlePath);
                    UnityEngine.Object obj = totalAssetBundle.LoadAsset("AssetBundleManifest");
                    _BundleManifest = obj as AssetBundleManifest;
                    return _BundleManifest;
                }
                catch (Exception e)
                {
                    Debug.Log(e.StackTrace);
                    return null;
                }
            }
        }
        
        /// <summary>
        /// When false, GetAssetBundle returns null, so GetConfigData falls back to Resources.
        /// </summary>
        private bool isLoadFromBundle = true;

        public AssetBundle GetAssetBundle(string bundleName)
        {
            if(!isLoadFromBundle)
            {
                return null;
            }

            // A cached bundle is returned without visiting its dependencies again.
            if (bundleDic.ContainsKey(bundleName))
            {
                return bundleDic[bundleName];
            }
            else
            {
                string BundlePath = AssetBundleFilePath.ServerExtensionDataPath + bundleName;
                // A missing file returns null and is not cached, so a later call checks the disk
                // again.
                if(File.Exists(BundlePath))
                {
                    try
                    {
                        //首先加載所有依靠
                        _BundleManifest = BundleManifest;
                        // The manifest returns all direct and indirect dependencies; each is
                        // loaded and cached by recursion. A dependency file missing on disk is
                        // skipped, because that call returns null.
                        string[] allDependenceNames = _BundleManifest.GetAllDependencies(bundleName);
                        foreach (string sPath in allDependenceNames)
                        {
                            GetAssetBundle(sPath);
                        }

                        AssetBundle bundle = AssetBundle.LoadFromFile(BundlePath);
                        bundleDic.Add(bundleName, bundle);
                        
                        return bundle;
                    }
                    catch (Exception e)
                    {
                        // Any exception, such as a null manifest or a failed load, is logged and
                        // gives null; dependencies loaded before the failure stay cached.
                        Debug.Log(e.StackTrace);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public string[] GetAllPrefabNameInBundle(string bundleName)
        {
            AssetBundle bundle = GetAssetBundle(bundleName);
            if(bundle == null)
            {
                return null;
            }

            // Unity returns full lower-case asset paths, e.g. "assets/prefabs/enemy.prefab", which
            // the loop trims to "enemy".
            string[] assetNames = bundle.GetAllAssetNames();
            if(assetNames == null || assetNames.Length < 1)
            {
                // A null or empty list is returned as it is.
                return assetNames;
            }

            for (int i = 0; i < assetNames.Length; i++)
            {
                // With no slash, LastIndexOf gives -1 and Substring(0) keeps the whole name.
                int startIndex = assetNames[i].LastIndexOf('/');
                assetNames[i] = assetNames[i].Substring(startIndex + 1);
                assetNames[i] = assetNames[i].Replace(".prefab", string.Empty);
            }

            return assetNames;
        }

        /// <summary>
        /// Unloads the bundle and each of its dependencies with Unload(false), so assets already
        /// loaded from them stay in memory. Dependencies are unloaded even when another cached
        /// bundle also uses them.
        /// </summary>
        public void UnLoadWithDependen(string bundleName)
        {
            _BundleManifest = BundleManifest;
            string[] allDependenceNames = _BundleManifest.GetAllDependencies(bundleName);
            foreach (string sPath in allDependenceNames)
            {
                if(bundleDic.ContainsKey(sPath) && bundleDic[sPath] != null)
                {
                    bundleDic[sPath].Unload(false);
                }
                // Later GetAssetBundle calls read an unloaded bundle from file again.
                bundleDic.Remove(sPath);
            }

            if (bundleDic.ContainsKey(bundleName) && bundleDic[bundleName] != null)
            {
                bundleDic[bundleName].Unload(false);
            }
            bundleDic.Remove(bundleName);
        }
        
        /// <summary>
        /// Unloads every cached bundle but keeps loaded assets; the manifest bundle is not in the
        /// cache and stays loaded.
        /// </summary>
        public void UnLoadAllBundle()
        {
            foreach (AssetBundle bundle in bundleDic.Values)
            {
                if(bundle != null)
                {
                    bundle.Unload(false);
                }
            }

            bundleDic.Clear();
        }

        public string GetConfigData(string dataName)
        {
            string configBundleName = "configdata.normal";
            AssetBundle bundle = GetAssetBundle(configBundleName);

            if(bundle != null)
            {
                // Only the last path segment is used inside the bundle, e.g. "config/levels"
                // becomes "levels"; the Resources fallback keeps the full path.
                int startIndex = dataName.LastIndexOf("/");
                dataName = dataName.Substring(startIndex + 1);

                TextAsset jsonText = bundle.LoadAsset<TextAsset>(dataName);
                return jsonText.text;
            }
            else
            {
                // Falls back to loading the text by its full path from Resources.
                TextAsset jsonText = Resources.Load(dataName, typeof(TextAsset)) as TextAsset;
                return jsonText.text;
            }
        }

        private string GetPlatformFolderForAssetBundles()
        {
            // Maps the runtime platform to the manifest file name; both editors use the Android
            // bundles, and any other platform gives null, which the concatenation treats as empty.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:
                    return "Android";
                default:
                    return null;
            }
        }
    }
}

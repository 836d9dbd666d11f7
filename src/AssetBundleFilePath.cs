using UnityEngine;

/// <summary>
/// Where downloaded asset bundles live.
/// </summary>
public static class AssetBundleFilePath
{
    /// <summary>
    /// The folder of downloaded bundles under Application.persistentDataPath, ending with a
    /// separator so that a bundle name can be appended.
    /// </summary>
    public static string ServerExtensionDataPath
    {
        get
        {
            return Application.persistentDataPath + "/AssetBundles/";
        }
    }
}

using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Base of the game's JSON stores (PlayerData, ResVersionData). A store is one JSON object: keys
/// at the top level, and groups (objects) of keys, e.g.
/// { "PlatformType": "YiDong", "PlayerState": { "SelectedModel": 101, "IsNewPlayer": true } }.
/// Its default is the text asset Resources/&lt;storeName&gt;; the saved store is
/// Application.persistentDataPath/&lt;storeName&gt;.json. Whole numbers are read back as int and
/// true/false as bool, so callers may unbox them directly.
/// </summary>
/// <typeparam name="T">The store class itself.</typeparam>
public class IJsonData<T> : SingletonBase<T> where T : new()
{
    private Dictionary<string, object> storeData = new Dictionary<string, object>();
    private string storeName;
    private string savePath;

    /// <summary>
    /// Loads the store. When the saved file is missing, the default is copied there first.
    /// With CopyToPersistentWhenExist, keys of the default that an existing saved store lacks
    /// are copied into it (saved values are kept). With IsSaveNow the store is written at once.
    /// </summary>
    /// <param name="storeName">Name of the default text asset and of the saved file.</param>
    protected void InitData(string storeName, bool CopyToPersistentWhenExist = false, bool IsSaveNow = false)
    {
        this.storeName = storeName;
        savePath = Path.Combine(Application.persistentDataPath, storeName + ".json");

        if (!File.Exists(savePath))
        {
            string defaultText = LoadDefaultText();
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            File.WriteAllText(savePath, defaultText);
            storeData = Parse(defaultText);
        }
        else
        {
            storeData = Parse(File.ReadAllText(savePath));
            if (CopyToPersistentWhenExist)
            {
                // A newer default may bring keys that an older save lacks.
                AddMissingKeys(storeData, Parse(LoadDefaultText()));
            }
        }

        if (IsSaveNow)
        {
            SaveData();
        }
    }

    /// <summary>
    /// Value of a top-level key: int, bool, double, string, or a group. Null, with an error
    /// logged, when the key is missing.
    /// </summary>
    public object GetProperty(string key)
    {
        object value;
        if (!storeData.TryGetValue(key, out value))
        {
            Debug.LogError(storeName + " has no key " + key);
            return null;
        }
        return value;
    }

    /// <summary>
    /// Value of a key in a group. Null, with an error logged, when the group or key is missing.
    /// </summary>
    public object GetProperty(string group, string key)
    {
        Dictionary<string, object> groupData = GetGroup(group, false);
        object value;
        if (groupData == null || !groupData.TryGetValue(key, out value))
        {
            Debug.LogError(storeName + " has no key " + group + "/" + key);
            return null;
        }
        return value;
    }

    /// <summary>
    /// Sets a top-level key in memory; SaveData writes it.
    /// </summary>
    public void SetProperty(string key, object value)
    {
        storeData[key] = value;
    }

    /// <summary>
    /// Sets a key in a group in memory, making the group when missing; SaveData writes it.
    /// </summary>
    public void SetProperty(string group, string key, object value)
    {
        GetGroup(group, true)[key] = value;
    }

    /// <summary>
    /// Writes the whole store to its saved file.
    /// </summary>
    public void SaveData()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(savePath));
        File.WriteAllText(savePath, GetStringData());
    }

    /// <summary>
    /// The whole store as JSON text.
    /// </summary>
    public string GetStringData()
    {
        return Json.Serialize(storeData);
    }

    private string LoadDefaultText()
    {
        TextAsset textAsset = Resources.Load<TextAsset>(storeName);
        return textAsset.text;
    }

    private Dictionary<string, object> GetGroup(string group, bool create)
    {
        object value;
        Dictionary<string, object> groupData = null;
        if (storeData.TryGetValue(group, out value))
        {
            groupData = value as Dictionary<string, object>;
        }
        if (groupData == null && create)
        {
            groupData = new Dictionary<string, object>();
            storeData[group] = groupData;
        }
        return groupData;
    }

    private static void AddMissingKeys(Dictionary<string, object> target, Dictionary<string, object> source)
    {
        foreach (KeyValuePair<string, object> pair in source)
        {
            object targetValue;
            if (!target.TryGetValue(pair.Key, out targetValue))
            {
                target[pair.Key] = pair.Value;
                continue;
            }

            Dictionary<string, object> targetGroup = targetValue as Dictionary<string, object>;
            Dictionary<string, object> sourceGroup = pair.Value as Dictionary<string, object>;
            if (targetGroup != null && sourceGroup != null)
            {
                AddMissingKeys(targetGroup, sourceGroup);
            }
        }
    }

    private static Dictionary<string, object> Parse(string json)
    {
        return (Dictionary<string, object>)Normalize(Json.Deserialize(json));
    }

    /// <summary>
    /// MiniJSON reads whole numbers as long; the store keeps them as int.
    /// </summary>
    private static object Normalize(object value)
    {
        Dictionary<string, object> dict = value as Dictionary<string, object>;
        if (dict != null)
        {
            Dictionary<string, object> result = new Dictionary<string, object>(dict.Count);
            foreach (KeyValuePair<string, object> pair in dict)
            {
                result[pair.Key] = Normalize(pair.Value);
            }
            return result;
        }

        if (value is long)
        {
            long number = (long)value;
            if (number >= int.MinValue && number <= int.MaxValue)
            {
                return (int)number;
            }
        }
        return value;
    }
}

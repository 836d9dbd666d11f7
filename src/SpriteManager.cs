/*
 * Indexes the sprites listed in spriteInfoList by asset name in Awake; GetSpriteByName looks them
 * up, logging an error and returning null for unknown names.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteManager : MonoBehaviour
{
    public static SpriteManager Instance = null;

    public string[] imagePath;
    public bool refresh;
    public List<Sprite> spriteInfoList = new List<Sprite>();
    private Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();

    private void Awake()
    {
        Instance = this;
        spriteDic.Clear();
        for (int i = 0; i < spriteInfoList.Count; i++)
        {
            // When two sprites share a name only the first listed is kept; later ones are logged
            // and skipped.
            if (spriteDic.ContainsKey(spriteInfoList[i].name))
            {
                Debug.Log(spriteInfoList[i].name + " 图片重复添加了。");
                continue;
            }

            spriteDic.Add(spriteInfoList[i].name, spriteInfoList[i]);
        }
    }

    public Sprite GetSpriteByName(string spriteName)
    {
        if (!spriteDic.ContainsKey(spriteName))
        {
            Debug.LogError("spriteDic is not Contains " + spriteName);
            return null;
        }

        return spriteDic[spriteName];
    }
}

/*
 * Loads prefabs from Resources folders by category prefix and returns a fresh instance; Instance
 * is set in Awake, so the last copy to awaken is the one used.
 */
using UnityEngine;

public class ResoureManager : MonoBehaviour
{
    public static ResoureManager Instance = null;

    private void Awake()
    {
        Instance = this;
    }

    public GameObject LoadUIPanelPrefab(PanelType type)
    {
        string path = "UI/Panel/" + type.ToString();

        return Load(path, type.ToString());
    }

    public GameObject LoadUIItemPrefab(string name)
    {
        string path = "UI/Item/" + name;

        return Load(path, name);
    }

    public GameObject LoadUINormalPrefab(string name)
    {
        string path = "UI/" + name;

        return Load(path, name);
    }

    public GameObject LoadBuildingPrefab(string name)
    {
        string path = "UpgradeBuilding/" + name;

        return Load(path, name);
    }

    /// <summary>
    /// A missing resource logs a warning and returns null rather than throwing; a loaded clone is
    /// renamed to the plain name, so "IconItem" replaces "IconItem(Clone)".
    /// </summary>
    private GameObject Load(string path, string name)
    {
        var o = Resources.Load<GameObject>(path);
        if (o == null)
        {
            Debug.LogWarning(path + " load fail");
            return null;
        }

        var item = GameObject.Instantiate(o);
        item.name = name;

        return item;
    }
}

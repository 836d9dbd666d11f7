/*
 * Turns a section layout string into item and road placement lists and spawns their prefabs from
 * pools as the player gets close. InitById must run before OnUpdate, because it fills the lists
 * and shifts them into world space. Every fifth frame, CreatePrefabByDistance spawns and removes
 * the entries within range of the player's z. When both lists were already empty at the start of a
 * check, the section removes itself from CreateSectionManager and destroys its GameObject. Parsed
 * layouts are cached in static tables shared by all sections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

[ExecuteInEditMode]
public class Section : MonoBehaviour {
    private SpawnPool itemPool;
    private SpawnPool roadPool;

    /// <summary>
    /// Keyed by int id and holding parsed List&lt;ItemContentStru&gt;, these caches are shared by
    /// every Section, and no method here removes entries, so each layout string is parsed only
    /// once.
    /// </summary>
    public static Hashtable groupCacheTable = new Hashtable();
    public static Hashtable itemCacheTable = new Hashtable();
    public static Hashtable roadCacheTable = new Hashtable();
    public static Hashtable sectionCacheTable = new Hashtable();

    private int id;
    private int sectionId;
    private ItemBase itemBase;
    private RoadBase roadBase;
    private Transform itemTran;
    private Transform roadTran;
    private float playerZ;

    private List<ItemContentStru> roadInfoList = new List<ItemContentStru>();
    private List<ItemContentStru> itemInfoList = new List<ItemContentStru>();
    private int itemCreateIndex;
    private int itemCount;
    private int roadCount;
    /// <summary>
    /// Items spawn once they are less than 150 units ahead of the player. The roads' 80 is only a
    /// default, because InitById replaces it with a far clip value.
    /// </summary>
    private float spawnDis = 150;
    private float roadSpawnDis = 80;

    /// <summary>
    /// Order matters: the lists are cleared, then refilled from the section layout, then shifted
    /// into world space. Calling ShiftToWorldPosition twice would add the section position twice.
    /// </summary>
    public void InitById(int id, int sectionId) {
        // Indexes the far clip array by the device quality level, so roads appear as far ahead as
        // the camera can see.
        roadSpawnDis = SectionSettingData.Instance.farClipPlaneArr[(int)QualitySetting.Instance.CurDeviceQualityLevel];
        itemPool = PoolManager.Pools["ItemPool"];
        roadPool = PoolManager.Pools["RoadPool"];
        this.id = id;
        this.sectionId = sectionId;
        //清空
        itemInfoList.Clear();
        roadInfoList.Clear();
        //生成关联对象
        GenerateSectionByID();
        ShiftToWorldPosition();
    }

    /// <summary>
    /// The distance check runs only when Time.frameCount is a multiple of 5, so at 60 fps it runs
    /// about 12 times a second.
    /// </summary>
    public void OnUpdate(float deltaTime) {
        //帧数控制
        if (Time.frameCount % 5 == 0) {
            CreatePrefabByDistance();//通过距离来控制其他资源的生成
        }
    }

    //通过距离来控制其他资源的生成
    private void CreatePrefabByDistance(){
        // Items spawn in list order, and the loop stops at the first entry still out of range.
        // Example: with playerZ 100, an entry at z 240 spawns (140 < 150) and the one at z 260
        // stops the loop (160).
        playerZ = PlayerController.Instance.transform.position.z;
        //Item
        itemCount = itemInfoList.Count;
        for (int i = 0; i < itemCount; i++){
            ItemContentStru itemData = itemInfoList[i];
            if (itemData.position.z - playerZ < spawnDis){
                itemCreateIndex++;
                itemTran = itemPool.Spawn(itemData.prefabName);
                itemTran.parent = itemPool.transform;
                itemTran.localPosition = itemData.position;
                itemTran.localEulerAngles = itemData.eulerAngles;
                itemTran.localScale = itemData.scale;
                itemTran.gameObject.SetActive(true);
                ItemOtherInfo.Instance.SetOtherInfoOfTrans(itemTran, itemData.otherInfo);
                itemBase = itemTran.GetComponent<ItemBase>();
                itemBase.InitData(int.Parse(itemData.itemId));
                // Id 1 is treated as a coin: the cast to CoinProp is made so its rotation can be
                // synced with the manager's shared coin angle.
                if (itemBase.id == 1) {
                    (itemBase as CoinProp).SetEulerAngles(CreateSectionManager.Instance.GetCoinEulerAngles());
                }
                CreateSectionManager.Instance.AddItem(itemBase);
                // In the end-of-flight state, spawned items are still registered with the manager
                // but are hidden. Group items only build their contents outside that state.
                if (CreateSectionManager.Instance.isEndFlyTime) {
                    //飞行结束状态
                    if (itemData.itemId != "16" && itemData.itemId != "56") {//磁铁和Score2
                        itemTran.gameObject.SetActive(false);
                    }
                }else {
                    if (itemData.itemId == "6") {//道具组合物体
                        itemBase.StartCoroutine(IECreateGroupPrefab(itemBase as GroupBase));
                    }
                }
            }else{
                break;
            }
        }
        // The spawned entries always form a prefix of the list, so removing index 0
        // itemCreateIndex times removes exactly those entries and resets the counter to 0.
        while (itemCreateIndex > 0){
            itemCreateIndex--;
            itemInfoList.RemoveAt(0);
        }

        //Road
        roadCount = roadInfoList.Count;
        // At most one road spawns per check, because of the break after the spawn. Roads use world
        // position, while items use local position under their pool.
        for (int i = 0; i < roadCount; i++){
            ItemContentStru itemData = roadInfoList[i];

            if (itemData.position.z - playerZ < roadSpawnDis){
                roadTran = roadPool.Spawn(itemData.prefabName);
                roadBase = roadTran.GetComponent<RoadBase>();
                roadTran.parent = roadPool.transform;
                roadTran.position = itemData.position;
                roadTran.eulerAngles = itemData.eulerAngles;
                roadTran.localScale = itemData.scale;
                roadTran.gameObject.SetActive(true);
                roadBase.Init(CreateSectionManager.Instance.roadIndex);
                CreateSectionManager.Instance.roadIndex++;
                ItemOtherInfo.Instance.SetOtherInfoWithEnvironment(roadTran, itemData.otherInfo);
                CreateSectionManager.Instance.AddRoad(roadBase);
                // A count of 1 means this is the section's last road, so the next section is
                // started at that road's end point.
                if (roadCount==1) {//最后一个road效果
                    CreateSectionManager.Instance.CreateNextSection(roadBase.endPointTran.position);
                }
                roadInfoList.RemoveAt(i);
                break;
            }
        }
        // Both counts are read before removal, so recycling happens on the check after the last
        // item and the last road have been spawned.
        if (itemCount == 0 && roadCount == 0) {
            Recycle();
        }
    }

    /// <summary>
    /// Spawns one group member per frame, parented to the group so that the layout positions are
    /// local to it. The coroutine runs on the group item's own component, so it ends with that
    /// object and not with the section.
    /// </summary>
    private IEnumerator IECreateGroupPrefab(GroupBase groupBase){
        int groupId = groupBase.groupId;
        if (!groupCacheTable.Contains(groupId)){
            string strContent = GroupData.Instance.GetContent(groupId);
            groupCacheTable.Add(groupId, ExplainContentStr(strContent));
        }
        List<ItemContentStru> list = groupCacheTable[groupId] as List<ItemContentStru>;
        //重新克隆数据结构,只是对已有数据的克隆
        List<ItemContentStru> groupList = CloneItemList(list);
        for (int i = 0; i < groupList.Count; i++){
            ItemContentStru itemData = groupList[i];
            itemTran = itemPool.Spawn(itemData.prefabName);
            itemTran.parent = groupBase.transform;
            itemTran.localPosition = itemData.position;
            itemTran.localEulerAngles = itemData.eulerAngles;
            itemTran.localScale = itemData.scale;
            itemTran.gameObject.SetActive(true);
            ItemOtherInfo.Instance.SetOtherInfoOfTrans(itemTran, itemData.otherInfo);
            itemBase = itemTran.GetComponent<ItemBase>();
            itemBase.InitData(int.Parse(itemData.itemId));
            if (itemBase.id == 1) {
                (itemBase as CoinProp).SetEulerAngles(groupBase.GetCoinEulerAngles());
            }
            itemBase.isMoving = groupBase.moveSpeed > 0;
            groupBase.itemList.Add(itemBase);
            yield return new WaitForEndOfFrame();
        }
    }
    //回收Section
    public void Recycle() {
        // Only the section object and its empty group markers are destroyed. Spawned items and
        // roads stay under their pools.
        CreateSectionManager.Instance.RemoveSection(this);
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Replaces itemInfoList with a fresh copy of the cached group layout. It returns an empty
    /// marker GameObject that the caller positions.
    /// </summary>
    private Transform GenerateItemGroupByID(string ID) {
        GameObject go = new GameObject();
        go.name = "ItemGruopGO:" + ID;
        int itemGroupId = int.Parse(ID);
        if (!itemCacheTable.Contains(itemGroupId)) {
            string itemGroupStr = ItemGroupData.Instance.GetContent(itemGroupId);
            itemCacheTable.Add(itemGroupId, ExplainContentStr(itemGroupStr));
        }
        List<ItemContentStru> itemGroupList = itemCacheTable[itemGroupId] as List<ItemContentStru>;
        itemInfoList = CloneItemList(itemGroupList);//重新克隆数据结构,只是对已有数据的克隆
        return go.transform;
    }

    /// <summary>
    /// Does the same for roads, replacing roadInfoList with a copy of the cached road group.
    /// </summary>
    private Transform GenerateRoadGroupObjectByID(string ID) {
        GameObject go = new GameObject();
        go.name = "RoadGroup:" + ID;
        int roadGroupId = int.Parse(ID);
        if (!roadCacheTable.Contains(roadGroupId)) {//缓存中没有
            string roadGroupStr = RoadGroupData.Instance.GetContent(roadGroupId);
            roadCacheTable.Add(roadGroupId, ExplainContentStr(roadGroupStr));
        }
        List<ItemContentStru> roadGroupList = roadCacheTable[roadGroupId] as List<ItemContentStru>;
        roadInfoList = CloneItemList(roadGroupList);//重新克隆数据结构,只是对已有数据的克隆
        return go.transform;
    }

    //加载场景类
    private void GenerateSectionByID(){
        GameObject sectionObj = gameObject;
        sectionObj.name = "Section:" + sectionId;

        List<ItemContentStru> list;
        // A cache hit copies only the list, and the entries are shared. That is enough here
        // because the section entries are only read to place the markers.
        if (sectionCacheTable.Contains(id)) {//存在直接克隆
            List<ItemContentStru> sectionList = sectionCacheTable[id] as List<ItemContentStru>;
            list = new List<ItemContentStru>(sectionList);
        } else {
            string sectionStr = SectionData.Instance.GetContent(id);
            list = ExplainContentStr(sectionStr);
            sectionCacheTable.Add(id, list);
        }

        for (int i = 0; i < list.Count; i++) {
            ItemContentStru itemContentStru = list[i];
            string prefabName = itemContentStru.prefabName;
            // A prefab name such as "RoadGroup:7" splits into a kind and a group id, and int.Parse
            // throws if the id is not numeric.
            string[] prefabStrArray = prefabName.Split(':');
            Transform tempTran = null;
            if (prefabStrArray[0] == "ItemGroupGO") {//组合道具
                tempTran = GenerateItemGroupByID(prefabStrArray[1]);
            } else if (prefabStrArray[0] == "RoadGroup") {//环境
                tempTran = GenerateRoadGroupObjectByID(prefabStrArray[1]);
            } else {
                Debug.LogError("error Data");
                // An unknown kind stops the loop, so the entries after it are never loaded.
                return ;
            }
            tempTran.parent = sectionObj.transform;
            tempTran.localPosition = itemContentStru.position;
            tempTran.localEulerAngles = itemContentStru.eulerAngles;
        }
    }

    //克隆一个List<ItemContentStru>列表
    public static List<ItemContentStru> CloneItemList(List<ItemContentStru> list) {
        // ItemContentStru is a class, so each entry is copied. ShiftToWorldPosition then shifts the
        // copies without touching the cache.
        List<ItemContentStru> itemInfoList = new List<ItemContentStru>();
        // Vector3 fields are value types and copy fully. The strings and the parent reference are
        // shared.
        for (int i = 0; i < list.Count; i++) {
            ItemContentStru itemData = new ItemContentStru();
            itemData.itemId = list[i].itemId;
            itemData.prefabName = list[i].prefabName;
            itemData.position = list[i].position;
            itemData.eulerAngles = list[i].eulerAngles;
            itemData.scale = list[i].scale;
            itemData.otherInfo = list[i].otherInfo;
            itemData.parent = list[i].parent;
            itemInfoList.Add(itemData);
        }
        return itemInfoList;
    }

    //解析字符串内容   内容^预置Name，坐标，欧拉角角度，缩放比例^继续下一个
    public static List<ItemContentStru> ExplainContentStr(string strContent) {
        List<ItemContentStru> listItemData = new List<ItemContentStru>();
        // Entries are split on '|' and fields on '^' in this order: id, prefab, position, euler
        // angles, scale, then an optional extra info field. Vectors are written as x*y*z. Example:
        // "3^Coin^0*1*12^^" gives position (0,1,12), zero rotation, unit scale and empty extra
        // info. An entry with fewer than five fields throws IndexOutOfRangeException.
        string[] itemArray = strContent.Split('|');
        for (int i = 0; i < itemArray.Length; i++) {
            string[] itemContentArray = itemArray[i].Split('^');
            ItemContentStru itemData = new ItemContentStru();
            itemData.itemId = itemContentArray[0];
            itemData.prefabName = itemContentArray[1];
            //position
            if (string.IsNullOrEmpty(itemContentArray[2])) {
                itemData.position = Vector3.zero;
            } else {
                string[] position = itemContentArray[2].Split('*');
                itemData.position = new Vector3(float.Parse(position[0]), float.Parse(position[1]), float.Parse(position[2]));
            }
            //eulerAngles
            if (string.IsNullOrEmpty(itemContentArray[3])) {
                itemData.eulerAngles = Vector3.zero;
            } else {
                string[] eulerAngles = itemContentArray[3].Split('*');
                itemData.eulerAngles = new Vector3(float.Parse(eulerAngles[0]), float.Parse(eulerAngles[1]), float.Parse(eulerAngles[2]));
            }
            //scale
            if (string.IsNullOrEmpty(itemContentArray[4])) {
                itemData.scale = Vector3.one;
            } else {
                string[] scale = itemContentArray[4].Split('*');
                itemData.scale = new Vector3(float.Parse(scale[0]), float.Parse(scale[1]), float.Parse(scale[2]));
            }
            //otherInfo
            if (itemContentArray.Length >= 6) {//存在额外信息
                itemData.otherInfo = itemContentArray[5];
            } else {
                itemData.otherInfo = string.Empty;
            }
            itemData.parent = null;
            listItemData.Add(itemData);
        }
        return listItemData;
    }

    public void ShiftToWorldPosition() {
        // Adds this section's world position to every item and road entry.
        int count = itemInfoList.Count;
        for (int i = 0; i < count; i++) {
            itemInfoList[i].position += this.transform.position;
        }
        //Road
        count = roadInfoList.Count;
        for (int i = 0; i < count; i++) {
            roadInfoList[i].position += this.transform.position;
        }
    }

    //快速排序
    public static void QuickSort(List<ItemContentStru> unsort, int left, int right) {
        // Sorts the entries in place by position.z, ascending, over the inclusive range [left,
        // right]. A full sort is QuickSort(list, 0, list.Count - 1).
        if (left < right) {
            int mid = GetSplitNum(unsort, left, right);
            QuickSort(unsort, left, mid - 1);
            QuickSort(unsort, mid + 1, right);
        }
    }
    /// <summary>
    /// The first element is the pivot, and its slot is the hole that values are moved into.
    /// Example: z values [5,2,8] with pivot 5. Right moves past 8, and 2 fills slot 0. Left meets
    /// right at 1, the pivot goes there, and the result is [2,5,8] with 1 returned.
    /// </summary>
    public static int GetSplitNum(List<ItemContentStru> unsort, int left, int right) {
        ItemContentStru pivot = unsort[left];
        float pivotZ = unsort[left].position.z;
        while (left < right) {
            while (left < right && pivotZ <= unsort[right].position.z) {
                right--;
            }
            unsort[left] = unsort[right];
            while (left < right && pivotZ >= unsort[left].position.z) {
                left++;
            }
            unsort[right] = unsort[left];
        }
        unsort[left] = pivot;
        return left;
    }
}

/// <summary>
/// This is a class, so ShiftToWorldPosition changes each entry in place. ExplainContentStr always
/// sets parent to null.
/// </summary>
public class ItemContentStru {
    public string itemId;
    public string prefabName;
    public Vector3 position;
    public Vector3 eulerAngles;
    public Vector3 scale;
    public string otherInfo;
    public Transform parent;
}

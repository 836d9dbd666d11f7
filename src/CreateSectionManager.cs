/*
 * Builds the endless track out of sections picked from table data and tracks the pooled roads and
 * items placed along it so they can be updated and recycled. Init loads the table rows into a
 * dictionary keyed by start scene, speed level and checkpoint flag, plus a separate list of flying
 * sections. StartRun resets the run state and places the first section. Each later
 * CreateNextSection picks the least-used row for the current key, then SetNextSectionData advances
 * the speed level and checkpoint flag. OnUpdate ticks sections and items and, every tenth frame,
 * returns items and roads left behind the player to their pools.
 */
using System.Collections.Generic;
using System.Text;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 生成路段管理器
/// </summary>
public class CreateSectionManager : MonoBehaviour
{
    /// <summary>
    /// 实例对象
    /// </summary>
    public static CreateSectionManager Instance;

    /// <summary>
    /// 下一个路段的场景类型
    /// </summary>
    private SceneType nextSceneType;

    /// <summary>
    /// 下一个路段的速度类型
    /// </summary>
    private SpeedType nextSpeedType;

    /// <summary>
    /// 当前速度类型路段的Index
    /// </summary>
    private int curSpeedSectionIndex;

    /// <summary>
    /// 是否有检查点（下一个路段类型）
    /// </summary>
    private bool nextHasCheckPoint = true;

    /// <summary>
    /// 路段名称列表
    /// </summary>
    private Dictionary<string, List<SectionStruct>> sectionDict = new Dictionary<string, List<SectionStruct>>();

    /// <summary>
    /// 物品列表
    /// </summary>
    private List<ItemBase> itemList = new List<ItemBase>();

    /// <summary>
    /// 连接块列表
    /// </summary>
    private List<RoadBase> roadList = new List<RoadBase>();

    /// <summary>
    /// 路段列表
    /// </summary>
    private List<Section> sectionList = new List<Section>();

    /// <summary>
    /// 飞行路段数据列表
    /// </summary>
    private List<SectionStruct> flySectionStructList = new List<SectionStruct>();

    /// <summary>
    /// 飞行路段列表
    /// </summary>
    private List<Section> flySectionList = new List<Section>();

    /// <summary>
    /// 路段池
    /// </summary>
    private SpawnPool roadPool;

    /// <summary>
    /// 物品池
    /// </summary>
    private SpawnPool itemPool;

    /// <summary>
    /// 路段的Prefab
    /// </summary>
    public Transform setionPrefab;

    /// <summary>
    /// 回收物品的临时变量
    /// </summary>
    private ItemBase itemBase;

    /// <summary>
    /// 回收路段的临时变量
    /// </summary>
    private RoadBase roadBase;

    /// <summary>
    /// 角色的Z轴坐标值
    /// </summary>
    private float playerZ;

    /// <summary>
    /// 物品数量
    /// </summary>
    private int itemCount;

    /// <summary>
    /// 地面数量
    /// </summary>
    private int roadCount;

    /// <summary>
    /// 路段数量
    /// </summary>
    private int sectionCount;

    /// <summary>
    /// 生成路段群时初始化（连接块）的Index
    /// </summary>
    public int roadIndex;

    /// <summary>
    /// 生成路段起始位置的路段Index
    /// </summary>
    public int curRoadIndex;

    /// <summary>
    /// 金币角度
    /// </summary>
    private float coinEulerAngles;

    /// <summary>
    /// 飞行回来结束实践
    /// </summary>
    [HideInInspector] public bool isEndFlyTime;

    /// <summary>
    /// 删除物品列表的距离
    /// </summary>
    private float despawnDis = 10;

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // 赋值实例对象
        Instance = this;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // 缓存路段和物品的池
        roadPool = PoolManager.Pools["RoadPool"];
        // Both pools must already be registered in PoolManager under these names, because the
        // indexer is used with no lookup check.
        itemPool = PoolManager.Pools["ItemPool"];
        // Clearing first lets Init run again without stacking duplicate rows in the dictionary or
        // the flying list.
        sectionDict.Clear();
        flySectionStructList.Clear();

        // 初始化路段数据
        InitSectionData();
    }

    /// <summary>
    /// 开始跑步
    /// </summary>
    /// <param name="sType"></param>
    public void StartRun(SceneType sType)
    {
        // Every run starts at speed level One on the scene the caller gives, and it expects a
        // checkpoint section first.
        nextSpeedType = SpeedType.One;
        nextSceneType = sType;
        nextHasCheckPoint = true;

        // This counts the sections placed at the current speed level, and SetNextSectionData
        // compares it with that level's configured count.
        curSpeedSectionIndex = 0;

        // The lists are only emptied here. This method does not despawn the objects they held;
        // ClearAll does that.
        flySectionList.Clear();
        sectionList.Clear();
        roadList.Clear();
        itemList.Clear();

        roadIndex = 0;
        // GetCurRoad looks for the road whose roadId equals curRoadIndex, so both indexes restart
        // at zero with each run.
        curRoadIndex = 0;
        isEndFlyTime = false;
        // This restarts the coin angle sequence, so GetCoinEulerAngles begins again from 0.
        coinEulerAngles = 0;

        // 生成第一组路段
        CreateFirstSection();
    }

    /// <summary>
    /// 设置下一个路段和速度
    /// </summary>
    /// <param name="sType">本路段的结束场景类型</param>
    /// <param name="isTurnRoad">是否是去往异次元的路段</param>
    private void SetNextSectionData(SceneType sType, bool isTurnRoad = false)
    {
        // The scene type is always taken over. The speed level and checkpoint flag only change
        // when the section is not a turn road.
        nextSceneType = sType;
        if (!isTurnRoad)
        {
            // With Speed1SectionCount at its default of 1, the first section raises the index to
            // 1, which reaches the count. The level then moves from One to Two and the index
            // restarts at 0.
            curSpeedSectionIndex++;

            int count = SectionSettingData.Instance.GetSectionCountBySpeedType(nextSpeedType);
            if (curSpeedSectionIndex >= count)
            {
                // Four is the top level. Once it is reached, the index keeps wrapping to 0 without
                // changing the level.
                if (nextSpeedType != SpeedType.Four)
                {
                    nextSpeedType = nextSpeedType + 1;
                }
                curSpeedSectionIndex = 0;
            }
            // This reads the new level's condition array at the new index, so each array needs at
            // least as many entries as its level's section count.
            nextHasCheckPoint = SectionSettingData.Instance.GetHasCheckPointBySpeedTypeIndex(nextSpeedType, curSpeedSectionIndex);
        }
    }

    /// <summary>
    /// 初始化路段数据
    /// </summary>
    private void InitSectionData()
    {
        // Rows are read from 1 to the row count inclusive, so table rows are one-based here.
        int row = SingletonBase<SectionData>.Instance.GetDataRow();

        var sb = new StringBuilder();
        List<SectionStruct> list;
        for (var i = 1; i <= row; i++)
        {
            // 是否有相同类型，有则不添加
            if (!string.IsNullOrEmpty(SingletonBase<SectionData>.Instance.GetTypeStr(i)))
            {
                // Rows with a non-empty type string are left out of both the dictionary and the
                // flying list.
                continue;
            }
            string sceneStr = SingletonBase<SectionData>.Instance.GetStartSceneType(i);
            string endSceneStr = SingletonBase<SectionData>.Instance.GetEndSceneType(i);
            string speedStr = SingletonBase<SectionData>.Instance.GetSpeedType(i);
            // Enum.Parse throws on a string that names no enum member, so one such row stops the
            // whole load.
            SceneType sType = (SceneType)System.Enum.Parse(typeof(SceneType), sceneStr);
            SceneType eType = (SceneType)System.Enum.Parse(typeof(SceneType), endSceneStr);
            SpeedType spType = (SpeedType)System.Enum.Parse(typeof(SpeedType), speedStr);
            bool hasTurnDoor = SingletonBase<SectionData>.Instance.GetHasTurnDoor(i);
            bool hasCheckPoint = SingletonBase<SectionData>.Instance.GetHasCheckPoint(i);

            SectionStruct section = new SectionStruct();
            section.id = i;
            section.sectionId = SingletonBase<SectionData>.Instance.GetItemId(i);
            // Every row starts at priority 0, and GetSectionByPriority raises it each time the row
            // is picked.
            section.priority = 0;
            section.startSceneType = sType;
            section.endSceneType = eType;
            section.speedType = spType;
            section.hasTurnDoor = hasTurnDoor;
            section.hasCheckPoint = hasCheckPoint;

            // A row whose start and end scenes are both Null is a flying section. It is kept only
            // in flySectionStructList and never gets a dictionary key.
            if (sType == SceneType.Null && eType == SceneType.Null)
            {
                // 飞行关卡
                flySectionStructList.Add(section);
                continue;
            }

            // The key is the start scene, speed and checkpoint flag joined by underscores, such as
            // City2_One_True. The raw table strings are used, so GetSectionStructList only finds a
            // row whose strings read exactly like the enum names.
            sb.Append(sceneStr);
            sb.Append("_");
            sb.Append(speedStr);
            sb.Append("_");
            sb.Append(hasCheckPoint.ToString());

            string key = sb.ToString();
            // Rows that share a key collect in one list, which becomes the candidate pool for that
            // key.
            if (sectionDict.ContainsKey(key))
            {
                list = sectionDict[key];
            }
            else
            {
                list = new List<SectionStruct>();
            }
            list.Add(section);
            sectionDict[key] = list;

            // This resets the builder for the next row. Skipped and flying rows leave by continue
            // before anything is appended, so the builder is empty for them too.
            sb.Length = 0;
        }
    }

    /// <summary>
    /// 设置Section数据
    /// </summary>
    /// <param name="sectionStruct"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    private Section CreateSection(SectionStruct sectionStruct, Vector3 pos)
    {
        // 创建路段Prefab
        Transform sectionTran = Instantiate(setionPrefab);
        // Each section is a fresh instance of setionPrefab placed under this manager, not a pooled
        // object, which is why RemoveAllFlySection uses Destroy.
        sectionTran.parent = transform;
        // 设置初始旋转与坐标
        sectionTran.position = pos;
        sectionTran.eulerAngles = Vector3.zero;

        Section section = sectionTran.GetComponent<Section>();
        // Section builds its content from the row id and the prefab id.
        section.InitById(sectionStruct.id, sectionStruct.sectionId);

        // The caller sets isFlySection just before this call, and the flag decides which list
        // ticks the section in OnUpdate.
        if (sectionStruct.isFlySection)
        {
            flySectionList.Add(section);
        }
        else
        {
            sectionList.Add(section);
        }

        return section;
    }

    /// <summary>
    /// 创建第一段路
    /// </summary>
    public void CreateFirstSection()
    {
        // A null result means no rows match the current key. Nothing is placed and the
        // next-section state is not advanced.
        SectionStruct section = GetSectionByPriority();
        if (section == null)
        {
            return;
        }
        section.isFlySection = false;
        // The first section always starts at z 23.5.
        CreateSection(section, new Vector3(0, 0, 23.5f));

        // Advancing after placement means the key for the following section starts from this
        // section's end scene.
        SetNextSectionData(section.endSceneType);
    }

    /// <summary>
    /// 创建路段
    /// </summary>
    /// <param name="pos">下一个路段的坐标</param>
    public void CreateNextSection(Vector3 pos)
    {
        // This follows the same flow as CreateFirstSection, except that the caller supplies the
        // position.
        SectionStruct section = GetSectionByPriority();
        if (section == null)
        {
            return;
        }
        section.isFlySection = false;
        CreateSection(section, pos);

        SetNextSectionData(section.endSceneType);
    }

    /// <summary>
    /// 创建飞行路段
    /// </summary>
    /// <param name="pos"></param>
    public void CreateFlySection(Vector3 pos)
    {
        // Flying rows come only from InitSectionData, and with none loaded nothing is placed.
        if (flySectionStructList == null || flySectionStructList.Count < 1)
        {
            print("FlySectionStructList数据为空！");
            return;
        }

        // Random.Range with int arguments excludes the upper bound, so any index from 0 to Count -
        // 1 can come up. Priority plays no part for flying sections.
        int index = Random.Range(0, flySectionStructList.Count);
        SectionStruct section = flySectionStructList[index];
        // The flag is written on the shared row object that stays in flySectionStructList.
        section.isFlySection = true;
        // Flying placement does not call SetNextSectionData, so the normal sequence resumes where
        // it stopped.
        CreateSection(section, pos);
    }

    /// <summary>
    /// 根据下一个块的类型创建块
    /// </summary>
    /// <returns></returns>
    private List<SectionStruct> GetSectionStructList()
    {
        // This builds the same key format as InitSectionData from the state that
        // SetNextSectionData keeps.
        var sb = new StringBuilder();
        sb.Append(nextSceneType.ToString());
        sb.Append("_");
        sb.Append(nextSpeedType.ToString());
        sb.Append("_");
        sb.Append(nextHasCheckPoint.ToString());

        string key = sb.ToString();
        if (sectionDict.ContainsKey(key))
        {
            return sectionDict[key];
        }
        // It returns the stored list itself, so sorting and priority changes made by the caller
        // persist between picks.
        return null;
    }

    /// <summary>
    /// 按优先级比较路段
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    private int CompareSection(SectionStruct x, SectionStruct y)
    {
        // Ascending order puts the least-picked rows first after sorting.
        return x.priority.CompareTo(y.priority);
    }

    /// <summary>
    /// 根据优先级随机获取大块
    /// </summary>
    /// <returns></returns>
    private SectionStruct GetSectionByPriority()
    {
        List<SectionStruct> list = GetSectionStructList();
        if (list == null || list.Count < 1)
        {
            print("SectionStructList数据为空！");
            return null;
        }
        // 排序
        list.Sort(CompareSection);
        // This collects the leading run of entries that share the smallest priority. The loop
        // stops at the first higher one because the list is sorted.
        var lowestPriorityList = new List<SectionStruct> {list[0]};
        for (var i = 1; i < list.Count; i++)
        {
            if (list[i].priority != list[0].priority)
            {
                break;
            }
            lowestPriorityList.Add(list[i]);
        }
        // 随机机选取最小优先级中的数据
        int index = Random.Range(0, lowestPriorityList.Count);
        SectionStruct section = lowestPriorityList[index];
        // 增加该块选择的优先级，即降低后期选择该块的机率
        section.priority++;
        return section;
    }

    /// <summary>
    /// 清除块
    /// </summary>
    public void ClearAll()
    {
        // 移除路段
        RemoveAllSection();

        // 移除所有物品
        RemoveAllItem();

        // 移除所有的建筑和连接块
        RemoveAllRoad();
    }

    /// <summary>
    /// 清除块
    /// </summary>
    public void ClearAllWithoutCurRoad(float posZ, SceneType sType)
    {
        // 设置下一个路段的类型和速度
        SetNextSectionData(sType, true);

        // 移除路段
        RemoveAllSection();

        // 移除所有物品
        RemoveAllItem();

        // 增加一个空块
        RoadBase roadBase = GetCurRoad();
        // This requires a road whose roadId equals curRoadIndex. Its end point gives x and y,
        // while z is replaced by posZ.
        var posTemp = roadBase.endPointTran.position;

        posTemp.z = posZ;
        // Three empty roads are laid from 3.8 before posZ at 43.8 spacing, so they start at -3.8,
        // 40 and 83.8 relative to posZ.
        StartCoroutine(CreateEmptyRoad(sType, posTemp - new Vector3(0, 0, 3.8f)));
        // The coroutine runs up to its first yield inside StartCoroutine, so at least the first
        // empty road, tagged roadId -1, is already in roadList here and is kept. Every other road
        // is recycled.
        RemoveRoadWithoutById(-1);
        // 127.6 is 83.8 plus one more 43.8 step, the spot right after the third empty road.
        CreateNextSection(posTemp + new Vector3(0, 0, 127.6f));
    }

    /// <summary>
    /// 生成一个空路段
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator CreateEmptyRoad(SceneType sType, Vector3 pos)
    {
        string roadPrefabName = string.Empty;
        string environmentPrefabName = string.Empty;

        // Only the City2 to City5 scenes get prefab names here.
        switch (sType)
        {
            case SceneType.City2:
                roadPrefabName = "B_Road1";
                environmentPrefabName = "Saiwen_Road1";
                break;
            case SceneType.City3:
                roadPrefabName = "B_Road3";
                environmentPrefabName = "City3_Road1";
                break;
            case SceneType.City4:
                roadPrefabName = "B_Road4";
                environmentPrefabName = "City4_Road1";
                break;
            case SceneType.City5:
                roadPrefabName = "B_Road5";
                environmentPrefabName = "City5_Road1";
                break;
        }

        for (int i = 0; i < 3; i++)
        {
            // 连接块
            Transform roadTran = roadPool.Spawn(roadPrefabName);
            RoadBase roadBase = roadTran.GetComponent<RoadBase>();
            roadTran.position = pos;
            roadTran.eulerAngles = Vector3.zero;
            roadTran.localScale = Vector3.one;
            roadTran.gameObject.SetActive(true);
            // roadId -1 marks these empty roads so that RemoveRoadWithoutById(-1) keeps them.
            roadBase.Init(-1);
            ItemOtherInfo.Instance.SetOtherInfoWithEnvironment(roadTran, environmentPrefabName);
            AddRoad(roadBase);

            pos += new Vector3(0, 0, 43.8f);
            
            // This waits until the frame count is a multiple of 10 before going on, which spreads
            // the three spawns over frames. When the count is already a multiple, there is no
            // wait.
            while (Time.frameCount % 10 != 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// 实时更新块循环
    /// </summary>
    /// <param name="deltaTime"></param>
    public void OnUpdate(float deltaTime)
    {
        // 路段
        sectionCount = sectionList.Count;
        // Reverse loops let RemoveAt drop an entry without skipping the next one. Destroyed Unity
        // objects compare equal to null, which is how dead sections leave the lists.
        for (int i = sectionCount - 1; i >= 0; i--)
        {
            if (sectionList[i] == null)
            {
                sectionList.RemoveAt(i);
                continue;
            }
            sectionList[i].OnUpdate(deltaTime);
        }

        // 飞行路段
        sectionCount = flySectionList.Count;
        for (int i = sectionCount - 1; i >= 0; i--)
        {
            if (flySectionList[i] == null)
            {
                flySectionList.RemoveAt(i);
                continue;
            }
            flySectionList[i].OnUpdate(deltaTime);
        }

        // 获取角色位置
        playerZ = PlayerController.Instance.transform.position.z;
        // 刷新物品循环
        int count = itemList.Count;
        // Items are ticked every frame, but the despawn test only runs on every tenth frame.
        for (int i = count - 1; i >= 0; i--)
        {
            itemBase = itemList[i];
            itemBase.OnUpdate(deltaTime);
            if (Time.frameCount % 10 != 0)
            {
                continue;
            }
            // For example, with playerZ at 100 and DespawnZ at 85 the gap is 15, which is more
            // than despawnDis of 10, so the item is recycled.
            if (playerZ - itemBase.DespawnZ > despawnDis)
            {
                // Items with id 6 are treated as groups whose children are returned over several
                // frames. All other items go straight back to the item pool.
                if (itemBase.id == 6)
                    RecycleGroup(itemBase);
                else
                    itemPool.Despawn(itemBase.transform);
                itemBase.Recycle();
                itemList.RemoveAt(i);
            }
        }

        // Only the head of roadList is checked, one road per tenth frame, which relies on roads
        // being appended in track order.
        if (Time.frameCount % 10 == 0 && roadList.Count > 0)
        {
            roadBase = roadList[0];
            // 判断在摄像机后面就删除
            if (playerZ - roadBase.endPointTran.position.z > despawnDis)
            {
                RecycleRoad(roadBase.transform);
                roadList.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// 回收物品组
    /// </summary>
    /// <param name="itemBase"></param>
    /// <param name="quickly">是否快速回收</param>
    private void RecycleGroup(ItemBase itemBase, bool quickly = false)
    {
        // The callers that clear many items at once pass quickly as true, so the whole group
        // empties in one frame.
        StartCoroutine(IERecycleGroup(itemBase, quickly));
    }

    private System.Collections.IEnumerator IERecycleGroup(ItemBase itemBase, bool quickly)
    {
        // The cast assumes the item is a GroupBase, which is how every caller handles id 6 items.
        GroupBase groupBase = itemBase as GroupBase;
        int childCount = groupBase.itemList.Count;
        // Children are handled from last to first. Each one is recycled, despawned, moved under
        // the pool's transform and removed from the group's list. Without quickly, one child is
        // handled per frame.
        for (int j = childCount - 1; j >= 0; j--)
        {
            groupBase.itemList[j].Recycle();
            itemPool.Despawn(groupBase.itemList[j].transform);
            groupBase.itemList[j].transform.parent = itemPool.transform;
            groupBase.itemList.RemoveAt(j);

            if (!quickly)
                yield return new WaitForEndOfFrame();
        }

        // The group object itself returns to the pool only after all of its children.
        itemPool.Despawn(itemBase.transform);
    }

    /// <summary>
    /// 设置物品组双倍金币
    /// </summary>
    /// <param name="itemBase"></param>
    private void SetGroupDoubleCoin(ItemBase itemBase)
    {
        GroupBase groupBase = itemBase as GroupBase;
        StartCoroutine(IEGroupDoubleCoin(groupBase));
    }

    /// <summary>
    /// 设置物品组双倍金币
    /// </summary>
    /// <param name="groupBase"></param>
    /// <returns></returns>
    private System.Collections.IEnumerator IEGroupDoubleCoin(GroupBase groupBase)
    {
        // childCount is captured once, so the checks below guard against the group being recycled
        // or its list shrinking while the loop waits between frames.
        int childCount = groupBase.itemList.Count;
        for (int i = 0; i < childCount; i++)
        {
            if (groupBase == null || groupBase.itemList == null)
            {
                break;
            }
            if (i >= groupBase.itemList.Count)
            {
                break;
            }
            if (groupBase.itemList[i] == null)
            {
                continue;
            }
            // Only children with id 1 are treated as coins and doubled, at a rate of one per
            // frame.
            if (groupBase.itemList[i].id == 1)
            {
                CoinProp coinProp = groupBase.itemList[i] as CoinProp;
                coinProp.SetDoubleCoin(true);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// 添加物品
    /// </summary>
    /// <param name="item"></param>
    public void AddItem(ItemBase item)
    {
        // Items added here are ticked and recycled by OnUpdate.
        itemList.Add(item);
    }

    /// <summary>
    /// 移除所有的物品
    /// </summary>
    public void RemoveAllItem()
    {
        // 移除所有物品
        itemCount = itemList.Count;
        // Items are removed from back to front, and groups are emptied in a single frame.
        for (int i = itemCount - 1; i >= 0; i--)
        {
            if (itemList[i].id == 6)
                RecycleGroup(itemList[i], true);
            else
                itemPool.Despawn(itemList[i].transform);
            itemList[i].Recycle();
            itemList.RemoveAt(i);
        }
    }

    /// <summary>
    /// 根据距离移除物品
    /// </summary>
    /// <param name="distance"></param>
    public void RemoveItemByDistance(float playerPosZ, float distance, bool isKeepTurnDoor = true)
    {
        // 移除所有物品
        itemCount = itemList.Count;
        for (int i = itemCount - 1; i >= 0; i--)
        {
            // This selects every item whose z lies less than distance ahead of playerPosZ, which
            // includes every item behind the player.
            if (itemList[i].transform.position.z - playerPosZ < distance)
            {
                if (itemList[i].id == 6)
                    RecycleGroup(itemList[i], true);
                else
                {
                    // Ids 16 and 56 are always kept, and id 22 is kept while isKeepTurnDoor is
                    // true. A kept item stays in itemList.
                    if (itemList[i].id == 16 || itemList[i].id == 56)
                    {
                        continue;
                    }
                    if (isKeepTurnDoor && itemList[i].id == 22)
                    {
                        continue;
                    }
                    itemPool.Despawn(itemList[i].transform);
                }
                itemList[i].Recycle();
                itemList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 设置双倍金币
    /// </summary>
    public void SetDoubleCoin()
    {
        // Groups double their coins over several frames through a coroutine, while loose id 1
        // items are doubled at once.
        itemCount = itemList.Count;
        for (int i = 0; i < itemCount; i++)
        {
            if (itemList[i] == null)
            {
                continue;
            }
            if (itemList[i].id == 6)
            {
                SetGroupDoubleCoin(itemList[i]);
            }
            else if (itemList[i].id == 1)
            {
                CoinProp coinProp = itemList[i] as CoinProp;
                coinProp.SetDoubleCoin(true);
            }
        }
    }

    /// <summary>
    /// 回收块
    /// </summary>
    private void RecycleRoad(Transform roadTran)
    {
        // Each road needs an EnvironmentGroup child. Only that child's first child, if there is
        // one, goes back to the road pool under the pool's transform, and then the road itself
        // follows.
        Transform environmentGroupTran = roadTran.Find("EnvironmentGroup");
        if (environmentGroupTran.childCount > 0)
        {
            Transform tempTf = environmentGroupTran.GetChild(0);
            roadPool.Despawn(tempTf);
            tempTf.parent = roadPool.transform;
        }
        // 减少块在场景画面的数量
        roadPool.Despawn(roadTran);
    }

    /// <summary>
    /// 添加块
    /// </summary>
    /// <param name="road"></param>
    public void AddRoad(RoadBase road)
    {
        roadList.Add(road);
    }

    /// <summary>
    /// 移除所有块
    /// </summary>
    public void RemoveAllRoad()
    {
        roadCount = roadList.Count;
        for (int i = roadCount - 1; i >= 0; i--)
        {
            RecycleRoad(roadList[i].transform);
            roadList.RemoveAt(i);
        }
    }

    /// <summary>
    /// 移除所有块不包括指定ID
    /// </summary>
    public void RemoveRoadWithoutById(int Id)
    {
        // Roads whose roadId equals Id are kept. ClearAllWithoutCurRoad passes -1 so that the
        // empty roads stay.
        roadCount = roadList.Count;
        for (int i = roadCount - 1; i >= 0; i--)
        {
            if (roadList[i].roadId == Id)
            {
                continue;
            }
            RecycleRoad(roadList[i].transform);
            roadList.RemoveAt(i);
        }
    }

    /// <summary>
    /// 获取当前RoadBase
    /// </summary>
    /// <returns></returns>
    public RoadBase GetCurRoad()
    {
        // This returns the first road whose roadId equals curRoadIndex, or null if none does.
        roadCount = roadList.Count;
        for (int i = 0; i < roadCount; i++)
        {
            if (roadList[i].roadId == curRoadIndex)
            {
                return roadList[i];
            }
        }
        return null;
    }
    
    /// <summary>
    /// 移除路段
    /// </summary>
    /// <param name="section"></param>
    public void RemoveSection(Section section)
    {
        // This takes one section out of the track list without recycling it.
        sectionList.Remove(section);
    }

    /// <summary>
    /// 移除所有路段
    /// </summary>
    public void RemoveAllSection()
    {
        // 移除路段
        sectionCount = sectionList.Count;
        // The list is not cleared here. It is walked backward, so if Recycle removes its own entry
        // through RemoveSection, the indices still to be visited are unaffected.
        for (int i = sectionCount - 1; i >= 0; i--)
        {
            sectionList[i].Recycle();
        }
    }

    /// <summary>
    /// 移除所有飞行路段
    /// </summary>
    public void RemoveAllFlySection()
    {
        // Flying sections were created with Instantiate, so they are destroyed rather than pooled.
        sectionCount = flySectionList.Count;
        for (int i = sectionCount - 1; i >= 0; i--)
        {
            Destroy(flySectionList[i].gameObject);
            flySectionList.RemoveAt(i);
        }
    }

    /// <summary>
    /// 金币旋转角度
    /// </summary>
    /// <returns></returns>
    public float GetCoinEulerAngles()
    {
        // This returns the current angle before advancing it. With coinDeltaAngle at 15, calls
        // give 0, 15, 30 and so on up to 345, then 0 again once the stored value reaches 360.
        float eulerY = coinEulerAngles % 360;
        coinEulerAngles += SectionSettingData.Instance.coinDeltaAngle;
        return eulerY;
    }
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Player save data kept in the "PlayerData" JSON store. Setters change the in-memory value and
/// raise the matching event. Only some setters call SaveData themselves; the rest rely on a later
/// save.
/// </summary>
public class PlayerData : IJsonData<PlayerData>
{
    /// <summary>
    /// Energy数值发生改变时触发
    /// </summary>
    public Action<int> EnergyChangeEvent;
    /// <summary>
    /// Crystal数值发生改变时触发
    /// </summary>
    public Action<int> CrystalChangeEvent;
    /// <summary>
    /// Key数值发生改变时触发
    /// </summary>
    public Action<int> KeyChangeEvent;
    /// <summary>
    /// Magnet数值发生改变时触发
    /// </summary>
    public Action<int> MagnetChangeEvent;
    /// <summary>
    /// Shield数值发生改变时触发
    /// </summary>
    public Action<int> ShieldChangeEvent;
    /// <summary>
    /// Cloak数值发生改变时触发
    /// </summary>
    public Action<int> CloakChangeEvent;
    /// <summary>
    /// DoubleScore数值发生改变时触发
    /// </summary>
    public Action<int> DoubleScoreChangeEvent;
    /// <summary>
    /// DoubleEnergy数值发生改变时触发
    /// </summary>
    public Action<int> DoubleEnergyChangeEvent;
    /// <summary>
    /// Score数值发生改变时触发通知UIManager更新UI
    /// </summary>
    public Action<int> ScoreChangeEvent;
    /// <summary>
    /// ScoreMultiple数值发生改变时触发通知UIManager更新UI
    /// </summary>
    public Action<int> ScoreMultipleChangeEvent;
    /// <summary>
    /// NormalTreasureCount数值发生改变时触发
    /// </summary>
    public Action<int> NormalTreasureCountChangeEvent;
    /// <summary>
    /// NormalTreasure状态发生改变时触发
    /// </summary>
    public Action<NormalTreasureState> NormalTreasureStateChangeEvent;
    /// <summary>
    /// FreeTreasure状态发生改变时触发
    /// </summary>
    public Action<FreeTreasureState> FreeTreasureStateChangeEvent;
    /// <summary>
    /// 角色单元解锁状态发生改变时触发
    /// </summary>
    public Action<int[]> BuildUnitStateChangeEvent;
    /// <summary>
    /// 画质改变事件
    /// </summary>
    public Action<DeviceQualityLevel> QualityLevelChangeEvent;
    /// <summary>
    /// 语言改变事件
    /// </summary>
    public Action<LanguageType> LanguageChangeEvent;

    public PlayerData()
    {
        // The store is named "PlayerData"; every Get/SetProperty key below is read from and
        // written to it.
        InitData("PlayerData", CopyToPersistentWhenExist: true, IsSaveNow: true);
    }
    /// <summary>
    /// 清除外界事件的引用
    /// </summary>
    public void ClearPlayerDataChangeEvent()
    {
        // Drops every subscriber at once, including handlers added elsewhere. Call it before
        // listeners are destroyed so later changes don't reach dead objects.
        EnergyChangeEvent = null;
        CrystalChangeEvent = null;
        KeyChangeEvent = null;
        MagnetChangeEvent = null;
        ShieldChangeEvent = null;
        CloakChangeEvent = null;
        DoubleScoreChangeEvent = null;
        ScoreChangeEvent = null;
        DoubleEnergyChangeEvent = null;
        NormalTreasureCountChangeEvent = null;
        BuildUnitStateChangeEvent = null;
        QualityLevelChangeEvent = null;
        LanguageChangeEvent = null;
        NormalTreasureStateChangeEvent = null;
        ScoreMultipleChangeEvent = null;
        FreeTreasureStateChangeEvent = null;
    }

    /// <summary>
    /// 获取平台类型
    /// </summary>
    /// <returns></returns>
    public string GetPlatformType()
    {
        return GetProperty("PlatformType").ToString();
    }
    /// <summary>
    /// 设置平台类型
    /// </summary>
    /// <param name="platform">Platform.</param>
    public void SetPlatformType(string platform)
    {
        SetProperty("PlatformType", platform);
    }
    /// <summary>
    /// 获取频道类型
    /// </summary>
    /// <returns>The channel type.</returns>
    public string GetChannelType()
    {
        return GetProperty("ChannelType").ToString();
    }
    /// <summary>
    /// 设置频道类型
    /// </summary>
    /// <param name="channel">Channel.</param>
    public void SetChannelType(string channel)
    {
        SetProperty("ChannelType", channel);
    }
    /// <summary>
    /// 获取付费方式
    /// </summary>
    /// <returns>The pay version type.</returns>
    public string GetPayVersionType()
    {
        return GetProperty("PayVersionType").ToString();
    }
    /// <summary>
    /// 设置付费方式
    /// </summary>
    /// <param name="ver">Ver.</param>
    public void SetPayVersionType(string ver)
    {
        SetProperty("PayVersionType", ver);
    }
    #region 角色状态
    /// <summary>
    /// 获取当前被选择的角色
    /// </summary>
    /// <returns>The selected model.</returns>
    public int GetSelectedModel()
    {
        // A direct cast unboxes, so the stored value must be a boxed int; any other stored type
        // throws InvalidCastException.
        return (int)GetProperty("PlayerState", "SelectedModel");
    }
    /// <summary>
    /// 设置当前被选择的角色
    /// </summary>
    /// <param name="modelId">Model identifier.</param>
    public void SetSelectedModel(int modelId)
    {
        SetProperty("PlayerState", "SelectedModel", modelId);
    }
    /// <summary>
    /// 获取是否为新玩家
    /// </summary>
    /// <returns><c>true</c>, if new player was gotten, <c>false</c> otherwise.</returns>
    public bool GetIsNewPlayer()
    {
        // Unboxing cast: the stored value must be a boxed bool.
        return (bool)GetProperty("PlayerState", "IsNewPlayer");
    }
    /// <summary>
    /// 设置是否为新玩家
    /// </summary>
    /// <param name="bValu">If set to <c>true</c> b valu.</param>
    public void SetIsNewPlayer(bool bValu)
    {
        SetProperty("PlayerState", "IsNewPlayer", bValu);
        // Saved at once, unlike most setters in this class.
        SaveData();
    }
    /// <summary>
    /// 获取解锁的角色
    /// </summary>
    /// <returns>The character state.</returns>
    public int[] GetCharacterState()
    {
        string strValue = GetProperty("PlayerState", "CharacterState").ToString();
        // CharacterState is a '|'-separated list with one slot per character.
        return ConvertTool.StringToAnyTypeArray<int>(strValue, '|');
    }
    /// <summary>
    /// 设置解锁的角色
    /// </summary>
    /// <param name="state">State.</param>
    public void SetCharacterState(string state)
    {
        SetProperty("PlayerState", "CharacterState", state);
    }
    /// <summary>
    /// 设置解锁的角色
    /// </summary>
    /// <param name="ModelId">Model identifier.</param>
    public void SetCharacterState(int ModelId)
    {
        // Valid ids are 100 to 600 inclusive.
        if (ModelId > 600 || ModelId < 100)
        {
            Debug.LogError("SetCharacterState Id is error");
            return;
        }
        int[] characterState = GetCharacterState();
        // The slot is ModelId / 100 - 1, so 100 goes to slot 0 and 600 to slot 5; 350 also lands
        // in slot 2 by integer division. The slot stores the id itself as the unlocked marker.
        characterState[ModelId / 100 - 1] = ModelId;
        string stateStr = ConvertTool.AnyTypeArrayToString<int>(characterState,"|");
        // Written in memory only; no SaveData here.
        SetCharacterState(stateStr);
    }
	/// <summary>
	/// 获取该模型对应的升级道具等级
	/// </summary>
	/// <returns>The pop level.</returns>
	/// <param name="modelId">Model identifier.</param>
	public int[] GetCharacterPopLevel(int modelId)
	{
        if (modelId > 600 || modelId < 100)
        {
            Debug.LogError("GetCharacterPopLevel Id is error");
            return null;
        }
        int modeIndex = Util.GetModelIndex(modelId);
		// The key is the model index as text; the value is a '|'-separated list of prop levels.
		string popLevelStr = GetProperty("UpgradePropLevel", modeIndex.ToString()).ToString();
		return ConvertTool.StringToAnyTypeArray<int>(popLevelStr, '|');
	}
	/// <summary>
	/// 获取该模型对应的升级道具指定索引的等级
	/// </summary>
	/// <returns>The load level.</returns>
	/// <param name="modelId">Model identifier.</param>
	/// <param name="upgradePropIndex">Upgrade property index.</param>
	public int GetCharacterPopLevel(int modelId,int upgradePropIndex)
	{
		// Valid upgradePropIndex values are 0 to 3.
		if(upgradePropIndex>3 || modelId < 0)
        {
            Debug.LogError("GetCharacterPopLevel index is error");
            return 0;
        }
		int[] propLevelArray =  GetCharacterPopLevel(modelId);
		return propLevelArray[upgradePropIndex];
	}
	/// <summary>
	/// 设置该模型对应的升级道具指定索引的等级
	/// </summary>
	/// <param name="modelId">Model identifier.</param>
	/// <param name="upgradePropIndex">Upgrade property index.</param>
	/// <param name="propLevel">Property level.</param>
	public void SetCharacterPopLevel(int modelId,int upgradePropIndex,int propLevel)
	{
        if (modelId > 600 || modelId < 100)
        {
            Debug.LogError("SetCharacterPopLevel id is error");
            return;
        }
        if (upgradePropIndex > 3 || modelId < 0)
        {
            Debug.LogError("SetCharacterPopLevel index is error");
            return;
        }
		int[] propLevelArray =  GetCharacterPopLevel(modelId);
		// Edits the parsed copy, then writes the whole list back as one string.
		propLevelArray[upgradePropIndex] = propLevel;
        int modelIndex = Util.GetModelIndex(modelId);
		SetProperty("UpgradePropLevel",modelIndex.ToString(),ConvertTool.AnyTypeArrayToString<int>(propLevelArray,"|"));
		// Saved at once.
		SaveData();
    }
    #endregion

    #region 场景状态
    /// <summary>
    /// 获取当前选择的场景
    /// </summary>
    /// <returns>The scene.</returns>
    public int GetSelectScene()
    {
        return (int)GetProperty("PlayerState", "SelectScene");
    }
    /// <summary>
    /// 设置当前选择的场景
    /// </summary>
    /// <param name="sceneIndex">Scene index.</param>
    public void SetSelectScene(int sceneIndex)
    {
        if (sceneIndex < 1 || sceneIndex > 6)
        {
            Debug.LogError("sceneIdex is error");
        }
        SetProperty("PlayerState", "SelectScene", sceneIndex);
        SingletonBase<PlayerData>.Instance.SaveData();
    }
    /// <summary>
    /// 获取场景状态
    /// </summary>
    /// <returns>The scene state.</returns>
    public int[] GetSceneState()
    {
        string strValue = GetProperty("PlayerState", "SceneState").ToString();
        return ConvertTool.StringToAnyTypeArray<int>(strValue, '|');
    }
    /// <summary>
    /// 设置场景状态数组
    /// </summary>
    /// <param name="stateArray">State array.</param>
    void SetSceneState(int[] stateArray)
    {
        // SceneState must have exactly five entries; any other length writes nothing.
        if (stateArray.Length != 5)
        {
            Debug.LogError("stateArray length is error");
            return;
        }

        SetProperty("PlayerState", "SceneState", ConvertTool.AnyTypeArrayToString<int>(stateArray, "|"));
    }
    /// <summary>
    /// 设置指定场景的状态
    /// </summary>
    /// <param name="sceneIndex">Scene index.</param>
    /// <param name="state">State.</param>
    public void SetSceneState(int sceneIndex, int state)
    {
        if (sceneIndex < 1 || sceneIndex > 5)
        {
            Debug.LogError("sceneIdex is error");
            return;
        }
        int[] sceneState = GetSceneState();
        // State is forced to 0 or 1, so 5 becomes 1 and -2 becomes 0.
        state = Mathf.Clamp(state, 0, 1);
        // sceneIndex is 1-based: scene 1 is slot 0.
        sceneState[sceneIndex - 1] = state;
        SetSceneState(sceneState);
    }
    #endregion

    #region 道具
    /// <summary>
    /// 获取道具数目
    /// </summary>
    /// <returns>The prop num.</returns>
    public int GetPropNum(PropType type)
    {
        // The key is the enum member name, so renaming a PropType member loses its saved count.
        return (int)GetProperty("Prop", type.ToString());
    }

    /// <summary>
    /// 设置道具数目
    /// </summary>
    /// <param name="num">Number.</param>
    public void SetPropNum(PropType type, int num)
    {
        // The value is stored before listeners run, so a handler that calls GetPropNum sees the
        // new count. Nothing is saved here.
        SetProperty("Prop", type.ToString(), num);
        switch (type)
        {
            case PropType.Energy:
                if (EnergyChangeEvent != null)
                {
                    EnergyChangeEvent(num);
                }
                break;
            case PropType.Crystal:
                if (CrystalChangeEvent != null)
                {
                    CrystalChangeEvent(num);
                }
                break;
            case PropType.Key:
                if (KeyChangeEvent != null)
                {
                    KeyChangeEvent(num);
                }
                break;
            case PropType.Magnet:
                if (MagnetChangeEvent != null)
                {
                    MagnetChangeEvent(num);
                }
                break;
            case PropType.Shield:
                if (ShieldChangeEvent != null)
                {
                    ShieldChangeEvent(num);
                }
                break;
            // Aircraft reports through CloakChangeEvent.
            case PropType.Aircraft:
                if (CloakChangeEvent != null)
                {
                    CloakChangeEvent(num);
                }
                break;
            case PropType.DoubleScore:
                if (DoubleScoreChangeEvent!=null)
                {
                    DoubleScoreChangeEvent(num);
                }
                break;
            case PropType.DoubleEnergy:
                if (DoubleEnergyChangeEvent!=null)
                {
                    DoubleEnergyChangeEvent(num);
                }
                break;
        }

    }

    /// <summary>
    /// 增加道具数目
    /// </summary>
    /// <param name="num">Number.</param>
    public void AddPropNum(PropType type, int num)
    {
        int curValue = GetPropNum(type);
        // No bounds are applied here. Reducing 3 by 5 stores -2.
        SetPropNum(type, curValue + num);
    }
    /// <summary>
    /// 减少道具数目
    /// </summary>
    /// <param name="num">Number.</param>
    public void ReducePropNum(PropType type, int num)
    {
        int curValue = GetPropNum(type);
        SetPropNum(type, curValue - num);
    }
    #endregion

    #region 得分
    /// <summary>
    /// 设置历史记录
    /// </summary>
    /// <param name="score">Score.</param>
    public void SetScoreHistoryRecord(int score)
    {
        // Overwrites the stored record with no comparison to the old one; the caller decides
        // whether it is higher.
        SetProperty("Score", "HistoryRecord", score);
        if (ScoreChangeEvent != null)
        {
            ScoreChangeEvent(score);
        }
    }
    /// <summary>
    /// 获取历史记录
    /// </summary>
    /// <returns>The score history record.</returns>
    public int GetScoreHistoryRecord()
    {
        return (int)GetProperty("Score", "HistoryRecord");
    }
    /// <summary>
    /// 设置分数的倍数
    /// </summary>
    /// <param name="multiple">Multiple.</param>
    public void SetScoreMultiple(int multiple)
    {
        // Listeners get the new multiple, not the amount added.
        SetProperty("Score", "Multiple", multiple);
        if (ScoreMultipleChangeEvent != null)
        {
            ScoreMultipleChangeEvent(multiple);
        }
    }
    /// <summary>
    ///  得到分数的倍数
    /// </summary>
    /// <returns>The score multiple.</returns>
    public int GetScoreMultiple()
    {
        return (int)GetProperty("Score", "Multiple");
    }
    /// <summary>
    /// 增加分数的倍数
    /// </summary>
    /// <param name="multiple">Multiple.</param>
    public void AddScoreMultiple(int multiple)
    {
        int curScoreMul = GetScoreMultiple();
        // Adds to the current multiple, e.g. 2 plus 1 stores 3.
        SetScoreMultiple(curScoreMul + multiple);
    }
    #endregion

    #region 设置
    /// <summary>
    /// 获取音效是否开启
    /// </summary>
    /// <returns><c>true</c>, if sound state was gotten, <c>false</c> otherwise.</returns>
    public bool GetSoundState()
    {
        // Going through ToString accepts either a stored bool or "True"/"False" text; bool.Parse
        // ignores case and throws FormatException on anything else.
        return bool.Parse(GetProperty("Setting", "SoundOn").ToString());
    }


    /// <summary>
    /// 设置音效是否开启
    /// </summary>
    /// <param name="state">If set to <c>true</c> state.</param>
    public void SetSoundState(bool state)
    {
        SetProperty("Setting", "SoundOn", state);
    }
    /// <summary>
    /// 获取音乐是否开启
    /// </summary>
    /// <returns><c>true</c>, if music state was gotten, <c>false</c> otherwise.</returns>
    public bool GetMusicState()
    {
        return bool.Parse(GetProperty("Setting", "MusicOn").ToString());
    }
    /// <summary>
    /// 设置音乐是否开启
    /// </summary>
    /// <param name="state">If set to <c>true</c> state.</param>
    public void SetMusicState(bool state)
    {
        SetProperty("Setting", "MusicOn", state);
    }

    /// <summary>
    /// 获取音效的播放音量
    /// </summary>
    /// <returns>The sound volume.</returns>
    public float GetSoundVolume()
    {
        // Parsed from text, so a stored int or double both work.
        return float.Parse(GetProperty("Setting", "SoundVolume").ToString());
    }
    /// <summary>
    /// 设置音效的播放音量
    /// </summary>
    /// <param name="volume">Volume.</param>
    public void SetSoundVolume(float volume)
    {
        SetProperty("Setting", "SoundVolume", volume);
    }

    /// <summary>
    /// 获取音乐的播放音量
    /// </summary>
    /// <returns>The music volume.</returns>
    public float GetMusicVolume()
    {
        return float.Parse(GetProperty("Setting", "MusicVolume").ToString());
    }
    /// <summary>
    /// 设置音乐的播放音量
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        SetProperty("Setting", "MusicVolume", volume);
    }
    /// <summary>
    /// 设置画质等级
    /// </summary>
    /// <param name="qualityLevel">Quality level.</param>
    public void SetQualityLevel(DeviceQualityLevel qualityLevel)
    {
        // Stored as the enum name. QualitySetting is updated before listeners run, so handlers see
        // the new level there too.
        SetProperty("Setting", "QualityLevel", qualityLevel.ToString());
        SingletonBase<QualitySetting>.Instance.CurDeviceQualityLevel = qualityLevel;
        if (QualityLevelChangeEvent != null)
        {
            QualityLevelChangeEvent.Invoke(qualityLevel);
        }
    }
    /// <summary>
    /// 获取画质等级
    /// </summary>
    /// <returns>The level of the quality.</returns>
    public DeviceQualityLevel GetQualityLevel()
    {
        // Enum.Parse throws ArgumentException if the stored name is not a DeviceQualityLevel
        // member.
        return (DeviceQualityLevel)System.Enum.Parse(typeof(DeviceQualityLevel), GetProperty("Setting", "QualityLevel").ToString());
    }
    /// <summary>
    /// 设置语言类型
    /// </summary>
    /// <param name="type">Type.</param>
    public void SetLanguageType(LanguageType type)
    {
        // Stored as the enum name so GetLanguageType can parse it back.
        SetProperty("Setting", "LanguageType", type.ToString());
        if (LanguageChangeEvent != null)
        {
            LanguageChangeEvent(type);
        }
    }
    /// <summary>
    /// 获取语言类型
    /// </summary>
    /// <returns>The language type.</returns>
    public LanguageType GetLanguageType()
    {
        // Throws ArgumentException if the stored name is not a LanguageType member.
        return (LanguageType)Enum.Parse(typeof(LanguageType), GetProperty("Setting", "LanguageType").ToString());
    }
    
    /// <summary>
    /// Gets the state of the item.
    /// </summary>
    public int[] GetSettingItemState()
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("Setting", "ItemState").ToString(), '|');
    }
    /// <summary>
    /// 设置Item状态
    /// </summary>
    public void SetSettingItemState(string str)
    {
        SetProperty("Setting", "ItemState", str);
    }
    #endregion

    #region 日常任务
    /// <summary>
    /// 获取完成任务时间
    /// </summary>
    /// <returns>The complete task date.</returns>
    public string GetDailyTaskLastDate()
    {
        // Stored as plain text; its format is set entirely by the callers of SetDailyTaskLastDate.
        return GetProperty("DailyTask", "LastDate").ToString();
    }
    /// <summary>
    /// 设置完成任务时间
    /// </summary>
    /// <param name="lastData">Data.</param>
    public void SetDailyTaskLastDate(string lastData)
    {
        SetProperty("DailyTask", "LastDate", lastData);
    }
    /// <summary>
    /// 获取当前完成任务的天数
    /// </summary>
    /// <returns>The current days.</returns>
    public int GetCurrentDays()
    {
        return (int)GetProperty("DailyTask", "CurrentDays");
    }
    /// <summary>
    /// 设置当前完成任务的天数
    /// </summary>
    /// <param name="days">Days.</param>
    public void SetCurrentDays(int days)
    {
        SetProperty("DailyTask", "CurrentDays", days);
    }
    /// <summary>
    /// 获取日常任务状态
    /// </summary>
    /// <returns>The task state.</returns>
    public DailyTaskState GetTaskState()
    {
        // The stored text must be a DailyTaskState member name, so SetTaskState must be passed
        // one.
        return (DailyTaskState)Enum.Parse(typeof(DailyTaskState), GetProperty("DailyTask", "TaskState").ToString());
    }

    public void SetTaskState(string state)
    {
        SetProperty("DailyTask", "TaskState", state);
    }
    /// <summary>
    /// 获取当前六天任务ID
    /// </summary>
    /// <returns>The current six task identifier.</returns>
    public List<int> GetCurrentSixTaskId()
    {
        // The storage key keeps the name "CurrentFiveTaskId". Renaming it would orphan saved data.
        string strValue = GetProperty("DailyTask", "CurrentFiveTaskId").ToString();
        return ConvertTool.StringToAnyTypeList<int>(strValue, '|');
    }
    /// <summary>
    /// 设置当前六天任务ID
    /// </summary>
    /// <param name="taskIdArray">Task identifier array.</param>
    public void SetCurrentSixTaskId(List<int> taskIdArray)
    {
        SetProperty("DailyTask", "CurrentFiveTaskId", ConvertTool.AnyTypeListToString<int>(taskIdArray,"|"));
    }
    /// <summary>
    /// 获取当前六天任务完成情况
    /// </summary>
    /// <returns>The current six days.</returns>
    public List<int> GetCurrentSixDays()
    {
        // Stored under "CurrentFiveDays"; the key must match the setter below.
        string strValue = GetProperty("DailyTask", "CurrentFiveDays").ToString();
        return ConvertTool.StringToAnyTypeList<int>(strValue, '|');
    }
    /// <summary>
    /// 设置当前六天任务完成情况
    /// </summary>
    /// <param name="daysList">Days list.</param>
    public void SetCurrentSixDays(List<int> daysList)
    {
        if (daysList.Count != 6)
        {
            Debug.LogError("SetCurrentFiveDays daysList Length is error");
        }
        SetProperty("DailyTask", "CurrentFiveDays", ConvertTool.AnyTypeListToString<int>(daysList, "|"));
    }
    /// <summary>
    /// 设置当日任务完成个数
    /// </summary>
    /// <param name="count">Count.</param>
    public void SetCurrentTaskCompleteCount(int count)
    {
        SetProperty("DailyTask", "CurrentTaskCompleteCount", count);
    }
    /// <summary>
    /// 获取当日任务完成个数
    /// </summary>
    /// <returns>The current task complete count.</returns>
    public int GetCurrentTaskCompleteCount()
    {
        return (int)GetProperty("DailyTask", "CurrentTaskCompleteCount");
    }

    public void ClearCurrentTaskCompleteCount()
    {
        SetCurrentTaskCompleteCount(0);
    }

    public void SetRewardJewelTreasureState(bool state)
    {
        SetProperty("DailyTask", "RewardJewelTreasureState", state);
    }

    public bool GetRewardJewelTreasureState()
    {
        return bool.Parse(GetProperty("DailyTask", "RewardJewelTreasureState").ToString());
    }

    #endregion

    #region 建筑物
    /// <summary>
    /// 获取该模型建筑物各单元格的解锁状态
    /// </summary>
    /// <param name="unitModelIndex">Unit model index.</param>
    public int[] GetBuildingUnitItemState(int unitModelIndex)
    {
        // Each building's entry is keyed by its index as text. "UnlockState" in the same group is
        // a separate entry.
        string BuildingUnitItemState = GetProperty("Building", unitModelIndex.ToString()).ToString();
        return ConvertTool.StringToAnyTypeArray<int>(BuildingUnitItemState, '|');
    }
    /// <summary>
    /// 获取指定的建筑物单元格的解锁状态
    /// </summary>
    /// <returns>The building unit item state.</returns>
    /// <param name="unitModelIndex">Unit model index.</param>
    /// <param name="index">Index.</param>
    public int GetBuildingUnitItemState(int unitModelIndex, int index)
    {
        string BuildingUnitItemState = GetProperty("Building", unitModelIndex.ToString()).ToString();
        int[] unitState = ConvertTool.StringToAnyTypeArray<int>(BuildingUnitItemState, '|');
        // An out-of-range index returns 0, which looks the same as a stored 0.
        if (index < 0 || index >= unitState.Length)
        {
            Debug.LogError("GetBuildingUnitItemState index error");
            return 0;
        }
        return unitState[index];
    }
    /// <summary>
    /// 设置该模型建筑物各单元格的解锁状态
    /// </summary>
    /// <param name="unitModelIndex">Building model index.</param>
    /// <param name="unitStateArray">Unit state array.</param>
    public void SetBuildingUnitItemState(int unitModelIndex, int[] unitStateArray)
    {
        string combindStateStr = ConvertTool.AnyTypeArrayToString<int>(unitStateArray,"|");
        SetProperty("Building", unitModelIndex.ToString(), combindStateStr);
    }

    /// <summary>
    /// 设置该模型建筑物指定单元格的解锁状态
    /// </summary>
    /// <param name="buildUnitId">Build unit identifier.</param>
    public void SetBuildingUnitItemState(int buildUnitId)
    {
        // Writes the unit id itself into its slot as the unlocked marker, then writes back the
        // whole building entry.
        int[] buildingUnitItemState = GetBuildingUnitItemState(Util.GetBuildingIndexByUnitId(buildUnitId));
        buildingUnitItemState[Util.GetUnitIndex(buildUnitId)] = buildUnitId;
        SetBuildingUnitItemState(Util.GetBuildingIndexByUnitId(buildUnitId), buildingUnitItemState);
    }
    /// <summary>
    /// 获取建筑物单元格解锁状态
    /// </summary>
    /// <returns>The build unit unlock state.</returns>
    public int[] GetBuildUnitUnlockState()
    {
        string unClockState = GetProperty("Building", "UnlockState").ToString();
        return ConvertTool.StringToAnyTypeArray<int>(unClockState, '|');
    }
    /// <summary>
    /// 获取指定建筑物单元格解锁状态
    /// </summary>
    /// <returns>The build unit unlock state.</returns>
    /// <param name="unitModelIndex">Unit model index.</param>
    public int GetBuildUnitUnlockState(int unitModelIndex)
    {
        int[] unClockState = GetBuildUnitUnlockState();
        // An out-of-range index returns 0.
        if (unitModelIndex < 0 || unitModelIndex >= unClockState.Length)
        {
            Debug.LogError("GetBuildUnitUnlockState unitModelIndex error");
            return 0;
        }

        return unClockState[unitModelIndex];
    }
    /// <summary>
    /// 设置建筑物单元格解锁状态
    /// </summary>
    /// <param name="buildUnitState">Build unit state.</param>
    public void SetBuildUnitUnlockState(int[] buildUnitState)
    {
        string combindStateStr = ConvertTool.AnyTypeArrayToString<int>(buildUnitState, "|");
        SetProperty("Building", "UnlockState", combindStateStr);
        // Listeners receive the whole unlock array, not just the changed entry.
        if (BuildUnitStateChangeEvent != null)
        {
            BuildUnitStateChangeEvent.Invoke(buildUnitState);
        }
    }
    /// <summary>
    /// 设置指定建筑物单元格解锁状态
    /// </summary>
    /// <param name="unitModelIndex">Unit model index.</param>
    public void SetBuildUnitUnlockState(int unitModelIndex,int state)
    {
        int[] buildUnitState = GetBuildUnitUnlockState();
        if (unitModelIndex < 0 || unitModelIndex >= buildUnitState.Length)
        {
            Debug.LogError("SetBuildUnitUnlockState unitModelIndex error");
            return;
        }

        // Changes one slot, then goes through the array overload so the event still fires.
        buildUnitState[unitModelIndex] = state;
        SetBuildUnitUnlockState(buildUnitState);
    }
    #endregion

    #region 宝箱
    /// <summary>
    /// 获取普通宝箱数量
    /// </summary>
    /// <returns>The normal treasure count.</returns>
    public int GetNormalTreasureCount()
    {
        return (int)GetProperty("Treasure", "NormalTreasureCount");
    }
    /// <summary>
    /// 设置普通宝箱数量
    /// </summary>
    /// <param name="num">Number.</param>
    public void SetNormalTreasureCount(int num)
    {
        // The count stays within 0 to 4, so adding 3 to 3 stores 4 and the extra is dropped.
        num = Mathf.Clamp(num, 0, 4);
        SetProperty("Treasure", "NormalTreasureCount", num);
        if (NormalTreasureCountChangeEvent != null)
        {
            NormalTreasureCountChangeEvent(num);
        }
        // Only a count of exactly 1 sets the state to Open. Going 0 to 1 opens it; 1 to 2 does not
        // fire it again. The count event has already run by then.
        if (num == 1)
        {
            SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.Open);
        }
        // Saved at once. The state change above also saves on its own.
        SaveData();
    }
    /// <summary>
    /// 增加普通宝箱数量
    /// </summary>
    public void AddNormalTreasureCount(int num)
    {
        int normalCount = GetNormalTreasureCount();
        SetNormalTreasureCount(normalCount + num);
    }
    /// <summary>
    /// 获取开启普通宝箱的时间
    /// </summary>
    /// <returns>The open time.</returns>
    public string GetPreOpneNormalTreasureTime()
    {
        // Stored as plain text; callers choose the time format.
        return GetProperty("Treasure", "PreOpneNormalTreasureTime").ToString();
    }
    /// <summary>
    /// 设置开启普通宝箱的时间
    /// </summary>
    /// <param name="time">Time.</param>
    public void SetPreOpneNormalTreasureTime(string time)
    {
        SetProperty("Treasure", "PreOpneNormalTreasureTime", time);
        SaveData();
    }
    /// <summary>
    /// 获取普通宝箱的状态
    /// </summary>
    /// <returns>The normal treasure state.</returns>
    public NormalTreasureState GetNormalTreasureState()
    {
        // The stored text must be a NormalTreasureState member name.
        return (NormalTreasureState)Enum.Parse(typeof(NormalTreasureState), GetProperty("Treasure", "NormalTreasureState").ToString());
    }

    /// <summary>
    /// 设置的普通宝箱的状态
    /// </summary>
    /// <param name="state">State.</param>
    public void SetNormalTreasureState(NormalTreasureState state)
    {
        SetProperty("Treasure", "NormalTreasureState", state.ToString());
        if (NormalTreasureStateChangeEvent != null)
        {
            NormalTreasureStateChangeEvent(state);
        }
        // Listeners run before the save.
        SaveData();
    }

    /// <summary>
    /// 获取开启免费宝箱的时间
    /// </summary>
    /// <returns>The pre opne free treasure time.</returns>
    public string GetPreOpneFreeTreasureTime()
    {
        return GetProperty("Treasure", "PreOpneFreeTreasureTime").ToString();
    }
    /// <summary>
    /// 设置开启免费宝箱的时间
    /// </summary>
    /// <param name="time">Time.</param>
    public void SetPreOpneFreeTreasureTime(string time)
    {
        SetProperty("Treasure", "PreOpneFreeTreasureTime", time);
        SaveData();
    }
    /// <summary>
    /// 获取免费宝箱的状态
    /// </summary>
    /// <returns>The free treasure state.</returns>
    public FreeTreasureState GetFreeTreasureState()
    {
        // The stored text must be a FreeTreasureState member name.
        return (FreeTreasureState)Enum.Parse(typeof(FreeTreasureState), GetProperty("Treasure", "FreeTreasureState").ToString());
    }
    /// <summary>
    /// 设置的免费宝箱的状态
    /// </summary>
    /// <param name="state">State.</param>
    public void SetFreeTreasureState(FreeTreasureState state)
    {
        SetProperty("Treasure", "FreeTreasureState", state.ToString());
        if (FreeTreasureStateChangeEvent != null)
        {
            FreeTreasureStateChangeEvent(state);
        }
        SaveData();
    }
    #endregion

    #region 免费礼包
    /// <summary>
    /// 获取礼包状态
    /// </summary>
    /// <returns>The gift state.</returns>
    public bool GetNewPlayerGiftState()
    {
        // Parsed from text, so a stored bool or "True"/"False" text both work.
        return bool.Parse(GetProperty("Gift", "NewPlayerGift").ToString());
    }
    /// <summary>
    /// 设置礼包状态
    /// </summary>
    /// <param name="state">State.</param>
    public void SetNewPlayerGiftState(bool state)
    {
        SetProperty("Gift", "NewPlayerGift", state);
    }
    #endregion
}

using UnityEngine;

/// <summary>
/// The graphics quality in use. Middle counts as neither high nor low.
/// </summary>
public class QualitySetting : SingletonBase<QualitySetting>
{
    /// <summary>
    /// The level in use; Null until Init.
    /// </summary>
    public DeviceQualityLevel CurDeviceQualityLevel { get; set; }

    public bool IsHighQuality
    {
        get
        {
            return CurDeviceQualityLevel == DeviceQualityLevel.High;
        }
    }

    public bool IsLowQuality
    {
        get
        {
            return CurDeviceQualityLevel == DeviceQualityLevel.Low;
        }
    }

    /// <summary>
    /// Uses the saved Setting/QualityLevel, or the device's default when none is saved (Null).
    /// </summary>
    public void Init()
    {
        DeviceQualityLevel savedLevel = SingletonBase<PlayerData>.Instance.GetQualityLevel();
        CurDeviceQualityLevel = savedLevel == DeviceQualityLevel.Null ? GetQualityLevel() : savedLevel;
    }

    /// <summary>
    /// The device's default level, by its memory: 3 GB or more is High, 2 GB or more Middle,
    /// less Low.
    /// </summary>
    public DeviceQualityLevel GetQualityLevel()
    {
        int memoryMB = SystemInfo.systemMemorySize;
        if (memoryMB >= 3072)
        {
            return DeviceQualityLevel.High;
        }
        if (memoryMB >= 2048)
        {
            return DeviceQualityLevel.Middle;
        }
        return DeviceQualityLevel.Low;
    }
}

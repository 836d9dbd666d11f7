using UnityEngine;

/// <summary>
/// Per-build platform settings, on the Resources prefab "PlatformSetting" that UIManager
/// instantiates at start: the channel, the texts of the settings panel, and which of its links
/// show.
/// </summary>
public class PlatformSetting : MonoBehaviour
{
    public static PlatformSetting Instance;

    public ChannelType ChannelType = ChannelType.Local;

    public string AppName;
    public string TelephoneNumber;
    public string CompanyName;

    /// <summary>
    /// Whether the settings panel shows its about button.
    /// </summary>
    public bool ShowAboutInfo;
    /// <summary>
    /// Whether the settings panel shows its more-games button.
    /// </summary>
    public bool ShowMoreGame;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Quits the game.
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// The channel's more-games page; no channel service is linked, so it is only logged.
    /// </summary>
    public void MoreGame()
    {
        Debug.Log("MoreGame: " + ChannelType);
    }

    /// <summary>
    /// The about information; no channel service is linked, so it is logged.
    /// </summary>
    public void AboutInfo()
    {
        Debug.Log(AppName + " " + CompanyName + " " + TelephoneNumber);
    }
}

/*
 * Settings panel that loads the saved sound, music and quality choices into its toggles and shows
 * the visible setting rows. It also fills platform name and contact text, and lays out the
 * optional About and More buttons. Toggle handlers write straight to AudioManager or PlayerData.
 * CloseOnClick then applies the stored quality level to QualitySetting and saves PlayerData, and
 * hiding the panel always brings the main interface back.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : PanelBase
{
    public GameObject goCloseBtn;

    public GameObject goMoreBtn;
    public GameObject goAboutBtn;

    public Text gameNameText;

    public Text companyNameText;
    public Text teleText;

    public Toggle musicToggle;
    public Toggle soundToggle;
    public Toggle qualityLowToggle;
    public Toggle qualityMidToggle;
    public Toggle qualityHighToggle;

    /// <summary>
    /// Indexed in step with PlayerData.GetSettingItemState, so it needs at least as many entries as
    /// that array.
    /// </summary>
    public Transform[] itemArray;
    DeviceQualityLevel curQualityLevel;


    public override void InitPanel()
    {
        base.InitPanel();

        InitData();
    }
    private void InitData()
    {
        InitQualityLevel();

        float tempVal = SingletonBase<PlayerData>.Instance.GetSoundVolume();
        AudioManager.Instance.SoundVolume = tempVal;
        // The threshold matches the 0.001 written when a toggle is switched off, so a muted volume
        // reads back as off: 0.001 is not greater than 0.001.
        soundToggle.isOn = tempVal >0.001f? true: false;

        tempVal = SingletonBase<PlayerData>.Instance.GetMusicVolume();
        AudioManager.Instance.MusicVolume = tempVal;
        musicToggle.isOn = tempVal >0.001f? true : false;

        InitPanelIten();

        gameNameText.text = PlatformSetting.Instance.AppName;
        teleText.text = "联系电话：" + PlatformSetting.Instance.TelephoneNumber;
        companyNameText.text = "开发公司：" + PlatformSetting.Instance.CompanyName;

        goAboutBtn.SetActive(PlatformSetting.Instance.ShowAboutInfo);
        goMoreBtn.SetActive(PlatformSetting.Instance.ShowMoreGame);

        // With both buttons shown they sit 120 units either side of centre. A lone button moves to
        // the centre.
        if (PlatformSetting.Instance.ShowAboutInfo && PlatformSetting.Instance.ShowMoreGame)
        {
            goAboutBtn.transform.localPosition = new Vector3(-120, 0, 0);
            goMoreBtn.transform.localPosition = new Vector3(120, 0, 0);
        }
        else if(PlatformSetting.Instance.ShowAboutInfo)
        {
            goAboutBtn.transform.localPosition = Vector3.zero;
        }
        else if (PlatformSetting.Instance.ShowMoreGame)
        {
            goMoreBtn.transform.localPosition = Vector3.zero;
        }
    }

    private void InitPanelIten()
    {
        int[] itemStates = SingletonBase<PlayerData>.Instance.GetSettingItemState();
        int itemCount = 0;
        for (int i = 0; i < itemStates.Length; i++)
        {
            // A state of 0 hides the row. Any other value shows it.
            if (itemStates[i] == 0)
            {
                itemArray[i].gameObject.SetActive(false);
            }
            else
            {
                itemArray[i].gameObject.SetActive(true);
                // Visible rows stack downward 135 units apart, whatever their index. For example,
                // the first, second and third visible rows sit at y 350, 215 and 80.
                itemArray[i].localPosition = Vector3.up * (350 - (itemCount * 135));
                // The delay follows the row's index in the full array rather than its visible
                // position, so a row at index 3 waits 0.55 seconds.
                itemArray[i].GetComponent<UIDotweenEffect>().delayTime=(0.4f + 0.05f * i);
                itemCount++;
            }
        }
    }
    private void InitQualityLevel()
    {
        curQualityLevel = SingletonBase<PlayerData>.Instance.GetQualityLevel();
        // With no stored choice, the level QualitySetting reports is used and saved to PlayerData.
        if (curQualityLevel == DeviceQualityLevel.Null)
        {
            curQualityLevel = SingletonBase<QualitySetting>.Instance.GetQualityLevel();
            SingletonBase<PlayerData>.Instance.SetQualityLevel(curQualityLevel);
        }
        if (curQualityLevel == DeviceQualityLevel.Low)
        {
            qualityLowToggle.isOn=true;
        }
        else if(curQualityLevel == DeviceQualityLevel.Middle)
        {
            qualityMidToggle.isOn = true;
        }
        else if (curQualityLevel == DeviceQualityLevel.High)
        {
            qualityHighToggle.isOn = true;
        }
    }

    public void SoundOnCLick()
    {
        if (soundToggle.isOn)
        {
            // On writes 100 and off writes 0.001. The 0.001 value is what InitData's threshold
            // reads back as off.
            AudioManager.Instance.SoundVolume = 100;
        }
        else
        {
            AudioManager.Instance.SoundVolume =  0.001f;
        }
    }
    public void MusicOnCLick()
    {
        if (musicToggle.isOn)
        {
            AudioManager.Instance.MusicVolume = 100;
        }
        else
        {
            AudioManager.Instance.MusicVolume = 0.001f;
        }
    }

    public void QualityLowOnCLick()
    {
        // Only the toggle being switched on stores a level. The one switching off in the same
        // change does nothing.
        if (qualityLowToggle.isOn)
        {
            SingletonBase<PlayerData>.Instance.SetQualityLevel(DeviceQualityLevel.Low);
        }
    }
    public void QualityMidCLick()
    {
        if (qualityMidToggle.isOn)
        {
            SingletonBase<PlayerData>.Instance.SetQualityLevel(DeviceQualityLevel.Middle);
        }
    }
    public void QualityHighOnCLick()
    {
        if (qualityHighToggle.isOn)
        {
            SingletonBase<PlayerData>.Instance.SetQualityLevel(DeviceQualityLevel.High);
        }
    }

    public void ChoseChinese()
    {

        SingletonBase<PlayerData>.Instance.SetLanguageType(LanguageType.Chinese);
 
    }
    public void ChoseEnglish()
    {
        SingletonBase<PlayerData>.Instance.SetLanguageType(LanguageType.English);

    }

    public override void ShowPanel()
    {
        base.ShowPanel();
    }
    public override void HidePanel()
    {
        base.HidePanel();
        // Whoever closes settings, the main interface is shown again.
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }

    public void CloseOnClick()
    {
        curQualityLevel = SingletonBase<PlayerData>.Instance.GetQualityLevel();
        // Applies to QualitySetting the level stored in PlayerData by the quality toggles.
        SingletonBase<QualitySetting>.Instance.CurDeviceQualityLevel = curQualityLevel;

        SingletonBase<PlayerData>.Instance.SaveData();
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.SettingPanel);
    }
    public void MoreOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PlatformSetting.Instance.MoreGame();
    }
    public void AboutOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PlatformSetting.Instance.AboutInfo();
    }


}

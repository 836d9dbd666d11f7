/*
 * In-game pause dialog: showing it pauses the game and resets player input, and hiding it resumes
 * the game and resets input again. While visible it follows the daily task countdown, and when a
 * daily task is running it lays out the task icon, description, rewards and progress above the
 * quit section. Confirm ends the run and swaps the game UI for the ending score panel; cancel just
 * closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : PanelBase
{
    public GameObject taskDetailObj;
    public GameObject quitObj;

    public GameObject goSureBtn;
    public GameObject goCancelBtn;

    public Image taskIcon;
    public Image[] rewardIconArray;

    public Text taskDesc;
    public Text taskLeftTimeText;
    public Text taskDetailProgressText;
    public Text[] rewardTextArray;
    
    int costKeyCount;

    public override void InitPanel()
    {
        base.InitPanel();
        EventTriggerListener.Get(goSureBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goCancelBtn).onClick = OnClickButton;

        // Lays out the task section once at start-up; ShowPanel refreshes it each time the panel
        // opens.
        TaskStateChange(PlayerData.Instance.GetTaskState());
    }
    /// <summary>
    /// Only the hour reaches the label; with hour 3 it shows the next-task text with 3 hours.
    /// </summary>
    void CountDown(int hour, int minute, int second)
    {
        string h = hour.ToString();
        string m = minute.ToString().PadLeft(2,'0');
        string s = second.ToString().PadLeft(2, '0');

        taskLeftTimeText.text = "下一个任务" + h + "小时";
    }

    void TaskStateChange(DailyTaskState state)
    {
        if (state == DailyTaskState.Running)
        {
            taskIcon.sprite = SpriteManager.Instance.GetSpriteByName(TaskPoolData.Instance.GetTaskIcon(DailyTaskManager.Instance.CurrentTaskId));
            string desc = TaskPoolData.Instance.GetDesc(DailyTaskManager.Instance.CurrentTaskId);
            string taskCount = TaskPoolData.Instance.GetTargetCount(DailyTaskManager.Instance.CurrentTaskId).ToString();
            // Table text keeps line breaks as backslash-n and uses X as a placeholder; every X is
            // replaced by the target count, so with target 5 an X becomes 5.
            desc = desc.Replace("\\n", "\n");
            desc = desc.Replace("X", taskCount);
            taskDesc.text = desc;

            int[] countArray = DailyTaskData.Instance.GetAwardCount(DailyTaskManager.Instance.currentDays);
            int[] typeArray = DailyTaskData.Instance.GetAwardType(DailyTaskManager.Instance.currentDays);

            // Slots beyond the number of rewards for the current day are hidden; e.g. 2 rewards
            // and 3 slots fill slots 0 and 1 and hide slot 2. Counts and types are read pairwise
            // by index.
            int activeIconCount = countArray.Length;
            for (int i = 0; i < rewardTextArray.Length; i++)
            {
                if (i < activeIconCount)
                {
                    rewardTextArray[i].text = countArray[i].ToString();
                    rewardIconArray[i].sprite = SpriteManager.Instance.GetSpriteByName(PropTypeData.Instance.GetPropIconName(typeArray[i]));
                    rewardIconArray[i].transform.parent.gameObject.SetActive(true);
                }
                else 
                {
                    rewardTextArray[i].transform.parent.gameObject.SetActive(false);
                }
            }

            taskDetailObj.SetActive(true);
            // The quit block sits 160 units lower while the task section is visible and back at
            // the origin otherwise.
            quitObj.transform.localPosition = Vector3.up * -160;
            taskDetailProgressText.text = GameData.Instance.GetCurrentTaskCompleteCount() + "/" + taskCount;
        }
        else 
        {
            taskDetailObj.SetActive(false);
            quitObj.transform.localPosition = Vector3.zero;
        }
    }
    public override void ShowPanel()
    {
        base.ShowPanel();
        GameController.Instance.Pause();
        // Added here and removed in HidePanel, so the countdown updates the label only while the
        // panel is open.
        DailyTaskManager.Instance.CountDownEvent += CountDown;
        print(GameData.Instance.GetCurrentTaskCompleteCount());
        TaskStateChange(PlayerData.Instance.GetTaskState());

        PlayerController.Instance.playerInputController.ResetInput();
    }

    public override void HidePanel()
    {
        base.HidePanel();
        GameController.Instance.Resume();
        DailyTaskManager.Instance.CountDownEvent -= CountDown;
        PlayerController.Instance.playerInputController.ResetInput();
    }

    public void OnClickButton(GameObject go)
    {
        if (go == goSureBtn)
        {
            GameController.Instance.GameEnd();
            UIManager.Instance.HidePanel(PanelType.PausePanel);
            UIManager.Instance.HidePanel(PanelType.GameUIPanel);
            UIManager.Instance.ShowPanel(PanelType.GameEndingScorePanel);            
        }
        else if(go == goCancelBtn)
        {
            UIManager.Instance.HidePanel(PanelType.PausePanel);
        }
        // Every click, matched or not, plays the button sound.
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }

}

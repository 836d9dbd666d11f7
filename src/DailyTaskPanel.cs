/*
 * Shows the daily-task calendar for the day window that DailyTaskManager exposes in
 * currentSixDays, together with the current task's icon, description and progress. TaskStateChange
 * reads the task state from PlayerData and picks one of four updaters (running, complete, missed
 * one day, missed two days); each updater sets every calendar slot's state and which detail panel
 * is visible. The missed-day updaters store the key cost and the missed slot in fields, and
 * SureCostOnClick later reads them to spend keys and mark those days complete. ShowPanel
 * subscribes to DailyTaskManager's countdown and state events, and HidePanel removes the same
 * handlers.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskPanel : PanelBase
{

    /// <summary>
    /// Set in InitPanel, so it is null until the panel has been initialised.
    /// </summary>
    public static DailyTaskPanel Instance;

    public GameObject taskDetailObj;
    public GameObject missDetailObj;
    public GameObject taskDetailRightObj;
    public GameObject taskIconBg;
    public GameObject supperRewardConplete;
    public Image taskIcon;
    public Image grayTaskIcon;
    public Text taskDesc;
    public Text taskLeftTimeText;
    public Text costKeyText;
    public Text supperRewardTitleText;
    public Text taskDetailProgressText;
    public Text supperRewardText;
    public ParticleSystem particle;
    /// <summary>
    /// Calendar slots. Slot k shows day currentSixDays[0] + k, and only the entries up to the
    /// second-to-last one of currentSixDays get a slot.
    /// </summary>
    public DailyTaskItem[] taskItemArray;

    /// <summary>
    /// Written only by UpdateMissOneTask and UpdateMissTwoTask. It keeps its last value until one
    /// of them runs again.
    /// </summary>
    private int costKeyCount;
    /// <summary>
    /// Slot index of the latest missed day found by a miss updater. It stays -1 until a missed day
    /// is found, which makes the guards in SureCostOnClick return early.
    /// </summary>
    private int missIndex = -1;
    /// <summary>
    /// Day number that matches missIndex.
    /// </summary>
    private int missId = -1;

    /// <summary>
    /// Instance must be set before base.InitPanel runs. The particle starts hidden, and each
    /// updater turns it on over the current day's slot.
    /// </summary>
    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();

        particle.gameObject.SetActive(false);

        TaskStateChange(SingletonBase<PlayerData>.Instance.GetTaskState());

    }

    /// <summary>
    /// Handler for DailyTaskManager.CountDownEvent. The label uses only the hour value; the padded
    /// minute and second strings are built but not shown.
    /// </summary>
    private void CountDown(int hour,int minute,int second)
    {
        string hourStr = hour.ToString();
        string minuteStr = minute.ToString().PadLeft(2,'0');
        string secondStr = second.ToString().PadLeft(2, '0');

        taskLeftTimeText.text = "下一个任务" + hourStr + "小时";


    }

    /// <summary>
    /// Called at init, on every ShowPanel, and by TaskStateChangeEvent while the panel is shown.
    /// The icon, description and target count all come from DailyTaskManager.CurrentTaskId. An
    /// unlisted state changes only the header.
    /// </summary>
    public void TaskStateChange(DailyTaskState state)
    {
        taskIcon.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<TaskPoolData>.Instance.GetTaskIcon(SingletonMonoBehaviour<DailyTaskManager>.Instance.CurrentTaskId));
        grayTaskIcon.sprite = taskIcon.sprite;

        string desc = SingletonBase<TaskPoolData>.Instance.GetDesc(SingletonMonoBehaviour<DailyTaskManager>.Instance.CurrentTaskId);
        string count = SingletonBase<TaskPoolData>.Instance.GetTargetCount(SingletonMonoBehaviour<DailyTaskManager>.Instance.CurrentTaskId).ToString();

        // Turns the escaped "\n" text in the data into real line breaks. Then every capital X
        // becomes the target count, so "Win X games" with a target of 3 reads "Win 3 games".
        desc = desc.Replace("\\n", "\n");
        desc = desc.Replace("X", count);

        taskDesc.text = desc;

        switch (state)
        {
            case DailyTaskState.Running:

                UpdateRunningTask();

                break;
            case DailyTaskState.Complete:

                UpdateCompleteTask();

                break;
            case DailyTaskState.MissOne:

                UpdateMissOneTask();

                break;
            case DailyTaskState.MissTwo:

                UpdateMissTwoTask();

                break;
        }
    }

    private void UpdateRunningTask()
    {
        // If currentSixDays is [7,8,9,10,11,12], the loop covers days 7 to 11 and slots 0 to 4.
        // Day 12 gets no slot here.
        List<int> numArray = SingletonMonoBehaviour<DailyTaskManager>.Instance.currentSixDays;

        for (int i = numArray[0]; i <= numArray[numArray.Count - 2]; i++)
        {
            if (i < SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays)
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Complete);
            }
            else if (i == SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays)
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Current);
                // The particle is moved under the current day's slot, with its local position and
                // scale reset so it sits on that slot.
                particle.gameObject.SetActive(true);
                particle.transform.SetParent(taskItemArray[i - numArray[0]].transform);
                particle.transform.localPosition = Vector3.zero;
                particle.transform.localScale = Vector3.one;
            }
            else
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Normal);
            }
        }


        taskDetailRightObj.SetActive(false);
        // Shown as completed/target, for example "2/5".
        taskDetailProgressText.text = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount() + "/" + SingletonBase<TaskPoolData>.Instance.GetTargetCount(SingletonMonoBehaviour<DailyTaskManager>.Instance.CurrentTaskId);


        taskIconBg.SetActive(true);
        taskDetailObj.SetActive(true);
        missDetailObj.SetActive(false);

        supperRewardConplete.SetActive(false);
        supperRewardText.gameObject.SetActive(true);
    }

    /// <summary>
    /// The same as the running layout, except that the current day is also drawn Complete and the
    /// detail area switches from the icon background to the right-hand detail object.
    /// </summary>
    private void UpdateCompleteTask()
    {
        List<int> numArray = SingletonMonoBehaviour<DailyTaskManager>.Instance.currentSixDays;

        for (int i = numArray[0]; i <= numArray[numArray.Count - 2]; i++)
        {
            if (i < SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays)
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Complete);
            }
            else if (i == SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays)
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Complete);
                particle.gameObject.SetActive(true);
                particle.transform.SetParent(taskItemArray[i - numArray[0]].transform);
                particle.transform.localPosition = Vector3.zero;
                particle.transform.localScale = Vector3.one;
            }
            else
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Normal);
            }
        }

        taskIconBg.SetActive(false);
        taskDetailRightObj.SetActive(true);
        taskDetailObj.SetActive(true);
        missDetailObj.SetActive(false);


        // Days 15 and 30 swap the super-reward text for its completed marker. The running layout
        // switches them back.
        if (SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays == 15 || SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays == 30)
        {
            supperRewardConplete.SetActive(true);
            supperRewardText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The day before currentDays is the missed one. With currentDays 10 and window start 7, day 9
    /// goes in slot 2, so missIndex is 2 and missId is 9.
    /// </summary>
    private void UpdateMissOneTask()
    {
        List<int> numArray = SingletonMonoBehaviour<DailyTaskManager>.Instance.currentSixDays;

        for (int i = numArray[0]; i <= numArray[numArray.Count - 2]; i++)
        {
            if (i < SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays - 1)
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Complete);
            }
            else if (i == SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays - 1)
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Miss);

                missIndex = i - numArray[0];
                missId = i;
            }
            else if (i == SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays)
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Current);
                particle.gameObject.SetActive(true);
                particle.transform.SetParent(taskItemArray[i - numArray[0]].transform);
                particle.transform.localPosition = Vector3.zero;
                particle.transform.localScale = Vector3.one;
            }
            else
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Normal);
            }
        }

        // The miss detail, with its key cost, replaces the task detail until the player pays or
        // gives up.
        taskDetailObj.SetActive(false);
        missDetailObj.SetActive(true);

        // On days 15 and 30 the particle is hidden again after the loop turned it on.
        if (SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays == 15 || SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays == 30)
        {
            particle.gameObject.SetActive(false);
        }

        // A single missed day costs 5 keys up to day 15 and 10 keys after that.
        if (SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays <= 15)
        {
            costKeyCount = 5;
        }
        else
        {
            costKeyCount = 10;
        }

        costKeyText.text = costKeyCount.ToString();
    }

    /// <summary>
    /// Days currentDays-2 and currentDays-1 are both missed. Because the loop counts up, missIndex
    /// ends on the later day. With currentDays 10 and window start 7, days 8 and 9 are Miss,
    /// missIndex is 2 and missId is 9.
    /// </summary>
    private void UpdateMissTwoTask()
    {
        List<int> numArray = SingletonMonoBehaviour<DailyTaskManager>.Instance.currentSixDays;

        for (int i = numArray[0]; i <= numArray[numArray.Count - 2]; i++)
        {
            if (i <= SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays - 3)
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Complete);
            }
            else if (i < SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays)
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Miss);
                missIndex = i - numArray[0];
                missId = i;
            }
            else if (i == SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays)
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Current);
                particle.gameObject.SetActive(true);
                particle.transform.SetParent(taskItemArray[i - numArray[0]].transform);
                particle.transform.localPosition = Vector3.zero;
                particle.transform.localScale = Vector3.one;
            }
            else
            {
                taskItemArray[i - numArray[0]].Init(i, DailyTaskItemState.Normal);
            }
        }

        taskDetailObj.SetActive(false);
        missDetailObj.SetActive(true);

        // Two missed days cost 10 keys up to day 15 and 20 keys after that, twice the single-miss
        // price.
        if (SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays <= 15)
        {
            costKeyCount = 10;
        }
        else
        {
            costKeyCount = 20;
        }

        costKeyText.text = costKeyCount.ToString();
    }

    /// <summary>
    /// Refreshes the view first, then subscribes. Each subscription here is matched by a removal in
    /// HidePanel, so repeated show and hide cycles do not stack handlers.
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();

        TaskStateChange(SingletonBase<PlayerData>.Instance.GetTaskState());
        SingletonMonoBehaviour<DailyTaskManager>.Instance.CountDownEvent += CountDown;
        SingletonMonoBehaviour<DailyTaskManager>.Instance.TaskStateChangeEvent += TaskStateChange;

        // The super-reward heading names day 15 for the first half of the cycle and day 30 after
        // it.
        if (SingletonMonoBehaviour<DailyTaskManager>.Instance.currentDays <= 15)
        {
            supperRewardTitleText.text = "第15天";
        }
        else
        {
            supperRewardTitleText.text = "第30天";
        }

    }

    public override void HidePanel()
    {
        SingletonMonoBehaviour<DailyTaskManager>.Instance.CountDownEvent -= CountDown;
        SingletonMonoBehaviour<DailyTaskManager>.Instance.TaskStateChangeEvent -= TaskStateChange;
        // The particle is hidden so that the next updater switches it on again only where it
        // belongs.
        particle.gameObject.SetActive(false);
        base.HidePanel();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.DailyTaskPanel);
    }

    /// <summary>
    /// Uses the state and slot saved by the last miss updater. The missed slots are redrawn with
    /// Init's extra true argument before the keys are taken and DailyTaskManager.SuccessMiss is
    /// told.
    /// </summary>
    public void SureCostOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        if (SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key) >= costKeyCount)
        {

            if (SingletonMonoBehaviour<DailyTaskManager>.Instance.currentTaskState == DailyTaskState.MissOne)
            {
                if (missIndex < 0)
                {
                    Debug.LogError("missIndex is erorr");
                    return;
                }
                taskItemArray[missIndex].Init(missId, DailyTaskItemState.Complete, true);

            }
            else if (SingletonMonoBehaviour<DailyTaskManager>.Instance.currentTaskState == DailyTaskState.MissTwo)
            {
                // Two-day repair also touches missIndex - 1, so the guard needs at least 1.
                if (missIndex < 1)
                {
                    Debug.LogError("missIndex is erorr");
                    return;
                }
                taskItemArray[missIndex].Init(missId, DailyTaskItemState.Complete, true);
                // The earlier missed day is the slot and day just before the stored pair, for
                // example slot 1 and day 8 when missIndex is 2 and missId is 9.
                taskItemArray[missIndex - 1].Init(missId - 1, DailyTaskItemState.Complete, true);
            }

            taskDetailObj.SetActive(true);
            missDetailObj.SetActive(false);

            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, costKeyCount);
            SingletonMonoBehaviour<DailyTaskManager>.Instance.SuccessMiss();
        }
        else
        {
            //提示钥匙不足
            PropNotEnoughPanel.Instance.InitData(costKeyCount - SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key), PropType.Key);
            UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
        }
    }

    /// <summary>
    /// Hands a declined repair to DailyTaskManager.GiveUpMiss. Any redraw comes back through
    /// TaskStateChangeEvent.
    /// </summary>
    public void CancleOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SingletonMonoBehaviour<DailyTaskManager>.Instance.GiveUpMiss();
    }

    /// <summary>
    /// Does nothing unless PlayerData reports the jewel treasure as available.
    /// </summary>
    public void SupperRewardOnClick()
    {
        if (!SingletonBase<PlayerData>.Instance.GetRewardJewelTreasureState())
        {
            return;
        }

        // The flag is cleared before the treasure panel opens, so the reward can be opened only
        // once.
        SingletonBase<PlayerData>.Instance.SetRewardJewelTreasureState(false);
        UIManager.Instance.HidePanel(PanelType.DailyTaskPanel);
        UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
        TreasureWinningPanel.Instance.OpenJewelTreasure();


    }

}

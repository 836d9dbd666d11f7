/*
 * Gives the player a revive offer with a three-second countdown after the run fails. On show it
 * restarts the countdown, blocks the back key, works out the key cost from GameData.rebornTimes
 * and listens for key-count changes. Paying revives the player. Otherwise the timer ends the game,
 * or the background is clicked. Running short of keys pauses the timer and opens the shop, and
 * ShopPanel.HidePanel clears the pause.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;


public class ResurreecPanel : PanelBase {
    /// <summary>
    /// Set in InitPanel, so ShopPanel can reach this panel only after UIManager has loaded it.
    /// </summary>
    public static ResurreecPanel Instance;
    public ProgressBar progressBar;
    public Text costKeyCountText;
    public Text currentKeyCountText;
    int costKeyCount;
    int currentKeyCount;
    private float countDownTime = 3f;
    /// <summary>
    /// While true, CountDown waits without adding time. OnClickButton sets it and
    /// ShopPanel.HidePanel clears it.
    /// </summary>
    public bool isPauseCountDown=false;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        countDownTime = 3f;
        progressBar.Init();
        progressBar.SetProgress(0f);
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        progressBar.SetProgress(0f);
        // Stops any earlier run first, so reopening the panel never leaves two countdowns updating
        // the bar.
        StopCoroutine("CountDown");
        StartCoroutine("CountDown");
        UIManager.Instance.isCanBack = false;

        currentKeyCount = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key);
        currentKeyCountText.text = currentKeyCount.ToString();
        // Cost doubles with each revive: 2, 4, 8 and so on, up to 128 at rebornTimes 6. From the
        // seventh revive on it stays at 128.
        if (SingletonBase<GameData>.Instance.rebornTimes < 7)
        {
            costKeyCount = (int)(Mathf.Pow(2, (SingletonBase<GameData>.Instance.rebornTimes + 1)));
        }
        else
        {
            costKeyCount = 128;
        }
        costKeyCountText.text = costKeyCount.ToString();
        // Each ShowPanel subscribes once. GameEnd and a successful revive unsubscribe, which keeps
        // handlers from piling up over later revives.
        SingletonBase<PlayerData>.Instance.KeyChangeEvent += ChangekeyCount;
    }
    private void ChangekeyCount(int num)
    {
        // Counts the displayed number from its current value to num over 0.5 seconds, refreshing
        // the text on every tween step.
        DOTween.To(() => currentKeyCount, x => currentKeyCount = x, num, 0.5f).OnUpdate(UpdateKeyCount);
    }
    private void UpdateKeyCount()
    {
        currentKeyCountText.text = currentKeyCount.ToString();
    }
    IEnumerator CountDown()
    {
        float tempTime=0;
        while(tempTime < countDownTime)
        {
            while(isPauseCountDown)
            {
                yield return null;
            }
            tempTime += Time.deltaTime;
            // The bar drains from 1 toward 0 over countDownTime seconds. For example, 1.5 seconds
            // in it shows 0.5.
            progressBar.SetProgress((countDownTime - tempTime) / countDownTime);
            yield return null;
        }
        GameEnd();
    }
    private void GameEnd()
    {
        GameController.Instance.GameEnd();
        UIManager.Instance.HidePanel(PanelType.ResurreecPanel);
        UIManager.Instance.HidePanel(PanelType.GameUIPanel);
        UIManager.Instance.ShowPanel(PanelType.GameEndingScorePanel);
        UIManager.Instance.isCanBack = true;
        SingletonBase<PlayerData>.Instance.KeyChangeEvent -= ChangekeyCount;
    }
    public void OnClickButton()
    {
        // Not enough keys: the countdown pauses while the shop is open, and it resumes when the
        // shop hides.
        if(currentKeyCount>= costKeyCount)
        {
            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, costKeyCount);
            StopCoroutine("CountDown");
            UIManager.Instance.HidePanel(PanelType.ResurreecPanel);
            PlayerController.Instance.Reborn();
            AudioManager.Instance.PlaySound(SoundName.ButtonClick);
            // Counted only after a paid revive, which raises the cost the next time the panel
            // opens.
            SingletonBase<GameData>.Instance.rebornTimes++;
            UIManager.Instance.isCanBack = true;
            SingletonBase<PlayerData>.Instance.KeyChangeEvent -= ChangekeyCount;
        }
        else
        {
            isPauseCountDown = true;
            UIManager.Instance.ShowPanel(PanelType.ShopPanel);

        }
    }
    public void BackGroundOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        StopCoroutine("CountDown");
        GameEnd();
    }
}

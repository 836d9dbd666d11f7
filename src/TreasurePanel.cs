/*
 * Runs the treasure panel's three chests. A normal chest is bought with Energy and opened either
 * after a timer or early for Keys. A free chest becomes available on a timer, and a jewel chest
 * opens for Keys. Chest states, counts and timer start times live in PlayerData, and the panel
 * reacts to their change events between ShowPanel and HidePanel. InitData compares the stored
 * start times with the clock so elapsed time counts even while the panel is not shown. Update then
 * ticks the active countdowns until each switches its chest to Get, and opening any chest shows
 * TreasureWinningPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Globalization;


public class TreasurePanel : PanelBase
{
    /// <summary>
    /// Set in InitPanel; other code reaches the panel through it.
    /// </summary>
    public static TreasurePanel Instance;
    public GameObject goNormalTreasure;
    public GameObject goFreeTreasure;
    public GameObject goJewelTreasure;
    public ParticleSystem normalPs;
    public ParticleSystem freePs;
    public ParticleSystem jewelPs;
    /// <summary>
    /// Chest slot icons; NormalTreasureCountChange indexes the first maxNormalTreasureCount (4)
    /// entries, so the list needs at least that many.
    /// </summary>
    public List<GameObject> normalTreasureIconList = new List<GameObject>();

    public GameObject normalTreasureRemainingTiamObj;
    public GameObject normalOpenObj;
    public GameObject normalBuyObj;
    public GameObject normalBuyOpenObj;
    public GameObject normalGetObj;
    public GameObject showNormalTreasureIcon;
    public Text normalTreasureRemainingTimeText;
    public Text normalTreasureBuyGetText;
    public Text normalTreasureBuyOpenText;
    /// <summary>
    /// Normal countdown length in seconds: 3600 * 3 = 10800. It is also the elapsed-time threshold
    /// InitData uses to decide on Get.
    /// </summary>
    [HideInInspector]
    public float normalTreasureRemainingTime = 3600 * 3;
    /// <summary>
    /// Seconds left on the running normal countdown; set in UpdateNormalTreasureState and reduced
    /// each frame.
    /// </summary>
    public float totalNormalTreasureTime;
    /// <summary>
    /// Caps only how many slot icons show; the stored count itself is not clamped here.
    /// </summary>
    private int maxNormalTreasureCount = 4;
    /// <summary>
    /// Energy price of one normal chest, checked in NormalTreasureBtn and spent in
    /// SuccessBuyNormalTreasure.
    /// </summary>
    private int buyTreasureCost = 2000;
    /// <summary>
    /// Key price to open a counting-down normal chest at once.
    /// </summary>
    private int nowOpenCost = 36;

    public GameObject freeTreasureRemainingTimeObj;
    public Text freeTreasureRemainingTimeText;
    /// <summary>
    /// Free countdown length in seconds: 3600 * 6 = 21600.
    /// </summary>
    [HideInInspector]
    public float freeTreasureRemainingTime = 3600 * 6;
    public float totalFreeTreasureTime;

    public GameObject jewelTreasureCostOpenBtn;
    public GameObject jewelTreasureOpenBtn;
    public Text jewelTreasureCostText;
    /// <summary>
    /// Key price of the jewel chest; compared against the PropType.Key count in
    /// JewelTreasureCostBtn.
    /// </summary>
    private int jewelTreasureCost = 149;
    /// <summary>
    /// These flags gate the per-frame countdowns in Update. Each is set when its timer starts and
    /// cleared when it runs out or the chest is opened.
    /// </summary>
    private bool bNormalTreasureCountDown;
    private bool bFreeTreasureCountDown;
    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        // Cost labels are written once from the private prices, so changing a price also updates
        // its label.
        jewelTreasureCostText.text = jewelTreasureCost.ToString();
        normalTreasureBuyOpenText.text = buyTreasureCost.ToString();
        normalTreasureBuyGetText.text = nowOpenCost.ToString();
    }
    private void InitData()
    {
        // Reconciles stored state with elapsed time before drawing, since ShowPanel subscribes the
        // change handlers only after this runs.
        int normalCount = SingletonBase<PlayerData>.Instance.GetNormalTreasureCount();
       
        if (normalCount > 0)
        {
            string preOpenNormalTime = SingletonBase<PlayerData>.Instance.GetPreOpneNormalTreasureTime();
            // With chests in stock but no start time, no timer is running, so the state becomes
            // Open.
            if (string.IsNullOrEmpty(preOpenNormalTime))
            {
                SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.Open);
            }
            else
            {
                // Elapsed seconds since the stored start. The string must be in invariant format
                // because it is written with ToString(InvariantCulture). E.g. a start 4 hours ago
                // gives 14400 ≥ 10800, so the chest becomes Get; below that, the stored state is
                // kept.
                int time = (int)(DateTime.Now - DateTime.Parse(preOpenNormalTime, CultureInfo.InvariantCulture)).TotalSeconds;
                if (time >= normalTreasureRemainingTime)
                {
                    SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.Get);
                }
            }
        }
        else
        {
            // No chests left, so buying is the only action.
            SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.Buy);
        }

        string preOpenFreeTime = SingletonBase<PlayerData>.Instance.GetPreOpneFreeTreasureTime();
        // No stored start time means no free countdown exists yet; RemianingTime makes
        // UpdateFreeTreasureState start one now.
        if (string.IsNullOrEmpty(preOpenFreeTime))
        {
            SingletonBase<PlayerData>.Instance.SetFreeTreasureState(FreeTreasureState.RemianingTime);
        }
        else
        {
            
            int time = (int)(DateTime.Now - DateTime.Parse(preOpenFreeTime, CultureInfo.InvariantCulture)).TotalSeconds;
           if (time >= freeTreasureRemainingTime)
            {
                SingletonBase<PlayerData>.Instance.SetFreeTreasureState(FreeTreasureState.Get);
            }
        }
        // Explicit calls draw the current states, since the events are not subscribed yet.
        UpdateNormalTreasureState(SingletonBase<PlayerData>.Instance.GetNormalTreasureState());
        UpdateFreeTreasureState(SingletonBase<PlayerData>.Instance.GetFreeTreasureState());
        NormalTreasureCountChange(SingletonBase<PlayerData>.Instance.GetNormalTreasureCount());
    }
    public override void ShowPanel()
    {
        base.ShowPanel();
        InitData();
        ProppertyDisplayPanel.Instance.ShowPanel();
        // Handlers are added here and removed in HidePanel, so state changes redraw this panel
        // only while it is shown.
        SingletonBase<PlayerData>.Instance.NormalTreasureStateChangeEvent += UpdateNormalTreasureState;
        SingletonBase<PlayerData>.Instance.FreeTreasureStateChangeEvent += UpdateFreeTreasureState;
        SingletonBase<PlayerData>.Instance.NormalTreasureCountChangeEvent += NormalTreasureCountChange;
        jewelPs.gameObject.SetActive(true);
    }
    public override void HidePanel()
    {
        base.HidePanel();
        ProppertyDisplayPanel.Instance.HidePanel();
        SingletonBase<PlayerData>.Instance.NormalTreasureStateChangeEvent -= UpdateNormalTreasureState;
        SingletonBase<PlayerData>.Instance.FreeTreasureStateChangeEvent -= UpdateFreeTreasureState;
        SingletonBase<PlayerData>.Instance.NormalTreasureCountChangeEvent -= NormalTreasureCountChange;
        // All three effects are deactivated on hide. ShowPanel reactivates only the jewel one; the
        // others come back when their chest reaches Get.
        normalPs.gameObject.SetActive(false);
        freePs.gameObject.SetActive(false);
        jewelPs.gameObject.SetActive(false);
        MaininterfacePanel.Instance.CheckPropUpgrade();
    }
    public void CloseBtn()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.TreasurePanel);
    }
    public void JewelTreasureCostBtn()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        int jewelNum = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key);
        // With too few Keys the shop opens instead. Otherwise the winning panel opens and the Keys
        // are then spent and saved.
        if (jewelNum < jewelTreasureCost)
        {
            UIManager.Instance.ShowPanel(PanelType.ShopPanel);
        }
        else
        {
            UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
            TreasureWinningPanel.Instance.OpenJewelTreasure();
            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, jewelTreasureCost);
            SingletonBase<PlayerData>.Instance.SaveData();
        }
    }
    public void JewelTreasureBtn()
    {
        UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
        TreasureWinningPanel.Instance.OpenJewelTreasure();
    }
    public void FreeTreasureBtn()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Clearing the start time first makes UpdateFreeTreasureState record a new start when it
        // handles RemianingTime, instead of measuring from the old one.
        SingletonBase<PlayerData>.Instance.SetPreOpneFreeTreasureTime(string.Empty);
        SingletonBase<PlayerData>.Instance.SetFreeTreasureState(FreeTreasureState.RemianingTime);
        UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
        TreasureWinningPanel.Instance.OpenFreeTreasure();
    }
    public void NormalTreasureBtn()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        NormalTreasureState state = SingletonBase<PlayerData>.Instance.GetNormalTreasureState();
        // Each click advances the normal chest. Buy spends Energy, Open starts the timer,
        // RemianingTimeBuy spends Keys to open early, and Get opens it without cost.
        if (state == NormalTreasureState.Buy)
        {
            int energy = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Energy);
            if (energy < buyTreasureCost)
            {
                // Short of Energy: the shortfall is passed on, e.g. 1500 held gives 2000 - 1500 =
                // 500, with SuccessBuyNormalTreasure as the callback that finishes the purchase.
                PropNotEnoughPanel.Instance.InitData(buyTreasureCost - energy, PropType.Energy, SuccessBuyNormalTreasure);
                UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
                return;
            }
            SuccessBuyNormalTreasure();
        }
        else if (state == NormalTreasureState.Open)
        {
            // Entering RemianingTimeBuy makes UpdateNormalTreasureState store a start time and
            // begin the countdown.
            SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
        }
        else if (state == NormalTreasureState.RemianingTimeBuy || state == NormalTreasureState.Get)
        {
            if (state == NormalTreasureState.RemianingTimeBuy)
            {
                if (SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key) < nowOpenCost)
                {
                    UIManager.Instance.ShowPanel(PanelType.ShopPanel);
                    return;
                }
                SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, nowOpenCost);
                SingletonBase<PlayerData>.Instance.SaveData();
                UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
                TreasureWinningPanel.Instance.OpenNormalTreasure(false);
            }
            else if (state == NormalTreasureState.Get)
            {
                UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
                TreasureWinningPanel.Instance.OpenNormalTreasure(true);
            }
            // Stops the countdown and clears the start time so the next chest's timer starts
            // fresh. One chest is then used up, and the state returns to Open or Buy depending on
            // what remains.
            bNormalTreasureCountDown = false;
            SingletonBase<PlayerData>.Instance.SetPreOpneNormalTreasureTime(string.Empty);
            SingletonBase<PlayerData>.Instance.AddNormalTreasureCount(-1);
            if (SingletonBase<PlayerData>.Instance.GetNormalTreasureCount() > 0)
            {
                SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.Open);
            }
            else
            {
                SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.Buy);
            }
        }
    }
    private void SuccessBuyNormalTreasure()
    {
        // Sets no state itself; with a positive count, NormalTreasureCountChange moves Buy to
        // Open.
        SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Energy, buyTreasureCost);
        SingletonBase<PlayerData>.Instance.SaveData();
        SingletonBase<PlayerData>.Instance.AddNormalTreasureCount(1);
    }
    private void NormalTreasureCountChange(int num)
    {
        // Example: a count of 6 shows all 4 icons, and a count of 2 shows the first two.
        num = Mathf.Clamp(num, 0, maxNormalTreasureCount);
        for (int i = 0; i < maxNormalTreasureCount; i++)
        {
            if (i < num)
            {
                normalTreasureIconList[i].SetActive(true);
            }
            else
            {
                normalTreasureIconList[i].SetActive(false);
            }
        }
        if (num > 0 && SingletonBase<PlayerData>.Instance.GetNormalTreasureState() == NormalTreasureState.Buy)
        {
            SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.Open);
        }
    }
    /// <summary>
    /// 更新普通宝箱状态
    /// </summary>
    /// <param name="state"></param>
    private void UpdateNormalTreasureState(NormalTreasureState state)
    {

        // Each helper maps the state to one object's visibility. Buy shows the buy button, Open
        // the open button, RemianingTimeBuy both the timer and the pay-to-open button, and Get the
        // collect button. Any other value hides them all.
        normalTreasureRemainingTiamObj.SetActive(SetNormalTreasureRemainingTiamObjActive(state));
        normalOpenObj.SetActive(SetNormalOpenObjActive(state));
        normalBuyObj.SetActive(SetNormalBuyObjActive(state));
        normalBuyOpenObj.SetActive(SetNormalBuyOpenObjActive(state));
        normalGetObj.SetActive(SetNormalGetObjActive(state));
        if (state == NormalTreasureState.RemianingTimeBuy)
        {
          
            string preOpenNormalTime = SingletonBase<PlayerData>.Instance.GetPreOpneNormalTreasureTime();
            // A missing start time means this timer is just starting, so the full 10800 s is used
            // and now is stored. Otherwise the remainder is computed, e.g. 10800 - 4000 elapsed =
            // 6800 s. A remainder already at or below zero switches to Get on the next frame.
            if (string.IsNullOrEmpty(preOpenNormalTime))
            {
                totalNormalTreasureTime = normalTreasureRemainingTime;
                SingletonBase<PlayerData>.Instance.SetPreOpneNormalTreasureTime(DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                totalNormalTreasureTime = normalTreasureRemainingTime - (float)(DateTime.Now - DateTime.Parse(preOpenNormalTime, CultureInfo.InvariantCulture)).TotalSeconds;
            }
            bNormalTreasureCountDown = true;
        }
        if (state == NormalTreasureState.Get)
        {
            normalPs.gameObject.SetActive(true);
            normalPs.Play();
        }
        else
        {
            // Stop leaves the effect object active; only HidePanel deactivates it.
            normalPs.Stop();
        } 
    }

    private bool SetNormalTreasureRemainingTiamObjActive(NormalTreasureState state)
    {
        switch (state)
        {
            // The empty Buy label shares the false result with Open and Get.
            case NormalTreasureState.Buy:
               
            case NormalTreasureState.Open:
            case NormalTreasureState.Get:
                return false;
                break;
            case NormalTreasureState.RemianingTimeBuy:
                return true;
                break;
        }
        return false;
    }
    private bool SetNormalOpenObjActive(NormalTreasureState state)
    {
       
        switch (state)
        {
            case NormalTreasureState.Open:
                return true;
                break;
            case NormalTreasureState.Buy:
            case NormalTreasureState.RemianingTimeBuy:
            case NormalTreasureState.Get:
                return false;
                break;
        }
        return false;
    }
    private bool SetNormalBuyObjActive(NormalTreasureState state)
    {

        switch (state)
        {
            case NormalTreasureState.Buy:
                return true;
                break;
            case NormalTreasureState.Open:
            case NormalTreasureState.RemianingTimeBuy:
            case NormalTreasureState.Get:
                return false;
                break;
        }
        return false;
    }
    private bool SetNormalBuyOpenObjActive(NormalTreasureState state)
    {

        switch (state)
        {
            case NormalTreasureState.Buy:

            case NormalTreasureState.Open:
            case NormalTreasureState.Get:
                return false;
                break;
            case NormalTreasureState.RemianingTimeBuy:
                return true;
                break;
        }
        return false;
    }
    private bool SetNormalGetObjActive(NormalTreasureState state)
    {

        switch (state)
        {
            case NormalTreasureState.Buy:

            case NormalTreasureState.Open:
            case NormalTreasureState.RemianingTimeBuy:
                return false;
                break;
            case NormalTreasureState.Get:
                return true;
                break;
        }
        return false;
    }
    /// <summary>
    /// 更新免费宝箱状态
    /// </summary>
    /// <param name="state"></param>
    private void UpdateFreeTreasureState(FreeTreasureState state)
    {
        switch (state)
        {
            case FreeTreasureState.RemianingTime:
              
                freePs.Stop();
                goFreeTreasure.SetActive(false);
                freeTreasureRemainingTimeObj.SetActive(true);
                // Same start-time rule as the normal timer, with 21600 s as the full length; e.g.
                // 6000 s elapsed leaves 15600 s.
                string preOpenFreeTime = SingletonBase<PlayerData>.Instance.GetPreOpneFreeTreasureTime();
                if (string.IsNullOrEmpty(preOpenFreeTime))
                {
                    totalFreeTreasureTime = freeTreasureRemainingTime;
                    SingletonBase<PlayerData>.Instance.SetPreOpneFreeTreasureTime(DateTime.Now.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    totalFreeTreasureTime = freeTreasureRemainingTime - (float)(DateTime.Now - DateTime.Parse(preOpenFreeTime, CultureInfo.InvariantCulture)).TotalSeconds;
                }
                bFreeTreasureCountDown = true;
                break;
            case FreeTreasureState.Get:
                // Activated before Play because HidePanel deactivates the effect.
                freePs.gameObject.SetActive(true);
                freePs.Play();
                goFreeTreasure.SetActive(true);
                freeTreasureRemainingTimeObj.SetActive(false);
                break;
            default:
                break;
        }
    }
    private void Update()
    {
        if (bNormalTreasureCountDown)
        {
            // Time.deltaTime makes each countdown follow real seconds whatever the frame rate.
            UpdateNormalTreasureCountDown(Time.deltaTime);
        }
        if (bFreeTreasureCountDown)
        {
            UpdateFreeTreasureCountDown(Time.deltaTime);
        }
    }
    /// <summary>
    /// 普通宝箱倒计时
    /// </summary>
    /// <param name="time"></param>
    private void UpdateNormalTreasureCountDown(float time)
    {
        // Counts down while time remains. Once the value is no longer positive, it stops ticking
        // and stores Get.
        if (totalNormalTreasureTime > 0)
        {
            totalNormalTreasureTime -= time;
            UpdateCountDown(normalTreasureRemainingTimeText, totalNormalTreasureTime);
        }
        else
        {
            bNormalTreasureCountDown = false;
            SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.Get);
        }
    }
    /// <summary>
    /// 免费宝箱倒计时
    /// </summary>
    /// <param name="time"></param>
    private void UpdateFreeTreasureCountDown(float time)
    {
        // Same pattern as the normal countdown, ending in the free chest's Get state.
        if (totalFreeTreasureTime > 0)
        {
            totalFreeTreasureTime -= time;
            UpdateCountDown(freeTreasureRemainingTimeText, totalFreeTreasureTime);
        }
        else
        {
            bFreeTreasureCountDown = false;
            SingletonBase<PlayerData>.Instance.SetFreeTreasureState(FreeTreasureState.Get);
        }
    }
    private void UpdateCountDown(Text text,float time)
    {
        // Truncates to whole seconds, e.g. 3725.6 gives 1 h, 2 min and 5 s, shown as 01:02:05. A
        // value between -1 and 0 after the last tick truncates to 0 and shows 00:00:00.
        int t = (int)time;
        int hour = t / 3600;
        int min = (t%3600) / 60;
        int sec = (t%3600) % 60;
        string strHour = hour.ToString().PadLeft(2, '0');
        string strMin = min.ToString().PadLeft(2, '0');
        string strSec = sec.ToString().PadLeft(2, '0');
        text.text = strHour + ":" + strMin + ":" + strSec;
    }

}

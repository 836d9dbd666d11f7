/*
 * Drives the in-run HUD: score, energy and multiplier text, countdown rings for timed power-ups,
 * the treasure strip on the left, and the record-chase widgets. InitPanel caches the treasure
 * icons and hides the power-up rings. ShowPanel then subscribes to GameData's energy, score and
 * multiplier events and starts the CheckAnimEffect timer. HidePanel unsubscribes and calls Reset,
 * so the next show starts from zero. Score updates flow through ScoreChange, which compares them
 * with the stored best score to slide in the record panel and fire the new-record effect, and the
 * public countdown and treasure methods are reachable through the static Instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class GameUIPanel : PanelBase
{

    /// <summary>
    /// Assigned in InitPanel, so it stays null until a panel has been initialised, and the most
    /// recently initialised panel replaces any earlier one.
    /// </summary>
    public static GameUIPanel Instance;

    [Header("Button")] 
    public GameObject goPauseBtn;

    [Header("TreasureTransform")] 
    public Transform leftTreasureTran;

    [Header("RecordTextTransform")] 
    public Transform newRecordTran;
    public Transform recordTran;

    [Header("ScoreText")]
    public Text scoreText;

    [Header("EnergyText")]
    public Text energyText;

    [Header("SocreMultipleText")]
    public Text socreMultipleText;

    [Header("RecoredText")]
    public Text recoredText;

    [Header("SheildFillAmount")]
    public ImageFillAmount sheildFillAmount;

    [Header("MagnetFillAmount")]
    public ImageFillAmount magnetFillAmount;

    [Header("AircraftFillAmount")]
    public ImageFillAmount aircraftFillAmount;

    [Header("DoublecoinFillAmount")]
    public ImageFillAmount doublecoinFillAmount;

    [Header("DoublescoreFillAmount")]
    public ImageFillAmount doublescoreFillAmount;

    /// <summary>
    /// Power-up rings currently shown, in the order they first appeared; a ring's index in this
    /// list sets its horizontal slot.
    /// </summary>
    private List<Transform> propCountDownList = new List<Transform>();
    private List<Transform> treasureList = new List<Transform>();

    /// <summary>
    /// Last multiplier displayed; ScoreMultipleChange compares against it to decide whether to play
    /// the grow animation.
    /// </summary>
    private int preScoreMultiple = 1;

    private bool isNewRecord;
    /// <summary>
    /// Best score read from PlayerData on init and on each show; a value of 0 switches off all
    /// record behaviour in ScoreChange and CheckAnimEffect.
    /// </summary>
    private int historyScore;
    public ParticleSystem breakeRecordPs;
    /// <summary>
    /// Stays false for the first 5 seconds after ShowPanel (see CheckAnimEffect), which holds back
    /// the new-record badge early in a run.
    /// </summary>
    private bool isStartScoreAnimEffect;
    /// <summary>
    /// Lets the 80%-of-best trigger in ScoreChange fire once until Reset clears it.
    /// </summary>
    private bool isPlayedRecordAnimEffect;
    /// <summary>
    /// Tracks whether recordTran is slid in, so the remaining-points text is updated only while it
    /// is visible.
    /// </summary>
    private bool isShowRecordPanel;

    public ParticleSystem scoreMultiplePs;

    /// <summary>
    /// Targets a newly earned treasure icon flies to, one per slot 1 to 4, stepping 130 units down;
    /// GetTreasure indexes it with count - 1.
    /// </summary>
    private Vector3[] treaSurePos = new Vector3[] { new Vector3(-270f,383,0f), new Vector3(-270f,253,0f), new Vector3(-270f,123,0),new Vector3(-270f,-7f,0),};

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        EventTriggerListener.Get(goPauseBtn).onDown = OnClickButton;
        propCountDownList.Clear();


        // All five power-up rings start hidden; PropCountDown shows them on demand.
        sheildFillAmount.gameObject.SetActive(false);
        magnetFillAmount.gameObject.SetActive(false);
        aircraftFillAmount.gameObject.SetActive(false);
        doublecoinFillAmount.gameObject.SetActive(false);
         doublescoreFillAmount.gameObject.SetActive(false);

        ScoreChange(0);
        EnergyChange(0);

        isNewRecord = false;
        // x 520 is the retracted rest position; ShowRecordPanel slides it to 290 and
        // HideRecordPanel back to 520.
        recordTran.localPosition = new Vector3(520, 360f, 0);
        historyScore = SingletonBase<PlayerData>.Instance.GetScoreHistoryRecord();

        //treasure
        treasureList.Clear();
        int num = SingletonBase<PlayerData>.Instance.GetNormalTreasureCount();
        // Each child of leftTreasureTran must have an "Icon" child; the first num slots show their
        // icon, so a count of 2 lights slots 0 and 1 and hides the rest.
        for (int i = 0; i < leftTreasureTran.childCount; i++)
        {
            Transform iconTran = leftTreasureTran.GetChild(i).Find("Icon");
            if (i < num)
            {
                iconTran.gameObject.SetActive(true);
            }
            else
            {
                iconTran.gameObject.SetActive(false);
            }
            treasureList.Add(iconTran);
        }
    }

    /// <summary>
    /// Puts the texts back to 0 and clears the record flags so a fresh run can trigger the 80%
    /// panel and the new-record badge again; power-up rings are not touched here.
    /// </summary>
    public void Reset()
    {
        ScoreChange(0);
        EnergyChange(0);
        isNewRecord = false;
        isPlayedRecordAnimEffect = false;
        isShowRecordPanel = false;
        isStartScoreAnimEffect = false;

        recordTran.localPosition = new Vector3(520f,360f,0f);
    }

    /// <summary>
    /// Scales the badge from 0 to 1 with a bounce over 0.5s, then after a 1s pause fades it out
    /// over 0.5s, about 2s in all. Alpha is set back to 1 first because the previous play left it
    /// at 0.
    /// </summary>
    public void ShowNewRecord()
    {
        Image image = newRecordTran.GetComponent<Image>();
        image.color = new Color(1f, 1f, 1f, 1f);
        newRecordTran.localScale = Vector3.zero;
        Sequence seq = DOTween.Sequence();
        seq.Append(newRecordTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce));
        seq.Append(image.DOColor(new Color(1f, 1f, 1f, 0f), 0.5f).SetDelay(1f));
        seq.Play();
        breakeRecordPs.Play();
        // Once the best is beaten, the remaining-points count would only read 0, so the panel is
        // retracted.
        if (isShowRecordPanel)
        {
            HideRecordPanel();
        }
    }

    public void ShowRecordPanel()
    {
        recordTran.DOLocalMoveX(290f, 0.5f);
        isShowRecordPanel = true;
    }

    private void HideRecordPanel()
    {
        recordTran.DOLocalMoveX(520f, 0.5f);
        isShowRecordPanel = false;
    }

    /// <summary>
    /// Each countdown divides the time argument by that power-up's full duration from GameData; for
    /// example 2.5 against a 10s shield gives a ratio of 0.25.
    /// </summary>
    public void SheildCountDown(float sheildTime)
    {
        PropCountDown(sheildTime / SingletonBase<GameData>.Instance.protectShieldTime, sheildFillAmount);
    }

    public void StopSheildCountDown()
    {
        StopPropCountDown(sheildFillAmount);
    }

    public void MagnetCountDown(float magnetTime)
    {
        PropCountDown(magnetTime / SingletonBase<GameData>.Instance.magnetTime, magnetFillAmount);
    }

    public void StopMagnetCountDown()
    {
        StopPropCountDown(magnetFillAmount);
    }

    public void AircraftCountDown(float aircraftTime)
    {
        PropCountDown(aircraftTime / SingletonBase<GameData>.Instance.aircraftTime, aircraftFillAmount);
    }

    public void StopAircraftCountDown()
    {
        StopPropCountDown(aircraftFillAmount);
    }

    public void DoubleCoinCountDown(float doubleCoinTime)
    {
        PropCountDown(doubleCoinTime / SingletonBase<GameData>.Instance.doubleCoinTime, doublecoinFillAmount);
    }

    public void StopDoubleCoinCountDown()
    {
        StopPropCountDown(doublecoinFillAmount);
    }

    public void DoubleScoreCountDown(float doubleScoreTime)
    {
        PropCountDown(doubleScoreTime / SingletonBase<GameData>.Instance.doubleScoreTime, doublescoreFillAmount);
    }

    public void StopDoubleScoreCountDown()
    {
        StopPropCountDown(doublescoreFillAmount);
    }

    /// <summary>
    /// Shows the ring, appends it to the row if it is new, and lays the row out at 180-unit steps
    /// (x 0, 180, 360...). The fill is set to 1 - ratio, so a ratio of 0.25 fills 75%. At a ratio
    /// of 0 or below the ring is hidden and dropped, and the remaining rings keep their old x until
    /// the next call lays them out again.
    /// </summary>
    private void PropCountDown(float ratio, ImageFillAmount fillAmount)
    {
        if (fillAmount.gameObject.activeSelf == false)
        {
            fillAmount.gameObject.SetActive(true);
        }
        if (propCountDownList.Contains(fillAmount.transform) == false)
        {
            propCountDownList.Add(fillAmount.transform);
        }
        for (int i = 0; i < propCountDownList.Count; i++)
        {
            propCountDownList[i].localPosition = new Vector3(i * 180, 0, 0);
        }
        fillAmount.SetFillAmount(1 - ratio);
        if (ratio <= 0)
        {
            fillAmount.gameObject.SetActive(false);
            propCountDownList.Remove(fillAmount.transform);
        }
    }

    /// <summary>
    /// Both steps check state first, so calling this for a ring that is not shown changes nothing;
    /// the fill is emptied before the ring is hidden.
    /// </summary>
    private void StopPropCountDown(ImageFillAmount fillAmount)
    {
        if (fillAmount.gameObject.activeSelf == true)
        {
            fillAmount.SetFillAmount(0);
            fillAmount.gameObject.SetActive(false);
        }
        if (propCountDownList.Contains(fillAmount.transform) == true)
        {
            propCountDownList.Remove(fillAmount.transform);
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // Seeding preScoreMultiple with the current value makes the next call take the branch
        // without the grow animation.
        preScoreMultiple = SingletonBase<PlayerData>.Instance.GetScoreMultiple();
        ScoreMultipleChange(preScoreMultiple);

        // These handlers are removed in HidePanel; every show must be matched by a hide, or the
        // next show adds them a second time.
        SingletonBase<GameData>.Instance.EnergyChangeEvent += EnergyChange;
        SingletonBase<GameData>.Instance.ScoreChangeEvent += ScoreChange;
        SingletonBase<GameData>.Instance.ScoreMultipleChangeEvent += ScoreMultipleChange;
        


        //treasure
        int num = SingletonBase<PlayerData>.Instance.GetNormalTreasureCount();
        // Brings the cached icons back in line with the saved treasure count on each show.
        for(int i = 0;i < treasureList.Count; i++)
        {
           if(i < num)
            {
                treasureList[i].gameObject.SetActive(true);
            }
            else
            {
                treasureList[i].gameObject.SetActive(false);
            }
        }
        historyScore = SingletonBase<PlayerData>.Instance.GetScoreHistoryRecord();
        // Stopping by name before starting keeps one record timer running when the panel is shown
        // again.
        StopCoroutine("CheckAnimEffect");
        StartCoroutine("CheckAnimEffect");
    }

    public override void HidePanel()
    {
        SingletonBase<GameData>.Instance.EnergyChangeEvent -= EnergyChange;
        SingletonBase<GameData>.Instance.ScoreChangeEvent -= ScoreChange;
        SingletonBase<GameData>.Instance.ScoreMultipleChangeEvent -= ScoreMultipleChange;
        isNewRecord = false;
        Reset();
        base.HidePanel();
    }

    /// <summary>
    /// After 5 seconds of scaled game time the new-record check is armed and, if a previous best
    /// exists, the record panel slides in; 5 seconds later it slides out if still shown.
    /// Time.deltaTime scales with timeScale, so the timer slows or stops along with game time.
    /// </summary>
    private IEnumerator CheckAnimEffect()
    {
        isStartScoreAnimEffect = false;
        float time = 5f;
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        isStartScoreAnimEffect = true;
        if(historyScore > 0)
        {
            ShowRecordPanel();
        }

        time = 5f;
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        if(isShowRecordPanel == true)
        {
            HideRecordPanel();
        }
    }

    /// <summary>
    /// The score is rounded for display. With a best of 1000: at 800 (80%) the panel slides in once
    /// and shows 1000 - 800 = 200 left, a count that never drops below 0. Past 1000, once the 5s
    /// delay has passed, the new-record badge plays once.
    /// </summary>
    private void ScoreChange(float num)
    {
        scoreText.text = Mathf.RoundToInt(num).ToString();
        if(isShowRecordPanel == true)
        {
            int recordNum = Mathf.Max(historyScore- Mathf.RoundToInt(num), 0);
            recoredText.text = recordNum.ToString();
        }
        if(historyScore > 0 && num >= 0.8f*historyScore && isPlayedRecordAnimEffect == false)
        {
            isPlayedRecordAnimEffect = true;
            ShowRecordPanel();
        }
        if(isNewRecord == false && isStartScoreAnimEffect == true && historyScore > 0 && num > historyScore)
        {
            isNewRecord = true;
            ShowNewRecord();
        }
    }

    private void EnergyChange(int num)
    {
        energyText.text = num.ToString();
    }

    /// <summary>
    /// On an increase the text grows to 1.8x over 0.3s, and the new value and particles appear when
    /// that ends. A second tween, started at the same moment, waits 0.7s and then shrinks the text
    /// back to 1 over 0.2s. A same or lower value updates the text at once and eases the scale back
    /// to 1.
    /// </summary>
    private void ScoreMultipleChange(int num)
    {
        if(preScoreMultiple < num)
        {
            socreMultipleText.transform.DOScale(Vector3.one * 1.8f, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
             {
                 socreMultipleText.text = "X" + num.ToString();
                 scoreMultiplePs.Play();
             });
            socreMultipleText.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCirc).SetDelay(0.7f);
        }
        else
        {
            socreMultipleText.text = "X" + num.ToString();
            socreMultipleText.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        }
        preScoreMultiple = num;
    }

    /// <summary> 
    /// 获取道具
    /// </summary>
    /// <param name="iconName">Icon name.</param>
    /// <param name="count">Count.</param>
    public void GetPropItem(string iconName,int count)
    {
        // Hands the icon off to IconItemShowManager without a completion callback.
        SingletonMonoBehaviour<IconItemShowManager>.Instance.ShowItem(iconName, count, null);
    }

    public void GetTreasure()
    {
        // The saved treasure count is taken as the 1-based slot of the newest treasure; counts
        // above 4 do nothing.
        int num = SingletonBase<PlayerData>.Instance.GetNormalTreasureCount();
        if(num <= 4)
        {
            // If that slot's icon is still hidden, an icon flies to treaSurePos[count - 1] while
            // the strip slides in to x -270, and ShowTreasure lights the slot when it lands.
            // Otherwise the strip slides in, waits 0.3s and pulses to 1.2x over four yoyo loops
            // (two grow-and-shrink cycles), then hides after 3s.
            if(treasureList[num -1].gameObject.activeInHierarchy == false)
            {
                SingletonMonoBehaviour<IconItemShowManager>.Instance.ShowTreasureItem(treaSurePos[num - 1],ShowTreasure);
                leftTreasureTran.DOLocalMoveX(-270f, 0.4f).SetEase(Ease.Linear);
            }
            else
            {
                Invoke("HideLeftTreasure", 3f);
                Sequence seq = DOTween.Sequence();
                leftTreasureTran.localScale = Vector3.one;
                seq.Append(leftTreasureTran.DOLocalMoveX(-270f, 0.4f)).AppendInterval(0.3f);
                seq.Append(leftTreasureTran.DOScale(Vector3.one*1.2f, 0.4f).SetLoops(4, LoopType.Yoyo));
                seq.Play();
            }
        }
    }

    /// <summary>
    /// Re-reads the count rather than taking a slot argument, lights that slot, and retracts the
    /// strip to x -520 one second later.
    /// </summary>
    private void ShowTreasure()
    {
        int num = SingletonBase<PlayerData>.Instance.GetNormalTreasureCount();
        treasureList[num - 1].gameObject.SetActive(true);
        Invoke("HideLeftTreasure", 1f);
    }

    private void HideLeftTreasure()
    {
        leftTreasureTran.DOLocalMoveX(-520f, 0.4f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// 按钮响应
    /// </summary>
    /// <param name="go"></param>
    public void OnClickButton(GameObject go)
    {
        // The click sound plays before the checks, so a blocked pause is still heard.
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        if (go == goPauseBtn)
        {
            //正在播放开始特效
            if (PlayerCamera.Instance.isUsingAnimatorFollowing == true)
            {
                return;
            }
            if(PlayerController.Instance.IsDeadState() == true)
            {
                return;
            }
            UIManager.Instance.ShowPanel(PanelType.PausePanel);
        }
    }

    /// <summary>
    /// Keypad keys 0 to 4 call the multiplier and countdown handlers directly with fixed values;
    /// each countdown passes 10, so the ring shows 10 divided by that power-up's full duration.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Keypad0))
        {
            ScoreMultipleChange(2);
        }

        if(Input.GetKeyDown(KeyCode.Keypad1))
        {
            MagnetCountDown(10f);
        }
        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            AircraftCountDown(10f);
        }
        if(Input.GetKeyDown(KeyCode.Keypad3))
        {
            DoubleCoinCountDown(10f);
        }
        if(Input.GetKeyDown(KeyCode.Keypad4))
        {
            DoubleScoreCountDown(10f);
        }

    }
}

/*
 * Runs the treasure-chest opening panel. At panel init it builds weighted reward tables from
 * TreasureProbabilityData. Each opening plays a chest drop tween alongside a timed effect
 * coroutine, and when the tween finishes it draws reward IDs into a fixed pool of five RewardItem
 * views. Normal and free chests first draw prop types from a per-chest total table, then one row
 * ID per type from that type's sub-table; the jewel chest follows a fixed two-plus-three recipe.
 * index and rewardCount are shared between the draw methods and OpenTreaSureCallBack, which
 * reveals one item per call and hides the panel after the last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class TreasureWinningPanel : PanelBase
{
    /// <summary>
    /// Assigned in InitPanel, so it stays null until the panel has been initialised.
    /// </summary>
    public static TreasureWinningPanel Instance = null;
    public GameObject normalTreasure;
    public GameObject freeTreasure;
    public GameObject JewelTreasure;

    public Animator normalAnimator;
    public Animator freeAnimator;
    public Animator jewelAnimator;
    public Animator missileAnimator;

    public Transform rewardContent;

    public ParticleSystem normalTreasureOpenPs;
    public ParticleSystem freeOpenPs;
    public ParticleSystem jewelOpenPs;
    public ParticleSystem baozhaPs;
    public ParticleSystem kaijiangliPs;
    /// <summary>
    /// Position of the next RewardItem to reveal; both this and rewardCount are reset by every draw
    /// before the first reveal is scheduled.
    /// </summary>
    private int index;
    private int rewardCount;

    //普通宝箱总概率字典<道具类型,概率>
    Dictionary<int, float> normalTreasureTotalProbability = new Dictionary<int, float>();

    //普通宝箱单个概率字典<道具类型,<ID，概率>>
    Dictionary<int, Dictionary<int, float>> normalTreasureSingleProbability = new Dictionary<int, Dictionary<int, float>>();

    //免费宝箱总概率字典<道具类型,概率>
    Dictionary<int, float> freeTreasureTotalProbability = new Dictionary<int, float>();

    //免费宝箱单个概率字典<道具类型,<ID，概率>>
    Dictionary<int, Dictionary<int, float>> freeTreasureSingleProbability = new Dictionary<int, Dictionary<int, float>>();

    //宝箱宝箱总概率字典<道具类型,概率>
    Dictionary<int, float> jewelTreasureTotalProbability = new Dictionary<int, float>();

    //宝箱宝箱单个概率字典<道具类型,<ID，概率>>
    Dictionary<int, Dictionary<int, float>> jewelTreasureSingleProbability = new Dictionary<int, Dictionary<int, float>>();

    /// <summary>
    /// Jewel-only subset holding the summed probability of prop types 6, 7, 8 and 9, used as the
    /// type table for the jewel chest's upgrade draws.
    /// </summary>
    Dictionary<int, float> jewelTreasureUpgradePropProbability = new Dictionary<int, float>();

    /// <summary>
    /// Filled once in InitData and reused by every opening; draws write into it by position, so a
    /// draw can fill at most five entries.
    /// </summary>
    List<RewardItem> rewardItemList = new List<RewardItem>();


    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();

        normalTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0);
        freeTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0);
        JewelTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0);
        InitData();

    }

    /// <summary>
    /// Rows 1..count are scanned in order. Each row adds its probability to its chest's
    /// per-prop-type total and is collected into singleProbabilityDic until its run of one prop
    /// type ends; a copy of the run is then stored under that prop type. Example: normal rows 1-3
    /// with prop types 1,1,2 and probabilities 0.2,0.3,0.5 give totals {1:0.5, 2:0.5} and
    /// sub-tables {1:{1:0.2,2:0.3}, 2:{3:0.5}}. A prop type must form one contiguous run per chest,
    /// because a second run would Add an existing key and throw.
    /// </summary>
    void InitData()
    {
        int count = SingletonBase<TreasureProbabilityData>.Instance.GetDataRow();

        // One buffer is shared by all three chest branches and emptied at every run end.
        Dictionary<int, float> singleProbabilityDic = new Dictionary<int, float>();

        for (int n = 1; n <= count; n++)
        {
            //普通宝箱
            if (SingletonBase<TreasureProbabilityData>.Instance.GetTreasureType(n) == TreasureType.Normal)
            {
                int currentProType = SingletonBase<TreasureProbabilityData>.Instance.GetPropType(n);
                if (normalTreasureTotalProbability.ContainsKey(currentProType))
                {
                    normalTreasureTotalProbability[currentProType] += SingletonBase<TreasureProbabilityData>.Instance.GetProbability(n);
                }
                else
                {
                    normalTreasureTotalProbability.Add(currentProType, SingletonBase<TreasureProbabilityData>.Instance.GetProbability(n));
                }

                singleProbabilityDic.Add(n, SingletonBase<TreasureProbabilityData>.Instance.GetProbability(n));
                // Besides a change of prop type in the next row, row 30 always closes the current
                // run (50 and 85 do the same in the free and jewel branches).
                if (n == 30 || SingletonBase<TreasureProbabilityData>.Instance.GetPropType(n + 1) != currentProType)
                {
                    // Copied because singleProbabilityDic is cleared and reused right after.
                    Dictionary<int, float> dic = new Dictionary<int, float>();
                    foreach (int a in singleProbabilityDic.Keys)
                    {
                        dic.Add(a, singleProbabilityDic[a]);
                    }
                    normalTreasureSingleProbability.Add(currentProType, dic);
                    singleProbabilityDic.Clear();
                }
            }
            //免费宝箱
            else if (SingletonBase<TreasureProbabilityData>.Instance.GetTreasureType(n) == TreasureType.Free)
            {
                int currentProType = SingletonBase<TreasureProbabilityData>.Instance.GetPropType(n);
                if (freeTreasureTotalProbability.ContainsKey(currentProType))
                {
                    freeTreasureTotalProbability[currentProType] += SingletonBase<TreasureProbabilityData>.Instance.GetProbability(n);
                }
                else
                {
                    freeTreasureTotalProbability.Add(currentProType, SingletonBase<TreasureProbabilityData>.Instance.GetProbability(n));
                }

                singleProbabilityDic.Add(n, SingletonBase<TreasureProbabilityData>.Instance.GetProbability(n));
                if (n == 50 || SingletonBase<TreasureProbabilityData>.Instance.GetPropType(n + 1) != currentProType)
                {
                    Dictionary<int, float> dic = new Dictionary<int, float>();
                    foreach (int a in singleProbabilityDic.Keys)
                    {
                        dic.Add(a, singleProbabilityDic[a]);
                    }
                    freeTreasureSingleProbability.Add(currentProType, dic);
                    singleProbabilityDic.Clear();
                }
            }
            //金宝箱
            else if (SingletonBase<TreasureProbabilityData>.Instance.GetTreasureType(n) == TreasureType.Jewel)
            {
                int currentProType = SingletonBase<TreasureProbabilityData>.Instance.GetPropType(n);
                if (jewelTreasureTotalProbability.ContainsKey(currentProType))
                {
                    jewelTreasureTotalProbability[currentProType] += SingletonBase<TreasureProbabilityData>.Instance.GetProbability(n);
                    // Only prop types 6-9 also accumulate into the upgrade table, using the same
                    // add-or-create pattern as the total table.
                    if (currentProType == 6 || currentProType == 7 || currentProType == 8 || currentProType == 9)
                    {
                        jewelTreasureUpgradePropProbability[currentProType] += SingletonBase<TreasureProbabilityData>.Instance.GetProbability(n);
                    }
                }
                else
                {
                    jewelTreasureTotalProbability.Add(currentProType, SingletonBase<TreasureProbabilityData>.Instance.GetProbability(n));
                    if (currentProType == 6 || currentProType == 7 || currentProType == 8 || currentProType == 9)
                    {
                        jewelTreasureUpgradePropProbability.Add(currentProType, SingletonBase<TreasureProbabilityData>.Instance.GetProbability(n));
                    }
                }

                singleProbabilityDic.Add(n, SingletonBase<TreasureProbabilityData>.Instance.GetProbability(n));
                if (n == 85 || SingletonBase<TreasureProbabilityData>.Instance.GetPropType(n + 1) != currentProType)
                {
                    Dictionary<int, float> dic = new Dictionary<int, float>();
                    foreach (int a in singleProbabilityDic.Keys)
                    {
                        dic.Add(a, singleProbabilityDic[a]);
                    }
                    jewelTreasureSingleProbability.Add(currentProType, dic);
                    singleProbabilityDic.Clear();
                }
            }
        }


        // Exactly five views are made, scaled to zero so they are invisible until revealed.
        for (int n = 0; n < 5; n++)
        {
            GameObject instance = ResoureManager.Instance.LoadUIItemPrefab("RewardItem");
            instance.transform.SetParent(rewardContent);
            instance.transform.localScale = Vector3.zero;
            instance.transform.localPosition = Vector3.zero;
            RewardItem rewardItem = instance.GetComponent<RewardItem>();
            rewardItemList.Add(rewardItem);
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();

    }

    /// <summary>
    /// Resets all chests, the missile and the open effects so the next opening starts from a clean
    /// state.
    /// </summary>
    public override void HidePanel()
    {
        normalTreasure.SetActive(false);
        freeTreasure.SetActive(false);
        JewelTreasure.SetActive(false);
        normalTreasureOpenPs.Stop();
        freeOpenPs.Stop();
        jewelOpenPs.Stop();
        baozhaPs.Stop();
        missileAnimator.gameObject.SetActive(false);
        base.HidePanel();
    }

    /// <summary>
    /// With bNormal the chest drops (0.5s), pauses (0.1s) and shakes (0.5s), so the tween ends at
    /// 1.1s and the first reveal comes 0.5s later, at 1.6s. Without it there is no shake: the tween
    /// ends at 0.6s, and the 1.29s delay puts the first reveal at 1.89s, after the missile path's
    /// open particles at 1.8s.
    /// </summary>
    public void OpenNormalTreasure(bool bNormal = true)
    {
        normalTreasure.SetActive(true);
        freeTreasure.SetActive(false);
        JewelTreasure.SetActive(false);

        normalAnimator.SetTrigger("IdleTrigger");
        normalTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0);

        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(normalTreasure.transform.DOLocalMoveY(-2, 0.5f).SetEase(Ease.Linear)).AppendInterval(0.1f);
        if (bNormal)
        {
            mySequence.Append(normalTreasure.transform.DOShakePosition(0.5f, 0.1f, 10, 90f));
        }
        mySequence.Play();
        // Registering OnComplete after Play still works because the sequence only advances on
        // later frames.
        mySequence.OnComplete(() =>
        {
            float delayTime = 0;
            if (bNormal)
            {
                delayTime = 0.5f;
            }
            else
            {
                delayTime = 1.29f;
            }

            OpenTreasure(normalTreasureTotalProbability, normalTreasureSingleProbability, delayTime);
        });

        // Runs in parallel with the tween; in the normal case its 0.9s + 0.2s waits line up with
        // the tween's 1.1s length.
        StartCoroutine(PlayNormalOpenEffect(bNormal));
    }

    IEnumerator PlayNormalOpenEffect(bool bNormal)
    {
        if (bNormal)
        {
            yield return new WaitForSeconds(0.9f);
            normalAnimator.SetTrigger("NormalTrigger");
            yield return new WaitForSeconds(0.2f);
            normalTreasureOpenPs.Play();
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            missileAnimator.gameObject.SetActive(true);
            normalAnimator.SetTrigger("MissileTrigger");
            missileAnimator.SetTrigger("AttackTrigger");
            baozhaPs.Play();
         
            yield return new WaitForSeconds(1.5f);
            normalTreasureOpenPs.Play();
        }
    }

    /// <summary>
    /// 打开免费宝箱
    /// </summary>
    public void OpenFreeTreasure()
    {
        normalTreasure.SetActive(false);
        freeTreasure.SetActive(true);
        JewelTreasure.SetActive(false);

        freeAnimator.SetTrigger("IdleTrigger");
        freeTreasure.transform.localPosition = new Vector3(-0.5f, 3.5f, 0);
        freeTreasure.transform.localEulerAngles = new Vector3(0, 145f, 0);

        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(freeTreasure.transform.DOLocalMoveY(-2, 0.5f).SetEase(Ease.InCubic)).AppendInterval(0.1f);
        mySequence.Append(freeTreasure.transform.DOShakePosition(0.5f, 0.1f, 10, 90f));
        mySequence.Append(freeTreasure.transform.DOLocalRotate(new Vector3(-5f, 123f, 0f), 0.6f));
        mySequence.Play();
        mySequence.OnComplete(() =>
        {
            OpenTreasure(freeTreasureTotalProbability, freeTreasureSingleProbability, 0);
        });

        // Coroutines and Invoke are started by name string here and below, so renaming
        // PlayFreeOpenEffect, PlayJewelOpenEffect or OpenTreaSureCallBack makes these calls find
        // nothing at runtime.
        StartCoroutine("PlayFreeOpenEffect");
    }

    IEnumerator PlayFreeOpenEffect()
    {
        yield return new WaitForSeconds(1.2f);
        freeAnimator.SetTrigger("NormalTrigger");
        yield return new WaitForSeconds(0.2f);
        freeOpenPs.Play();
    }

    /// <summary>
    /// The tween ends at 0.6s and the 1.29s delay puts the first reveal at 1.89s, just after
    /// jewelOpenPs starts at 1.8s.
    /// </summary>
    public void OpenJewelTreasure()
    {
        normalTreasure.SetActive(false);
        freeTreasure.SetActive(false);
        JewelTreasure.SetActive(true);
        JewelTreasure.transform.localPosition = new Vector3(-0.7f, 3.5f, 0);

        jewelAnimator.SetTrigger("IdleTrigger");
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(JewelTreasure.transform.DOLocalMoveY(-2, 0.5f).SetEase(Ease.InCubic)).AppendInterval(0.1f);
        mySequence.Play();
        mySequence.OnComplete(() =>
        {
            OpenJewelTreasureReward(1.29f);
        });

        StartCoroutine("PlayJewelOpenEffect");
    }

    IEnumerator PlayJewelOpenEffect()
    {
        yield return new WaitForSeconds(0.3f);
        missileAnimator.gameObject.SetActive(true);
        jewelAnimator.SetTrigger("MissileTrigger");
        missileAnimator.SetTrigger("AttackTrigger");
        baozhaPs.Play();

        yield return new WaitForSeconds(1.5f);
        jewelOpenPs.Play();
    }

    /// <summary>
    /// 打开宝箱
    /// </summary>
    /// <param name="totalProbabilityDic"></param>
    /// <param name="singleProbabilityDic"></param>
    /// <param name="delayTime"></param>
    /// <param name="count"></param>
    void OpenTreasure(Dictionary<int, float> totalProbabilityDic, Dictionary<int, Dictionary<int, float>> singleProbabilityDic, float delayTime, int count = 3)
    {
        //1、随机得到几种类型
        List<int> types = SingletonBase<ProbabilityTool>.Instance.GetRandArray(totalProbabilityDic, count);

        //2、由道具类型，得到具体的道具
        for (int n = 0; n < types.Count; n++)
        {
            // Every drawn type must be a key of singleProbabilityDic, and the n-th drawn ID fills
            // rewardItemList[n].
            int id = SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(singleProbabilityDic[types[n]]);
            Debug.Log("id:" + id);
            rewardItemList[n].Init(id);
        }
        index = 0;
        // The reveal count is count, not the length of types.
        rewardCount = count;
        Invoke("OpenTreaSureCallBack", delayTime);
    }

    /// <summary>
    /// 打开宝箱
    /// </summary>
    /// <param name="delayTime"></param>
    void OpenJewelTreasureReward(float delayTime)
    {
        //1、随机得到几种类型
        List<int> rewardIds = new List<int>();
        // One ID always comes from prop type 2. The second comes from type 3 or type 1 with equal
        // odds, then up to three more from the upgrade types, so the jewel table must contain
        // types 1, 2 and 3.
        rewardIds.Add(SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(jewelTreasureSingleProbability[2]));
        if (Random.value < 0.5f)
          rewardIds.Add(SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(jewelTreasureSingleProbability[3]));
        else
          rewardIds.Add(SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(jewelTreasureSingleProbability[1]));

        List<int> upgradePropTypes = SingletonBase<ProbabilityTool>.Instance.GetRandArray(jewelTreasureUpgradePropProbability, 3);
        for (int n = 0; n < upgradePropTypes.Count; n++)
        {
            rewardIds.Add(SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(jewelTreasureSingleProbability[upgradePropTypes[n]]));
        }

        //2、由道具类型，得到具体的道具
        for (int n = 0; n < rewardIds.Count; n++)
        {
            rewardItemList[n].Init(rewardIds[n]);
        }
        index = 0;
        // Fixed at 5: two guaranteed draws plus three upgrade draws, which is also the pool size.
        rewardCount = 5;
        Invoke("OpenTreaSureCallBack", delayTime);
    }

    /// <summary>
    /// 每隔一段时间，打开一个奖励框
    /// </summary>
    public void OpenTreaSureCallBack()
    {
        // After a three-item draw, calls with index 0, 1 and 2 each show an item and play
        // kaijiangliPs; the fourth call hides the panel.
        if (index >= rewardCount)
        {
            UIManager.Instance.HidePanel(PanelType.TreasureWinningPanel);
            return;
        }
        rewardItemList[index].Show();
        index++;
        kaijiangliPs.Play();
    }
}

/*
 * Shows one prize from a treasure chest. Init reads the prize's icon, amount and prop type from
 * the treasure and prop tables and hides the item at scale zero. Show credits and saves the
 * reward, then grows and moves the item, and when the move ends PropCountChange counts the shown
 * total up and CheckPropUpgrade may pop in the upgrade badge. These tweens share the id
 * "PropCountChange", which GetOnClick uses to tell whether the reveal is still running. A click
 * during the reveal kills them, snaps to the end quickly and opens the next prize after 0.3 s;
 * otherwise the next prize opens at once. Init must run before Show, since Show credits the type
 * and amount Init read.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardItem : MonoBehaviour
{
    public GameObject propEntryObj;
    public GameObject upgradeObj;
    public Image rewardIcon;
    public Image propIcon;
    public Image upgradeIcon;
    public Text rewardCount;
    public Text propCount;

    private PropType type;
    private int rewardPropCount;
    private int id;
    private int currentPropCount;
    /// <summary>
    /// Cleared while a skipped reveal waits for OpenNext, so clicks in that 0.3 s window are
    /// ignored; OpenNext sets it back.
    /// </summary>
    private bool isCanOnclick = true;

    public RewardItem()
    {
    }

    public void Init(int treasureId)
    {
        // The treasure entry yields a prop id, which then drives the prop icon, the PropType and
        // the fallback upgrade icon.
        id = SingletonBase<TreasureProbabilityData>.Instance.GetPropType(treasureId);

        rewardIcon.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<TreasureProbabilityData>.Instance.GetIconName(treasureId));
        rewardIcon.SetNativeSize();
        type = SingletonBase<PropTypeData>.Instance.GetPropType(id);
        rewardPropCount = SingletonBase<TreasureProbabilityData>.Instance.GetCount(treasureId);
        rewardCount.text = "+" + rewardPropCount.ToString();
        propIcon.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(id));
        upgradeIcon.sprite = SpriteManager.Instance.GetSpriteByName(GetUpgradePropName());
        upgradeIcon.SetNativeSize();
        // Read before Show adds the reward, so the counter animates from this old value up to old
        // plus reward.
        currentPropCount = SingletonBase<PlayerData>.Instance.GetPropNum(type);
        propCount.text = currentPropCount.ToString();
        transform.localPosition = new Vector3(-136, 104, 0);
        // Everything starts at scale zero so Show and the later tweens can grow it into view.
        transform.localScale = Vector3.zero;
        upgradeObj.transform.localScale = Vector3.zero;
        propEntryObj.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// 获取升级道具的图片名称
    /// </summary>
    /// <returns></returns>
    private string GetUpgradePropName()
    {
        // The four listed types get a dedicated upgrade sprite; any other type falls back to the
        // ordinary prop icon.
        switch (type)
        {
            case PropType.Aircraft:
                return "icon_prop_fly";
                break;
            case PropType.DoubleEnergy:
                return "icon_prop_doubleenergy";
                break;
            case PropType.Shield:
                return "icon_prop_shield";
                break;
            case PropType.Magnet:
                return "icon_prop_magnet";
                break;
            default:
                break;
        }
        return SingletonBase<PropTypeData>.Instance.GetPropIconName(id);
    }

    /// <summary>
    /// 显示道具
    /// </summary>
    public void Show()
    {
        // The reward is credited and saved before any animation, so killing the tweens later loses
        // no reward.
        SingletonBase<PlayerData>.Instance.AddPropNum(type, rewardPropCount);
        SingletonBase<PlayerData>.Instance.SaveData();
        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetId("PropCountChange");
        // Both tweens last 0.3 s, but only the move's completion starts the count-up.
        transform.DOLocalMove(new Vector3(0, 500, 0), 0.3f).OnComplete(PropCountChange).SetId("PropCountChange");
      
    }
    /// <summary>
    /// 播放道具变化动画
    /// </summary>
    private void PropCountChange()
    {
       
        // Example: with 5 held and +3 rewarded, the label counts from 5 to 8 over 0.2 s, after the
        // 0.2 s scale-in and a 0.1 s pause.
        int finalPropCount = currentPropCount + rewardPropCount;
        Sequence seq = DOTween.Sequence();
        seq.Append(propEntryObj.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.Linear));
        seq.AppendInterval(0.1f);
        seq.Append(DOTween.To(() => currentPropCount, x => currentPropCount = x, finalPropCount, 0.2f).OnUpdate(() =>
        {
            propCount.text = currentPropCount.ToString();
        })
        .OnComplete(() =>
        {
        
            CheckPropUpgrade(0.3f);

        }));
        seq.SetId("PropCountChange");
        seq.Play();
    }
    /// <summary>
    /// 如果在动画播放中点击
    /// </summary>
    private void EndOfPropCountChange()
    {
        transform.DOScale(Vector3.one, 0.1f);
        transform.DOLocalMove(new Vector3(0, 500, 0), 0.1f);
        propEntryObj.transform.DOScale(Vector3.one, 0.1f);
        // PlayerData already includes the reward from Show, so this target equals what
        // PropCountChange would reach. These short tweens carry no id, so IsTweening does not see
        // them.
        int finalPropCount = SingletonBase<PlayerData>.Instance.GetPropNum(type);

        DOTween.To(() => currentPropCount, x => currentPropCount = x, finalPropCount, 0.1f).OnUpdate(() =>
        {
            propCount.text = currentPropCount.ToString();
        })
        .OnComplete(() =>
        {
        
            CheckPropUpgrade(0.1f);

        });
    }
    /// <summary>
    /// 检查道具是否升级
    /// </summary>
    private void CheckPropUpgrade(float time)
    {
        int propId = 0;
        // Maps the type to an index and checks index + 1; e.g. Aircraft gives 2 and checks 3.
        // Types outside the four return without changing the display.
        switch (type)
        {
            case PropType.Aircraft:
                propId = 2;
                break;
            case PropType.DoubleEnergy:
                propId = 3;
                break;
            case PropType.Magnet:
                propId = 0;
                break;
            case PropType.Shield:
                propId = 1;
                break;
            default:
                return;
                break;
        }
        if (MaininterfacePanel.Instance.CheckPropUpgradeById(propId + 1))
        {
            // The count entry is hidden so the upgrade badge takes its place, growing from zero
            // over the given time.
            propEntryObj.transform.localScale = Vector3.zero;
            upgradeObj.transform.localScale = Vector3.zero;
            upgradeObj.transform.DOScale(Vector3.one, time).SetEase(Ease.OutBack);
        }
    }
    public void GetOnClick()
    {
        if (!isCanOnclick)
        {
            return;
        }
        if (DOTween.IsTweening("PropCountChange"))
        {
            // Kill returns how many tweens with this id were stopped, and that count is what gets
            // logged.
            Debug.Log(DOTween.Kill("PropCountChange"));
            EndOfPropCountChange();
            isCanOnclick = false;
            // Invoke finds OpenNext by its name string, so renaming the method breaks this call
            // without a compile error. The 0.3 s delay outlasts the 0.1 s snap tweens.
            Invoke("OpenNext",0.3f);
        }
        else
        {
            OpenNext();
        }
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }
    /// <summary>
    /// 打开下一个道具
    /// </summary>
    private void OpenNext()
    {
       
        isCanOnclick = true;
        // Resets scale and position to Init's starting values so this object can be reused for the
        // next prize.
        transform.localScale = Vector3.zero;
        transform.localPosition = new Vector3(-136, 104, 0);
        TreasureWinningPanel.Instance.OpenTreaSureCallBack();
    }

}

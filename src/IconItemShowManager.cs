/*
 * Spawns reward and task popups as children of this object. ShowTreasureItem builds a treasure
 * icon with a "+1" label and runs a two-step DOTween sequence. The icon drops into place and hides
 * its label, then flies to a world position, runs the caller's callback and is destroyed. ShowItem
 * and ShowTaskCompleteTip only load, parent and zero-scale their prefab, then hand the animation
 * and callback to the prefab's own component.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class IconItemShowManager : SingletonMonoBehaviour<IconItemShowManager>
{
    public delegate void AnimCallBackHander();

    public void ShowTreasureItem(Vector3 endPos, AnimCallBackHander e = null)
    {
        var item = ResoureManager.Instance.LoadUIItemPrefab("IconItem");
        // GetComponentInChildren checks the item itself before its children, so the first Image
        // found there receives the treasure sprite.
        item.transform.GetComponentInChildren<Image>().sprite = SpriteManager.Instance.GetSpriteByName("icon_treasure");

        var countText = item.transform.GetComponentInChildren<Text>();
        countText.gameObject.SetActive(true);
        countText.text = "+" + 1;

        item.transform.SetParent(transform);
        // Starts 750 units above the parent's origin in local space and drops to 400 with the
        // overshoot of Ease.OutBack.
        item.transform.localPosition = Vector3.up * 750;
        item.transform.localScale = Vector3.one;
        var sequence = DOTween.Sequence();
        sequence.Append(item.transform.DOLocalMoveY(400, 0.5f)
                                     .SetEase(Ease.OutBack)
                                     .OnComplete(delegate
        {
            FirstAnimCallBack(countText.gameObject);
        }));

        // The fly-out uses world position, unlike the local first step, so endPos must be a world
        // point; with its 0.3 s delay the whole sequence lasts 0.5 + 0.3 + 0.3 = 1.1 s.
        sequence.Append(item.transform.DOMove(endPos, 0.3f)
                                      .SetDelay(0.3f)
                                      .OnComplete(delegate
        {
            CallBack(item, e);
        }));
        sequence.Play();
    }

    private void FirstAnimCallBack(GameObject obj)
    {
        obj.SetActive(false);
    }

    public void ShowItem(string iconName, int count, System.Action e = null)
    {
        var item = ResoureManager.Instance.LoadUIItemPrefab("IconItem");
        item.transform.SetParent(transform);
        item.transform.localPosition = Vector3.up * 400;
        item.transform.localScale = Vector3.zero;
        item.GetComponent<IconItem>().PlayAnimEffect(iconName, count, e);
    }

    public void ShowTaskCompleteTip(System.Action e = null)
    {
        var item = ResoureManager.Instance.LoadUIItemPrefab("TaskCompleteTipItem");
        item.transform.Find("Icon").GetComponent<Image>().sprite = SpriteManager.Instance.GetSpriteByName(TaskPoolData.Instance.GetTaskIcon(DailyTaskManager.Instance.CurrentTaskId));
        item.transform.SetParent(transform);
        item.transform.localPosition = Vector3.up * 400;
        item.transform.localScale = Vector3.zero;
        item.GetComponent<TaskCompleteTipItem>().PlayAnimEffect(e);
    }

    private void CallBack(GameObject obj, AnimCallBackHander e)
    {
        if (e != null)
        {
            e();
        }

        Destroy(obj);
    }
}

/*
 * Pop-up that shows a reward icon with a "+count" label, scales in, holds, collapses, then runs an
 * optional callback and destroys itself.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class IconItem : MonoBehaviour
{

    public Text countText;
    public Image icon;
    public ParticleSystem ps;

    /// <summary>
    /// Scales to 1 over 0.5s with overshoot, holds for 1s, then flattens to (1,0,0) over 0.5s, so
    /// the callback fires about 2s after the call. Growth starts from the object's current scale.
    /// </summary>
    public void PlayAnimEffect(string iconName, int count, System.Action e)
    {
        icon.sprite = SpriteManager.Instance.GetSpriteByName(iconName);
        countText.text = "+" + count;
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack)).AppendInterval(1f);
        seq.Append(transform.DOScale(new Vector3(1f, 0f, 0f), 0.5f));
        seq.OnComplete(() =>
        {
            CallBack(e);
        });
        seq.Play();
        ps.Play();
    }

    /// <summary>
    /// The callback runs before Destroy, while this object still exists.
    /// </summary>
    void CallBack(System.Action e)
    {
        if (e != null)
        {
            e();
        }
        Destroy(gameObject);
    }

    IEnumerator PlayPartilce()
    {
        yield return new WaitForSeconds(0.1f);
        ps.Play();
    }

}

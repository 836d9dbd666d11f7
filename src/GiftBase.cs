/*
 * Shared base for gift purchase panels: InitData stores the pay code for the subclass's payment
 * call and has PayUIConfigurator fill the texts, icons and prop arrays for that pay type.
 */
using UnityEngine;
using UnityEngine.UI;
public class GiftBase : PanelBase
{
    public Text titleText;
    public Text sureText;
    
    public Text[] propCountText;
    public Image[] propImage;

    public int[] propCountArray;
    public int[] propTypeArray;

    protected int payCode;

    public void InitData(int mPayCode)
    {
        payCode = mPayCode;
        SingletonBase<PayUIConfigurator>.Instance.PayUIConfig((PayType)mPayCode, this);
    }
}

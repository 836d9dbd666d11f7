/*
 * Finds the model's accessory child transforms by name at Start and toggles them on and off. The
 * cape and armour start hidden and the hands start shown. Showing the armour hides the hands and
 * hiding it shows them again, so these calls never leave both visible.
 */
using UnityEngine;

public class PlayerTransformControl : MonoBehaviour {

    public Transform piFeng;
    public Transform hujia;
    public Transform shuanShou;
    public Transform citie;

    public Transform boxLeft; 
    public Transform boxRight;

	// Use this for initialization
	void Start () {
        // Find returns null for a missing child name, and the SetActive calls below would then
        // throw.
        piFeng = transform.Find("dj_pifeng_1");
        hujia = transform.Find("dj_hujia_1");
        shuanShou = transform.Find("shuangshou");
        citie = transform.Find("citie");
        boxLeft = transform.Find("fangkuai1");
        boxRight = transform.Find("fangkuai2");

        piFeng.gameObject.SetActive(false);
		hujia.gameObject.SetActive(false);

        shuanShou.gameObject.SetActive(true);
	}
	
	public void ShowPiFeng(){
    	piFeng.gameObject.SetActive(true);
    }

    public void HidePiFeng(){
        piFeng.gameObject.SetActive(false);
    }

    public void ShowHuJia(){
        hujia.gameObject.SetActive(true);

        //关闭双手
        shuanShou.gameObject.SetActive(false);
    }
    public void HideHujia(){
        hujia.gameObject.SetActive(false);

        //开启双手
        shuanShou.gameObject.SetActive(true);
    }
}

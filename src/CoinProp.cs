/*
 * Collectible coin that grants energy and task counts, shows a single or double model depending on
 * the double-coin state, and can be pulled toward the player by a magnet. InitData caches the
 * player transform and prop controller and resets magnet state, so it must run before OnUpdate or
 * Magnet. Once Magnet is called, OnUpdate moves the coin each frame toward a point just ahead of
 * the player or the magnet model, and calls GetItem once the coin's z reaches that point. GetItem
 * hides the object, which ends further magnet updates through the activeInHierarchy check.
 */
using UnityEngine;
using DG.Tweening;

public class CoinProp : PropBase
{
	public Transform singleTran;
	public Transform double1Tran;
	public Transform double2Tran;
	public Transform singlePSTran;
	public Transform doublePSTran;
	private bool isMagnet;
	private PlayerPropControl propControl;
	private Vector3 targetPos;
	private Transform targetTran;
	float maxMagnetDistance = 15;

	public override void InitData(int id)
    {
        base.InitData(id);
	    targetTran = PlayerController.Instance.transform;
		propControl = PlayerController.Instance.playerPropController;
		isMagnet = false;
		// Passing false shows the right model without the bounce tween at spawn time.
		SetDoubleCoin(false);
	}

	/// <summary>
	/// Gives all three models the same Y rotation so switching between single and double shows no
	/// jump in angle.
	/// </summary>
	public void SetEulerAngles(float angle)
    {
		singleTran.localEulerAngles = new Vector3(0,angle,0);
		double1Tran.localEulerAngles = new Vector3(0,angle,0);
		double2Tran.localEulerAngles = new Vector3(0,angle,0);
	}

	public void SetDoubleCoin(bool isAnim = true)
    {
		if (SingletonBase<GameData>.Instance.IsDoubleCoin)
        {
			singleTran.gameObject.SetActive(false);
			double1Tran.gameObject.SetActive(true);
			double2Tran.gameObject.SetActive(true);
			singlePSTran.gameObject.SetActive(false);//特效处理
			doublePSTran.gameObject.SetActive(true);
        }
        else
        {
			singleTran.gameObject.SetActive(true);
			double1Tran.gameObject.SetActive(false);
			double2Tran.gameObject.SetActive(false);
			singlePSTran.gameObject.SetActive(true);//特效处理
			doublePSTran.gameObject.SetActive(false);
        }
        // The second tween waits 0.3 seconds for the first to finish, so the coin rises to local Y
        // 1 and then settles at 0.5 over 0.6 seconds in total.
        if (SingletonBase<QualitySetting>.Instance.IsHighQuality && isAnim)
        {
            singleTran.parent.DOLocalMoveY(1, 0.3f).SetEase(Ease.OutCubic);
            singleTran.parent.DOLocalMoveY(0.5f, 0.3f).SetDelay(0.3f).SetEase(Ease.OutCubic);
        }
        // Runs after the toggles above so that low quality always ends with both particle objects
        // off, whichever model is shown.
        if (SingletonBase<QualitySetting>.Instance.IsLowQuality)
        {
            singlePSTran.gameObject.SetActive(false);
            doublePSTran.gameObject.SetActive(false);
        }
    }
    public override void GetItem()
    {
        base.GetItem();
        Hide();
        // Cleared together with Hide so a magnet update cannot collect the same coin again.
        isMagnet = false;
        AudioManager.Instance.PlaySound(SoundName.GetEnergy);
        Transform targetTran = PlayerController.Instance.transform;
        if (SingletonBase<QualitySetting>.Instance.IsHighQuality)
        {
            if (propControl.isMagnet)
            {
                SceneParticleController.Instance.PlayParticle("FX_nengliangshi01", propControl.magnetModel.position + new Vector3(0, 0.1f, 0.3f), 2, propControl.magnetModel);
            }
            else
            {
                SceneParticleController.Instance.PlayParticle("FX_nengliangshi01", targetTran.position + targetTran.up * 0.6f, 2, targetTran);
            }
        }
        // A double-coin pickup adds 2 to energy and to each matching task counter, and a normal
        // pickup adds 1. The magnet and flying counters only grow while those states are active.
        if (SingletonBase<GameData>.Instance.IsDoubleCoin)
        {
            SingletonBase<GameData>.Instance.EnergyCount += 2;
            SingletonBase<GameData>.Instance.TaskCollectCoin += 2;
            if (SingletonBase<GameData>.Instance.IsMagnet)
                SingletonBase<GameData>.Instance.TaskCollectCoinByMagnet += 2;
            if (SingletonBase<GameData>.Instance.IsAircraft)
                SingletonBase<GameData>.Instance.TaskColletCoinByFly += 2;
        }
        else
        {
            SingletonBase<GameData>.Instance.EnergyCount++;
            SingletonBase<GameData>.Instance.TaskCollectCoin ++;
            if (SingletonBase<GameData>.Instance.IsMagnet)
                SingletonBase<GameData>.Instance.TaskCollectCoinByMagnet ++;
            if (SingletonBase<GameData>.Instance.IsAircraft)
                SingletonBase<GameData>.Instance.TaskColletCoinByFly ++;
        }
        // Stores the run time of this pickup so other code can measure time since the last coin.
        SingletonBase<GameData>.Instance.PreTimeColletCoin = SingletonBase<GameTime>.Instance.RunTime;
    }

    public override void OnUpdate(float deltaTime)
    {
        if(!SingletonBase<QualitySetting>.Instance.IsLowQuality)
        {
            singleTran.Rotate(new Vector3(0, SectionSettingData.Instance.coinRotateSpeed * deltaTime, 0));
            // Only the single model is rotated, and the double models copy its angles to stay in
            // step. Low quality skips the spin completely.
            double1Tran.localEulerAngles = singleTran.localEulerAngles;
            double2Tran.localEulerAngles = singleTran.localEulerAngles;
        }
		if (isMagnet && gameObject.activeInHierarchy)
        {
            OnUpdateMagnet(deltaTime);
        }
	}

	public void Magnet()
    {
		isMagnet = true;
		targetTran = PlayerController.Instance.transform;
	}

	private void OnUpdateMagnet(float deltaTime)
	{
		//targetPos 是需要移动到的目标位置
		//transform.position.z <= targetPos.z 就开始触发碰撞
		float forward = SectionSettingData.Instance.GetMagnetForward();
		// A moving item targets 0.2 units further forward so that it can still reach the capture
		// point.
		if (isMoving) forward += 0.2f;
		if (propControl.isMagnet)
			targetPos = propControl.magnetModel.position + Vector3.forward * forward;
		else
			targetPos = targetTran.position + Vector3.up * 0.3f + Vector3.forward * forward;

		float dis = Vector3.Distance(transform.position, targetPos);
		float maxDis = 10;
		// Speed grows as the coin closes in. At a distance of 5 the percent is 0.5, so the step is
		// 50 units per second, and at a distance of 2 it is 80 units per second.
		float percent = 1 - dis / maxDis;
		transform.position = Vector3.MoveTowards(transform.position, targetPos, 100 * percent * deltaTime);
		// Collection is triggered by reaching the target's z rather than by a collider, so a coin
		// that passes the point sideways is still collected.
		if( transform.position.z <= targetPos.z )
        {
			GetItem();
	    }
	}
}

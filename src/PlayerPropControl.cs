/*
 * Runs the timed power-ups on the player: magnet, double coins, double score and protective
 * shield. Each Start method sets a flag in the shared GameData singleton and loads its full
 * duration from GameData. The owner's per-frame OnUpdate counts each active timer down, pushes the
 * remaining time to GameUIPanel, and calls the matching End method once the timer reaches zero.
 * The magnet spawns a pooled model, and the shield shows armour and a particle effect through
 * PlayerTransformControl and PlayerParticleControl; the End methods undo both. EndRun stops
 * movement and ends all four.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class PlayerPropControl : MonoBehaviour {

    //磁铁检测
    public MagnetCheck magnetCheck;

    //对象池
    private SpawnPool particlePool;
    
    //控制器
    private PlayerMoveController playerMoveController;
    private PlayerParticleControl particleCon;

    //===================================================================================
    #region Magnet
    //关于磁铁
    [HideInInspector]
    public bool isMagnet = false;

    //磁铁剩余时间
    private float magnetTime;

    //磁铁快结束提示
    private bool magnetEndTips = false;

    //磁铁模型
    [HideInInspector]
    public Transform magnetModel;

    //磁铁大小
    private Vector3 magnetScale;

    //结束
    //=====================================
    #endregion

    //===================================================================================
    #region DoubleCoin

    //双倍金币
    private float doubleCoinTime;

    //======================================
    #endregion

    //===================================================================================
    #region DoubleScore

    //双倍诗词
    private float doubleScoreTime;

    //===================================

    #endregion

    //===================================================================================
    #region ProtectShield

    //保护罩
    private float protectShieldTime;

    //保护罩材质
    private Material shieldMaterial;

    //保护罩快结束提示
    private bool isShieldEndTips = false;

    //保护罩闪烁亮度
    private float shieldBrightness = 1;


    //结束
    //===============================================

    #endregion

	// Use this for initialization
	void Start () {
        playerMoveController = GetComponent<PlayerMoveController>();
        particleCon = GetComponent<PlayerParticleControl>();
		// EndRun and the magnet methods use these cached components and the pool, so they rely on
		// Start having run first.
		particlePool = PoolManager.Pools["ParticlePool"];
	}

    /// <summary>
    /// Found lazily among the children on first use and then cached; the shield methods reach the
    /// armour and hands through it.
    /// </summary>
    private PlayerTransformControl transformCon{
        get{
            if (__transformCon == null)
            {
                __transformCon = GetComponentInChildren<PlayerTransformControl>();
            }

            return __transformCon;
        }
    }
    private PlayerTransformControl __transformCon;


    /// <summary>
    /// Called by the owner with the frame's elapsed time; each timer ticks only while its GameData
    /// flag is set.
    /// </summary>
    public void OnUpdate(float deltaTime){
        OnMagnetUpdate(deltaTime);
        OnDoubleCoinUpdate(deltaTime);
        OnDoubleScoreUpdate(deltaTime);
        OnProtectShieldUpdate(deltaTime);
    }

    //游戏结束
    public void EndRun(){
        playerMoveController.EndRun();


        // Every End method runs here even if its power-up was idle, so each must tolerate that
        // case; EndDoubleScore, for instance, halves the multiplier only if double score was on.
        EndMagnet();
        EndProtectShield();
        EndDoubleCoin();
        EndDoubleScore();
    }

    //道具特效
    public void PropEffect(){
        if (SingletonBase<QualitySetting>.Instance.IsHighQuality)
        {
            //特效
            SceneParticleController.Instance.PlayParticle("FX_chidauju01", transform.position, 1.2f, transform);
        }
    }
    
    //=========================================================================================
    #region 磁铁
    //开启磁铁
    public void StartMagnet(){
        if (magnetModel == null)
        {
            // The model is spawned only when none exists, so a second magnet pickup while one is
            // active only resets the timer and flags below.
            magnetModel = particlePool.Spawn("MagnetModel");

			magnetModel.parent = null;
			magnetModel.localPosition = Vector3.zero;
			magnetModel.localRotation = Quaternion.identity;
			//磁铁模型渐变放大
			magnetScale = magnetModel.localScale;
			// The model starts at 20% of its size and tweens back over 0.3 s with an overshooting
			// ease; a scale of (1,1,1) grows from (0.2,0.2,0.2).
			magnetModel.localScale = 0.2f * magnetScale;
            magnetModel.DOScale(magnetScale, 0.3f).SetEase(Ease.OutBack);

			//开始旋转
			magnetModel.GetComponent<MagnetModel>().SetStart();
        }

        AudioManager.Instance.PlaySound(SoundName.Magnet);

        magnetCheck.SetType(MagnetCheck.MType.Big);

		// Each pickup restarts the full duration from GameData and clears the warning flag, so the
		// under-3-seconds warning can fire again.
		SingletonBase<GameData>.Instance.IsMagnet = true;
		magnetTime = SingletonBase<GameData>.Instance.magnetTime;
		isMagnet = true;
		magnetEndTips = false;
    }

    //磁铁结束
    private void EndMagnet(){
        isMagnet = false;

        AudioManager.Instance.StopSound(SoundName.Magnet);
		magnetCheck.SetType(MagnetCheck.MType.Normal);
		SingletonBase<GameData>.Instance.IsMagnet = false;
		GameUIPanel.Instance.StopMagnetCountDown();
		magnetEndTips = false;

		//销毁磁铁模型
		if (magnetModel != null)
		{
			magnetModel.GetComponent<MagnetModel>().SetEnd();

			// The captured size is restored before despawn because the next StartMagnet reads
			// localScale as its tween target and must not read a shrunken value.
			magnetModel.localScale = magnetScale;
			magnetModel.parent = particlePool.transform;
			particlePool.Despawn(magnetModel);
			magnetModel = null;
		}
    }

    private void OnMagnetUpdate(float deltaTime){
        if (!SingletonBase<GameData>.Instance.IsMagnet)
        {
			return;
        }

		//快结束的提示
		if (!magnetEndTips && magnetTime < 3f)
		{
			// Set on the first update with under 3 seconds left (checked before this frame's
			// decrement), so the model's shine starts once per activation.
			magnetEndTips = true;

			//开启闪烁
			magnetModel.GetComponent<MagnetModel>().StartShine();
		}

		// Example: with 0.5 s left and a 0.02 s frame, 0.48 is shown. Once the timer reaches 0 or
		// below, EndMagnet clears GameData.IsMagnet, which stops further ticks.
		magnetTime -= deltaTime;
		GameUIPanel.Instance.MagnetCountDown(magnetTime);

		if (magnetTime <= 0)
		{
			EndMagnet();
		}
    }
#endregion

    //============================================================================================
    #region 双倍金币
    //开始双倍金币
    public void StartDoubleCoin(){
        // Only the first activation sets the flag and notifies CreateSectionManager; a repeat
        // pickup only resets the timer.
        if (!SingletonBase<GameData>.Instance.IsDoubleCoin)
        {
            //双倍金币 第一次开启
            SingletonBase<GameData>.Instance.IsDoubleCoin = true;
			CreateSectionManager.Instance.SetDoubleCoin();
        }

        doubleCoinTime = SingletonBase<GameData>.Instance.doubleCoinTime;
    }

    //双倍金币结束
    private void EndDoubleCoin(){
		// This always notifies CreateSectionManager, including when EndRun calls it with double
		// coin already off.
		SingletonBase<GameData>.Instance.IsDoubleCoin = false;
		CreateSectionManager.Instance.SetDoubleCoin();
		GameUIPanel.Instance.StopDoubleCoinCountDown();
    }

    //双倍金币 检测
    private void OnDoubleCoinUpdate(float deltaTime){
        if (!SingletonBase<GameData>.Instance.IsDoubleCoin)
        {
            return;
        }

        doubleCoinTime -= deltaTime;
		GameUIPanel.Instance.DoubleCoinCountDown(doubleCoinTime);

        if (doubleCoinTime <= 0)
        {
            EndDoubleCoin();
        }
    }
    #endregion

    //============================================================================================
    #region 双倍诗词

    //开始双倍诗词
    public void StartDoubleScore(){
        if (!SingletonBase<GameData>.Instance.IsDoubleScore)
        {
            //开始 双倍诗词
            SingletonBase<GameData>.Instance.IsDoubleScore = true;
            // The multiplier is doubled only on the first activation, so stacked pickups never
            // quadruple it: 1 becomes 2, and EndDoubleScore halves it back to 1.
            SingletonBase<GameData>.Instance.ScoreMultiple *= 2;
        }

        doubleScoreTime = SingletonBase<GameData>.Instance.doubleScoreTime;
    }

    //双倍诗词结束
    private void EndDoubleScore(){
        // This guard keeps the halving paired with the doubling; without it, EndRun would halve a
        // multiplier that was never doubled.
        if (SingletonBase<GameData>.Instance.IsDoubleScore)
        {
            SingletonBase<GameData>.Instance.ScoreMultiple /= 2;
        }
		SingletonBase<GameData>.Instance.IsDoubleScore = false;
		GameUIPanel.Instance.StopDoubleScoreCountDown();
    }


    //双倍诗词检测
    private void OnDoubleScoreUpdate(float deltaTime){
		if (!SingletonBase<GameData>.Instance.IsDoubleScore)
		{
			return;
		}
        
		doubleScoreTime -= deltaTime;
		GameUIPanel.Instance.DoubleScoreCountDown(doubleScoreTime);

		if (doubleScoreTime <= 0)
		{
			EndDoubleScore();
		}
    }
    #endregion

    //============================================================================================
    #region 保护罩
    //开启保护罩
    public void StartProtectShield(){
        //开启保护罩 解除眩晕
        PlayerController.Instance.EndDizz();

        // After dizziness is cleared, the flag and full duration are set; a repeat pickup resets
        // the timer and reruns these steps, and ShowParticle ignores the already-shown shield.
        SingletonBase<GameData>.Instance.IsProtectShield = true;
        protectShieldTime = SingletonBase<GameData>.Instance.protectShieldTime;
        //人物
        transformCon.ShowHuJia();

        //特效
        particleCon.ShowParticle(PlayerParticleControl.PlayerParticleType.Shield, 0, transform);


        // Clearing the flag lets the flashing run again for the new duration.
        isShieldEndTips = false;

        //保护罩材质
        var render = transformCon.hujia.GetComponent<SkinnedMeshRenderer>();
        // sharedMaterial is the material asset itself, so ShieldShine's brightness changes reach
        // every renderer that uses it.
        shieldMaterial = render.sharedMaterial;
    }

    //保护罩闪烁
    private void ShieldShine(){
        // One loop ramps the brightness field from its current value to 10 over 0.2 s, then to 1
        // over 0.3 s. Six loops give about 3 s of flashing, matching the 3 second warning
        // threshold.
        Sequence seq = DOTween.Sequence();

        seq.Append(DOTween.To(() => shieldBrightness, x => shieldBrightness = x, 10, 0.2f));
        seq.Append(DOTween.To(() => shieldBrightness, x => shieldBrightness = x, 1, 0.3f));
        seq.OnUpdate(() => {
            // The tween changes only the field, so each update copies it to the material's
            // _Brightness property.
            shieldMaterial.SetFloat("_Brightness", shieldBrightness);
        });

        seq.SetLoops(6);
    }

    //关闭保护罩
    public void EndProtectShield(){
        isShieldEndTips = false;

        SingletonBase<GameData>.Instance.IsProtectShield = false;
        GameUIPanel.Instance.StopSheildCountDown();
        //人物
        transformCon.HideHujia();

        //特效
        particleCon.HideParticle(PlayerParticleControl.PlayerParticleType.Shield);
    }

    //保护罩检测
    private void OnProtectShieldUpdate(float deltaTime){
        // The countdown pauses while GameData.IsAircraft is set, so time spent flying does not use
        // up the shield.
        if (!SingletonBase<GameData>.Instance.IsProtectShield)
        {
            return;
        }

        //检查是不是飞行状态中
        if (SingletonBase<GameData>.Instance.IsAircraft)
        {
            return;
        }

        protectShieldTime -= deltaTime;

        //快结束的提示
        if (!isShieldEndTips && protectShieldTime < 3f)
        {
            isShieldEndTips = true;

            // Example: the first update with 2.9 s left starts the flashing once; the countdown
            // then continues until it reaches 0 or below and the shield ends.
            ShieldShine();
        }

        GameUIPanel.Instance.SheildCountDown(protectShieldTime);
        if (protectShieldTime <= 0){
            EndProtectShield();
        }
    }
    #endregion
}

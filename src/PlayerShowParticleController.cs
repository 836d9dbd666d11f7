/*
 * Plays a timed showcase effect on a character model from the "ParticlePool" pool, choosing one of
 * two configured slots by index. ShowParticle first hides any current effect, records the index,
 * spawns the effect, and schedules HideParticle with Invoke after particleTime seconds.
 * HideParticle cancels any pending call and despawns. When playerIndex is 0 and the index is 1, a
 * pair of effects is spawned on the model's two box transforms instead, with a fixed 6 second
 * time. The stored particleIndex decides which hide path runs, so show and hide must see the same
 * value.
 */
using UnityEngine;
using PathologicalGames;

public class PlayerShowParticleController : MonoBehaviour {

    private string particleName = string.Empty;
    private float particleTime = 5;

    //不显示 特效
    public int particleIndex = 9999;

    public string particle0Name = string.Empty;
    public float particle0Time = 5;

    public string particle1Name = string.Empty;
    public float particle1Time = 5;

    //特效
	private Transform showPSTran;
	private ParticleSystem showPS;

    //特殊的处理 //第二个人物 副本的 特效
    private Transform jack2LeftBox, jack2RightBox;

    //粒子池
	private SpawnPool pool;

	public int playerIndex;

    //人物身体
	private PlayerTransformControl tranControl;

	// Use this for initialization
	void Start () {
		pool = PoolManager.Pools["ParticlePool"];
		tranControl = GetComponent<PlayerTransformControl>();
	}
    
    public void ShowParticle(int index = 0){
        HideParticle();
        particleIndex = index;
		// Example: playerIndex 0 with index 1 takes the two-box path, while index 0, or any other
		// playerIndex, uses the slot settings.
		if (playerIndex == 0 && particleIndex == 1)
		{
			//角色2 拳击
			Jack2ShowParticle();
		}
		else
		{
            //其他角色 正常
            NormalShowParticle();
		}

        //时间
        Invoke("HideParticle", particleTime);
    }

    public void HideParticle(){
        if (IsInvoking("HideParticle"))
        {
            CancelInvoke("HideParticle");
        }

		if (playerIndex == 0 && particleIndex == 1)
		{
			//角色2 拳击
			Jack2HideParticle();
		}
		else
		{
            //其他角色 正常
            NormalHideParticle();
		}
    }

    //普通特效
    private void NormalShowParticle(){
        // Any index other than 0 selects slot 1.
        if (particleIndex == 0)
        {
            particleName = particle0Name;
            particleTime = particle0Time;
        }else{
			particleName = particle1Name;
			particleTime = particle1Time;
        }

        // An empty name means the slot has no effect.
        if (string.IsNullOrEmpty(particleName))
        {
            return;   
        }

		showPSTran = pool.Spawn(particleName);
		showPSTran.parent = transform.parent;
		showPSTran.localPosition = Vector3.zero;
		showPSTran.localRotation = Quaternion.identity;
		showPS = showPSTran.GetComponentInChildren<ParticleSystem>();
		showPS.Play();
    }

    //普通隐藏
    private void NormalHideParticle(){
        if (showPSTran == null)
        {
			return;
        }

		pool.Despawn(showPSTran);
		showPSTran = null;
		showPS = null;
    }

    //角色2 试图展示
    private void Jack2ShowParticle(){
        jack2LeftBox = pool.Spawn("FX_jack_zhanshi02_1");
		jack2LeftBox.parent = tranControl.boxLeft;
		jack2LeftBox.localPosition = Vector3.zero;
		jack2LeftBox.GetComponent<ParticleSystem>().Play();

		jack2RightBox = pool.Spawn("FX_jack_zhanshi02_2");
		jack2RightBox.parent = tranControl.boxRight;
		jack2RightBox.localPosition = Vector3.zero;
		jack2RightBox.GetComponent<ParticleSystem>().Play();



        // Overrides the time so the Invoke in ShowParticle hides the pair after 6 seconds.
        particleTime = 6f;
    }

    //角色2 隐藏
    private void Jack2HideParticle(){
        // Returns when either box effect is missing, such as on a hide with nothing shown.
        if (jack2LeftBox == null || jack2RightBox == null)
        {
            return;
        }

		pool.Despawn(jack2LeftBox);
		jack2LeftBox.parent = pool.transform;
		jack2LeftBox = null;

		pool.Despawn(jack2RightBox);
		jack2RightBox.parent = pool.transform;
		jack2RightBox = null;
    }
}

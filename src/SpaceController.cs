/*
 * Shows the player model in a separate space scene during a speed sequence. Init must run before
 * Show, because it takes the model pool and spawns the selected model under SpaceContent on the
 * "Water" layer. Show locks input, the pause button and back navigation, sets a fixed move speed,
 * and turns the content on after 0.3 seconds. OnUpdate then moves the particles backward until
 * their z reaches -35, and Hide restores control and the level speed.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using DG.Tweening;

public class SpaceController : MonoBehaviour {

    public static SpaceController Instance;

    public GameObject SpaceContent;
    public Transform ParticleTran;

    private SpawnPool modelPool;

    private Transform playerTran;
    private AnimatorManager animManager;

    private int modelId;
    private string prefabName;

    void Awake() {
        Instance = this; 
    }

    public void Init() {
        modelPool = PoolManager.Pools["ModelPool"];
        SpawnPlayer();
    }

    private void SpawnPlayer() {
        modelId = PlayerData.Instance.GetSelectedModel();
        prefabName = ModelData.Instance.GetPrefabName(modelId);
        playerTran = modelPool.Spawn(prefabName);
        playerTran.parent = SpaceContent.transform;
        animManager = playerTran.GetComponent<AnimatorManager>();
        Util.ChangeLayer(playerTran, LayerMask.NameToLayer("Water"), true);
    }

    //开始跑的时候刷新角色
    public void StartRun() {
        // The model is respawned only when the selection has changed. Its layer is set back to
        // "Player" before it returns to the pool.
        if (modelId != PlayerData.Instance.GetSelectedModel()) {
            Util.ChangeLayer(playerTran, LayerMask.NameToLayer("Player"), true);
            modelPool.Despawn(playerTran);
            SpawnPlayer();
        }
    }

    public void OnUpdate(float deltaTime) {
        // After Hide turns off the content, the check stops further updates, so Hide runs once per
        // show. The particles also stay still during the 0.3 second delay.
        if (SpaceContent.activeInHierarchy == false) {
            return;
        }
        ParticleTran.localPosition -= new Vector3(0, 0, PlayerMoveData.Instance.playerTurnSpaceMoveSpeed * deltaTime);
        // Example: at a speed of 10 units per second, the particles go from 0 to -35 in 3.5
        // seconds.
        if (ParticleTran.localPosition.z <= -35) {
            Hide();
        }
    }

    public void Show() {
        PlayerController.Instance.playerInputController.isCanTouch = false;
        GameUIPanel.Instance.goPauseBtn.SetActive(false);
        UIManager.Instance.isCanBack = false;
        // Stops any running speed tween so that it cannot overwrite the fixed speed set next.
        DOTween.Kill("ChangeMoveSpeedId");
        PlayerController.Instance.playerMoveController.moveSpeed = PlayerMoveData.Instance.playerTurnRealMoveSpeed;
        ParticleTran.localPosition = Vector3.zero;
        StartCoroutine("IEShow");
    }

    IEnumerator IEShow(){
        yield return new WaitForSeconds(0.3f);
        SpaceContent.SetActive(true);
        animManager.Run();
        PlayerController.Instance.playerLaneController.curLaneType = LaneType.Center;
    }

    public void Hide() {
        PlayerController.Instance.playerInputController.isCanTouch = true;
        GameUIPanel.Instance.goPauseBtn.SetActive(true);
        UIManager.Instance.isCanBack = true;
        PlayerController.Instance.playerMoveController.moveSpeed = PlayerMoveData.Instance.GetCurLevelSpeed();
        SpaceContent.SetActive(false);
    }
}

/*
 * Holds tunable player movement values in a ScriptableObject asset and tracks a current position
 * in a speed table. The static Instance loads the asset named "Player Move Data" from Resources on
 * first access and caches it, and RefreshData reloads it. Speed lookups index into speedLevel, and
 * AddSpeedLevel advances the shared index but stops at the last entry.
 */
using UnityEngine;

public class PlayerMoveData : ScriptableObject {

	[Header("跳起来的速度")]
	public float jumpUpInitSpeed = 10;

	[Header("跳起来的重力")]
    public float gravityUp = 25;

	[Header("下落速度达到这个值时，改变重力")]
    public float downGravityChangeSpeedThreshold = -0.8f;

	[Header("半空重力")]
    public float gravityHight = 60;

	[Header("下降重力")]
    public float gravityDown = 60;

	[Header("跳起来的重力变化")]
	public float gravityUpChange = 0;

	[Header("下降重力变化")]
	public float gravityDownChange = 0;

	[Header("加速下滑的速度")]
    public float jumpDownSpeed = 20;

	[Header("从平台掉落的速度")]
    public float fallDownSpeed = 14;

	[Header("飞行的速度")]
    public float flySpeed = 30;

	[Header("角色死亡下落的速度")]
    public float deadFallDownSpeed = -3;

	[Header("眩晕死亡下落的速度")]
    public float dizzDeadFallDownSpeed = -9;

	[Header("角色左右切道的速度")]
    public float changeLaneSpeed = 8.8f;

	[Header("速度等级")]
	public float[] speedLevel;

	[Space(10)]
	[Header("楼梯角度 （上楼梯减速）")]
    [Range(10, 90)]
	public float LadderAngle = 60;

	[Header("眩晕时间 s")]
	public float DizzTime = 7;

	[Header("检查点加速的时间 (秒)")]
	public float checkPointAddSpeedTime = 8;

	[Header("半空切道 角色转动的角度")]
	public float turnAngle = 30;

	[Header("传送门空间，角色真实的移动速度")]
	public float playerTurnRealMoveSpeed = 80;

	[Header("传送门空间，角色空间的移动速度")]
	public float playerTurnSpaceMoveSpeed = 25;

	//===============================================================
	private static PlayerMoveData _instance = null;
	public static PlayerMoveData Instance{
		get{
			if (_instance == null) {
                _instance = Resources.Load<PlayerMoveData>("Player Move Data");
			}

			return _instance;
		}
	}

	public void RefreshData(){
		// Overwrites the cached reference even when one is already set, so later Instance reads
		// return whatever this load returns.
		_instance = Resources.Load<PlayerMoveData>("Player Move Data");
	}


	/// <summary>
	/// Lives on the shared asset instance, so every caller going through Instance reads and
	/// advances the same index.
	/// </summary>
	public int speedLevelIndex;
	public float GetSpeedByLevel(int level){
		// No bounds check, so level must be between 0 and speedLevel.Length - 1.
		return speedLevel[level];
	}

	public float GetCurLevelSpeed(){
		return speedLevel[speedLevelIndex];
	}

	public void AddSpeedLevel(){
		speedLevelIndex ++;
		// Clamp example: with 4 entries, index 3 plus one gives 4, which is set back to 3, so
		// repeated calls stay at the top speed.
		if (speedLevelIndex >= speedLevel.Length) {
			speedLevelIndex = speedLevel.Length - 1;
		}
	}
}

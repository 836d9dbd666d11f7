/*
 * Turns the player on this object into a robot by switching its input to simulated only, then
 * building a RobotPlayer child wired to the player's controllers.
 */
using UnityEngine;

/// <summary>
/// 机器人的AI部分，通过判断障碍物阻挡路线的情况模拟键盘按键输入
/// </summary>
[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(PlayerInputControllor))]
public class RobotSetup : MonoBehaviour
{
	/// <summary>
	/// 玩家控制器
	/// </summary>
	private PlayerController m_playerController;

	/// <summary>
	/// 玩家输入源控制器
	/// </summary>
	private PlayerInputControllor m_playerInput;

	/// <summary>
	/// 玩家路段切换的控制
	/// </summary>
	private PlayerLaneController m_laneController;

	private RobotPlayer m_robotPlayer;

	/// <summary>
	/// 机器人视野范围内的碰撞体
	/// </summary>
	private BoxCollider m_collider;

	/// <summary>
	/// The box is 10 wide, 5 tall and 8 deep, and its z size also becomes RobotPlayer.rayLength.
	/// </summary>
	private Vector3 colliderSize = new Vector3(10, 5, 8);

	void Start()
	{
		m_playerController = GetComponent<PlayerController>();
		m_playerInput = GetComponent<PlayerInputControllor>();
		m_playerInput.simulateInput = true;
		m_playerInput.touchInput = false;
		m_playerInput.keyInput = false;
		m_laneController = GetComponent<PlayerLaneController>();

		GameObject robotObj = new GameObject("RobotPlayer");
		robotObj.transform.parent = transform;
		robotObj.transform.localPosition = Vector3.zero;
		m_robotPlayer = robotObj.AddComponent<RobotPlayer>();
		m_robotPlayer.m_laneController = m_laneController;
		m_robotPlayer.m_playerInput = m_playerInput;
		m_robotPlayer.m_playerController = m_playerController;
		m_robotPlayer.rayLength = colliderSize.z;

		m_collider = robotObj.AddComponent<BoxCollider>();
		// Centering at half the depth, z 4, makes the box reach from the player to 8 units ahead.
		m_collider.center = new Vector3(0, 0, colliderSize.z / 2);
		m_collider.size = colliderSize;
		m_collider.isTrigger = true;

		// A kinematic rigidbody without gravity lets the trigger report contacts while the child
		// simply follows its parent.
		Rigidbody rigid = robotObj.AddComponent<Rigidbody>();
		rigid.useGravity = false;
		rigid.isKinematic = true;
	}
}

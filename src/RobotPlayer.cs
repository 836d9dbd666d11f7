/*
 * Steers a computer-controlled runner by writing PlayerInputControllor.SimulatePlayerInput.
 * Trigger enter and exit events keep itemList, the ItemProp and ItemObs items inside the trigger
 * volume, sorted by z, and each change reruns CheckLane. CheckLane marks lanes holding items whose
 * handleCode has 0 as its second character as blocked, and moves sideways when the current lane is
 * blocked. LateUpdate separately casts a 4-unit ray forward on the Item layer and, for an ItemObs
 * hit, requests Down or Up based on that second character. Both paths do nothing while
 * LadderChangeSpeed.isLaddering is set.
 */
using UnityEngine;

/// <summary>
/// 机器人的AI部分，通过判断障碍物阻挡路线的情况模拟键盘按键输入
/// </summary>
public class RobotPlayer : MonoBehaviour
{
	/// <summary>
	/// 玩家控制器
	/// </summary>
	public PlayerController m_playerController;

	/// <summary>
	/// 玩家输入源控制器
	/// </summary>
	public PlayerInputControllor m_playerInput;

	/// <summary>
	/// 玩家路段切换的控制
	/// </summary>
	public PlayerLaneController m_laneController;

	/// <summary>
	/// 通道状态，0为不通道
	/// </summary>
	private int[] canGoLaneState = new int[3];

	/// <summary>
	/// 前方等待通过的物体列表
	/// </summary>
	private System.Collections.Generic.List<ItemBase> itemList = new System.Collections.Generic.List<ItemBase>();

	/// <summary>
	/// 临时变量，物品
	/// </summary>
	private ItemBase itemBase;

	/// <summary>
	/// 临时变量，车道类型
	/// </summary>
	private LaneType lt;

	/// <summary>
	/// 建模RayCast检查正前方避开横向障碍物
	/// </summary>
	private RaycastHit hit;

	/// <summary>
	/// 建模RayCast检查正前方避开横向障碍物
	/// </summary>
	public float rayLength;

	/// <summary>
	/// 建模RayCast检查正前方
	/// </summary>
	private Vector3 rayOffset = new Vector3(0, 0.5f, 0);

	/// <summary>
	/// 射线遮罩
	/// </summary>
	private LayerMask mask;

	private Transform m_trans;

	private int preInstanceId;

	/// <summary>
	/// 临时创建RayCast刚刚碰撞的物体
	/// </summary>
	private ItemBase faceItem;

	/// <summary>
	/// 碰撞触发
	/// </summary>
	/// <param name="col"></param>
	void OnTriggerEnter(Collider col)
	{
		if ((col.CompareTag("ItemProp") || col.CompareTag("ItemObs")))
		{
			itemBase = col.GetComponentInParent<ItemBase>();
			if (itemBase == null) return;
			// Checking Contains first keeps each item in the list only once, even if several of
			// its colliders enter.
			if (!itemList.Contains(itemBase))
			{
				Debug.Log("Add " + itemBase.name);
				DealWithItemList("Add", itemBase);
				CheckLane();
			}
		}
	}

	/// <summary>
	/// 离开碰撞
	/// </summary>
	/// <param name="col"></param>
	void OnTriggerExit(Collider col)
	{
		if ((col.CompareTag("ItemProp") || col.CompareTag("ItemObs")))
		{
			itemBase = col.GetComponentInParent<ItemBase>();
			if (itemBase == null) return;
			if (itemList.Contains(itemBase))
			{
				Debug.Log("Remove " + itemBase.name);
				DealWithItemList("Remove", itemBase);
				CheckLane();
			}
		}
	}

	/// <summary>
	/// 操纵障碍物列表，使列表按前后顺序排列
	/// </summary>
	/// <param name="handle"></param>
	/// <param name="item"></param>
	private void DealWithItemList(string handle, ItemBase item)
	{
		if (handle.CompareTo("Add") == 0)
		{
			bool inserted = false;
			for (int i = 0; i < itemList.Count; i++)
			{
				// The item goes before the first item that lies farther along z, which keeps the
				// list in ascending z order. An item farther than all the others goes at the end.
				if (item.transform.position.z < itemList[i].transform.position.z)
				{
					itemList.Insert(i, item);
					inserted = true;
					break;
				}
			}
			if (!inserted)
			{
				itemList.Add(item);
			}
		}
		else if (handle.CompareTo("Remove") == 0)
		{
			for (int i = 0; i < itemList.Count; i++)
			{
				// Besides the exiting item, any item whose object has been deactivated is dropped
				// too. The i-- rechecks the index that the removal shifted.
				if (!itemList[i].gameObject.activeSelf || itemList[i] == item)
				{
					itemList.RemoveAt(i);
					i--;
				}
			}
		}
	}

	/// <summary>
	/// 检查障碍信息，并控制横向走位
	/// </summary>
	private void CheckLane()
	{
		if (LadderChangeSpeed.isLaddering) return;

		// Every lane starts open on each check, so a lane counts as blocked only while a blocking
		// item is still in the list.
		canGoLaneState[0] = 1;
		canGoLaneState[1] = 1;
		canGoLaneState[2] = 1;

		if (itemList.Count == 0) return;

		for (int i = 0; i < itemList.Count; i++)
		{
			// handleCode 0 is skipped. Any other code needs at least two characters, because
			// Substring(1, 1) reads the second one.
			if (itemList[i].handleCode.CompareTo("0") == 0) continue;

			if (itemList[i].handleCode.Substring(1, 1).CompareTo("0") == 0)
			{
				lt = m_laneController.GetItemLaneType(itemList[i].transform.position.x);
				canGoLaneState[(int)lt] = 0;
			}
		}

		// When all three lanes are blocked, no input is simulated.
		if (canGoLaneState[0] + canGoLaneState[1] + canGoLaneState[2] == 0)
		{
			Debug.Log("我无路可走了啊。");
			return;
		}

		if (canGoLaneState[(int)m_laneController.curLaneType] == 0)
		{
			Debug.Log(m_laneController.curLaneType);
			switch (m_laneController.curLaneType)
			{
				// From the center the runner goes left when that lane is open and right otherwise.
				// Right must then be open, because the all-blocked case has already returned.
				case LaneType.Center:
					if (canGoLaneState[0] == 1)
					{
						m_playerInput.SimulatePlayerInput = PlayerInputType.Left;
					}
					else
					{
						m_playerInput.SimulatePlayerInput = PlayerInputType.Right;
					}
					break;
				// From the left lane only a right move is possible. Index 0 is the left lane and
				// index 2 is the right one.
				case LaneType.Left:
					if (canGoLaneState[0] == 0)
					{
						m_playerInput.SimulatePlayerInput = PlayerInputType.Right;
					}
					break;
				case LaneType.Right:
					if (canGoLaneState[2] == 0)
					{
						m_playerInput.SimulatePlayerInput = PlayerInputType.Left;
					}
					break;
			}
		}
	}

	void Start()
	{
		m_trans = transform;
		// The ray only hits colliders on the Item layer.
		mask = 1 << LayerMask.NameToLayer("Item");
	}

	void LateUpdate()
	{
		if (LadderChangeSpeed.isLaddering) return;

		if (Physics.Raycast(m_trans.position + rayOffset, Vector3.forward, out hit, 4f, mask))
		{
			if (hit.collider.CompareTag("ItemObs"))
			{
				faceItem = hit.collider.GetComponentInParent<ItemBase>();
				// Items with code 0 or a second character of 0 are left to CheckLane's lane
				// change. Only the other obstacles ahead cause a vertical move.
				if (faceItem.handleCode.CompareTo("0") == 0 || faceItem.handleCode.Substring(1, 1).CompareTo("0") == 0) return;

				Debug.Log("Face " + faceItem.handleCode);
				if (faceItem.handleCode.Substring(1, 1).CompareTo("3") == 0)
				{
					m_playerInput.SimulatePlayerInput = PlayerInputType.Down;
				}
				else
				{
					m_playerInput.SimulatePlayerInput = PlayerInputType.Up;
				}
			}
		}
	}
}

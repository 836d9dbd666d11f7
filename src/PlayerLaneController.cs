/*
 * Keeps the player's current lane and the world X of the three lanes, and answers lane queries for
 * movement and item placement. Lanes are addressed by (int)LaneType as indices into lanePosArray
 * and laneEnable, so a turn moves the index by one and is refused at either end or into a disabled
 * lane. Entering a side lane records the run time in GameData. MoveLane shifts all three lane
 * positions together.
 */
using UnityEngine;

public class PlayerLaneController : MonoBehaviour
{
    //左中右道对应的坐标
    private float[] lanePosArray = new float[3] { -1.8f, 0.0f, 1.8f };
    public readonly float laneWidth = 1.8f;
    private bool[] laneEnable = new bool[3] { true, true, true };
    //默认在中间道
    public LaneType curLaneType = LaneType.Center;

    [Header("左右切道速度")]
    public float changeSpeed = 10f;

    void OnEnable()
    {
        // Replaces the inspector value on every enable with the configured lane change speed.
        changeSpeed = PlayerMoveData.Instance.changeLaneSpeed;
    }

    public void SetLaneEnable(bool left, bool center, bool right)
    {
        laneEnable[0] = left;
        laneEnable[1] = center;
        laneEnable[2] = right;
    }

    public void MoveLane(bool isLeft)
    {
        // Every lane moves by one laneWidth, so spacing is kept; one shift left turns -1.8, 0, 1.8
        // into -3.6, -1.8, 0.
        float offset = isLeft ? -laneWidth : laneWidth;
        for (int i = 0; i < lanePosArray.Length; i++)
        {
            lanePosArray[i] += offset;
        }
    }

    public void SetCurLaneType(LaneType laneType)
    {
        curLaneType = laneType;
        switch (curLaneType)
        {
            case LaneType.Left:
                GameData.Instance.PreTimeStayLeft = GameTime.Instance.RunTime;
                break;
            case LaneType.Right:
                GameData.Instance.PreTimeStayRight = GameTime.Instance.RunTime;
                break;
        }
    }

    /// <summary>
    /// 转左
    /// </summary>
    public LaneType SetTurnLeft()
    {
        // Returns Null without changing curLaneType when already at index 0 or when the lane to
        // the left is disabled; callers treat Null as no lane change.
        int index = (int)curLaneType;
        if (index <= 0)
        {
            return LaneType.Null;
        }
        if (!laneEnable[index - 1])
        {
            return LaneType.Null;
        }
        curLaneType = (LaneType)(index - 1);
        switch (curLaneType)
        {
            case LaneType.Left:
                GameData.Instance.PreTimeStayLeft = GameTime.Instance.RunTime;
                break;
            case LaneType.Right:
                GameData.Instance.PreTimeStayRight = GameTime.Instance.RunTime;
                break;
        }
        return curLaneType;
    }
    // 转右

    public LaneType SetTurnRight()
    {
        int index = (int)curLaneType;
        // Mirror of SetTurnLeft, bounded by the last index of lanePosArray.
        if (index >= lanePosArray.Length - 1)
        {
            return LaneType.Null;
        }
        if (!laneEnable[index + 1])
        {
            return LaneType.Null;
        }
        curLaneType = (LaneType)(index + 1);
        switch (curLaneType)
        {
            case LaneType.Left:
                GameData.Instance.PreTimeStayLeft = GameTime.Instance.RunTime;
                break;
            case LaneType.Right:
                GameData.Instance.PreTimeStayRight = GameTime.Instance.RunTime;
                break;
        }
        return curLaneType;
    }

    /// <summary>
    /// 由道路类型获得当前X坐标
    /// </summary>
    public float GetLanePos(LaneType laneType)
    {
        int index = (int)laneType;
        // An out-of-range lane is logged and returns float.MaxValue instead of throwing.
        if (index < 0 || index > lanePosArray.Length - 1)
        {
            Debug.Log("out of range laneType" + laneType.ToString());
            return float.MaxValue;
        }
        return lanePosArray[index];
    }

    /// <summary>
    /// 由当前道位置获得目标坐标
    /// </summary>
    public Vector3 GetPlayerPosByLane(Transform playerTran, LaneType lane)
    {
        // Keeps the transform's Y and Z and replaces only X.
        Vector3 pos = playerTran.position;
        pos.x = GetLanePos(lane);
        return pos;
    }

    public Vector3 GetPlayerPosByCurLane(Transform playerTran)
    {
        return GetPlayerPosByLane(playerTran, curLaneType);
    }

    /// <summary>
    /// 获取玩家的绝对坐标
    /// </summary>
    /// <returns></returns>
    public float GetPosXByCurLane()
    {
        return GetLanePos(curLaneType);
    }

    /// <summary>
    /// 由道具横坐标获得所在的赛道编号 
    /// </summary>
    /// <param name="itemPosX"></param>
    /// <returns></returns>
    public LaneType GetItemLaneType(float itemPosX)
    {
        // Boundaries sit half a lane from the current center lane, so they follow MoveLane; with
        // center 0 and width 1.8, x below -0.9 is Left, above 0.9 is Right, and -0.9 to 0.9
        // inclusive is Center.
        float middleLaneX = GetLanePos(LaneType.Center);

        if (itemPosX < middleLaneX - laneWidth / 2)
        {
            return LaneType.Left;
        }
        else if (itemPosX > middleLaneX + laneWidth / 2)
        {
            return LaneType.Right;
        }
        else
        {
            return LaneType.Center;
        }
    }
}

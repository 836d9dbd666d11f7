/*
 * Runs a 30-day daily task cycle: one task per day, plus a six-day window of day numbers and their
 * task ids, all persisted through PlayerData. CreateTask compares today's date with the stored
 * date and then either resets to day 1, advances one or two days, or reloads the saved state. It
 * picks today's task from the window and starts a countdown that calls CreateTask again at
 * midnight. Check completes the task and pays rewards. SuccessMiss and GiveUpMiss resolve a missed
 * day.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;

public class DailyTaskManager : SingletonMonoBehaviour<DailyTaskManager> {

	public delegate void TaskStateChangeHander(DailyTaskState state);
	public event TaskStateChangeHander TaskStateChangeEvent;

	public delegate void CountDownHander(int hour, int minute, int second);
	public event CountDownHander CountDownEvent;

	public DailyTaskState currentTaskState;

	/// <summary>
	/// Day 30 ends the cycle. Day 15 is the midway milestone for the window logic and the jewel
	/// reward.
	/// </summary>
	private const int signTotalDays = 30;
	/// <summary>
	/// Task ids are drawn from 1 to this value.
	/// </summary>
	private const int taskIdCount = 20;

	public int currentDays; 

	private List<int> currentTaskIds = new List<int>();
	/// <summary>
	/// Usually five consecutive days plus the next milestone (15 or 30), or six consecutive days
	/// ending at a milestone. Entry 0 is the day whose task id sits at index 0 of currentTaskIds.
	/// </summary>
	public List<int> currentSixDays = new List<int>();
	private TaskType currentTaskType;
	private int currentTaskTargetAmount;
	private int curentTaskId;

	public int CurrentTaskId { get { return curentTaskId; } }
	private string lastDate;

	public void Init () {
	}

	IEnumerator CountDownToNextDay () {
		// Seconds left until local midnight. At 22:30:15 this is 86400 - 79200 - 1800 - 15 = 5385,
		// reported as 1 h 29 min 45 s.
		float leftTotalTime = 86400 - DateTime.Now.Hour * 3600 - DateTime.Now.Minute * 60 - DateTime.Now.Second;
		while (leftTotalTime > 0) {
			leftTotalTime -= Time.deltaTime;
			var intTotalTime = (int)leftTotalTime;
			var hourTime = intTotalTime / 3600;
			var minuteTime = (intTotalTime % 3600) / 60;
			var secondTime = (intTotalTime % 3600) % 60;
			if (CountDownEvent != null) {
				CountDownEvent (hourTime, minuteTime, secondTime);
			}
			yield return null;
		}
		Debug.Log ("刷新每日任务");
		// CreateTask starts this coroutine again, so the countdown chains from one day to the
		// next.
		CreateTask ();
		yield return null;
	}

	/// <summary>
	/// Gaps compare calendar dates only, so a stored time of 23:59 yesterday still counts as one
	/// day. A zero or negative gap reloads the saved values.
	/// </summary>
	public void CreateTask () {
		lastDate = SingletonBase<PlayerData>.Instance.GetDailyTaskLastDate ();
		if (string.IsNullOrEmpty(lastDate)) {
			Debug.Log ("第一次安装进入游戏");
			ResetToFirstDay ();
		} else if ((DateTime.Now.Date - DateTime.Parse (lastDate, CultureInfo.InvariantCulture).Date).TotalDays  >= 3) {
			Debug.Log ("重置到第一天");
			ResetToFirstDay ();
		} else if((DateTime.Now.Date - DateTime.Parse (lastDate, CultureInfo.InvariantCulture).Date).TotalDays >= 2) {
			UpdateNextTwoDay ();
		} else if((DateTime.Now.Date - DateTime.Parse (lastDate, CultureInfo.InvariantCulture).Date).TotalDays >= 1) {
			UpdateNextDay ();
		} else {
			currentDays = SingletonBase<PlayerData>.Instance.GetCurrentDays ();
			currentSixDays = SingletonBase<PlayerData>.Instance.GetCurrentSixDays();
			currentTaskState = SingletonBase<PlayerData>.Instance.GetTaskState ();
		}
		// Today's task is at its offset in the window: with window 6..10,15 and day 8, the id
		// comes from index 2.
		currentTaskIds = SingletonBase<PlayerData>.Instance.GetCurrentSixTaskId ();
		curentTaskId = currentTaskIds [currentDays - currentSixDays [0]];
		currentTaskType = SingletonBase<TaskPoolData>.Instance.GetTaskType (curentTaskId);
		currentTaskTargetAmount = SingletonBase<TaskPoolData>.Instance.GetTargetCount (curentTaskId);
		SingletonBase<PlayerData>.Instance.SaveData ();
		StartCoroutine ("CountDownToNextDay");
	}

	/// <summary>
	/// RandomGenerationTask reads the old saved ids before they are overwritten, so the new six
	/// leave those out. Listeners are notified before the window is rebuilt as 1..5,15.
	/// </summary>
	public void ResetToFirstDay() {
		currentDays = 1;
		currentTaskState = DailyTaskState.Running;
		SingletonBase<PlayerData>.Instance.SetTaskState(DailyTaskState.Running.ToString());
		SingletonBase<PlayerData>.Instance.SetDailyTaskLastDate (DateTime.Now.ToString(CultureInfo.InvariantCulture));
		SingletonBase<PlayerData>.Instance.SetCurrentDays (currentDays);
		currentTaskIds = RandomGenerationTask(6);
		SingletonBase<PlayerData>.Instance.SetCurrentSixTaskId (currentTaskIds);
		SingletonBase<PlayerData>.Instance.ClearCurrentTaskCompleteCount ();
		if (TaskStateChangeEvent != null) {
			TaskStateChangeEvent (currentTaskState);
		}
		UpdateDays (currentDays);
	}

	public void UpdateTask() {
		currentTaskIds = RandomGenerationTask (6);
		SingletonBase<PlayerData>.Instance.SetCurrentSixTaskId (currentTaskIds);
	}

	/// <summary>
	/// With isStartDay, 1 gives 1..5,15 and 20 gives 20..24,30. Without it, the window has six days
	/// ending at startDay, so 15 gives 10..15.
	/// </summary>
	private void UpdateDays (int startDay, bool isStartDay = true) {
		currentSixDays.Clear ();
		if (isStartDay) {
			for (int i = startDay; i < startDay + 5; i++) {
				currentSixDays.Add(i);
			}
			if (startDay < 16) {
				currentSixDays.Add (15);
			} else {
				currentSixDays.Add (signTotalDays);
			}
		} else {
			for (int i = startDay - 5; i <= startDay; i++) {
				currentSixDays.Add (i);
			}
		}
		SingletonBase<PlayerData>.Instance.SetCurrentSixDays (currentSixDays);
	}

	private void UpdateNextDay () {
		var dayPlayerData = SingletonBase<PlayerData>.Instance.GetCurrentDays ();
		var statePlayerData = SingletonBase<PlayerData>.Instance.GetTaskState ();
		if (dayPlayerData >= signTotalDays) {
			ResetToFirstDay ();
			return;
		}
		SingletonBase<PlayerData>.Instance.ClearCurrentTaskCompleteCount ();
		currentDays = dayPlayerData + 1;
		currentSixDays = SingletonBase<PlayerData>.Instance.GetCurrentSixDays ();
		currentTaskIds = SingletonBase<PlayerData>.Instance.GetCurrentSixTaskId();
		// The window moves only once currentDays passes its fifth entry.
		if (currentDays >  currentSixDays[currentSixDays.Count - 2]) {
			// From day 27 on, the window becomes 25..30. The old ids shift left by 30 -
			// currentDays, and that many new ids fill the end. On day 27, old ids 3..5 move to
			// 0..2 and three new ids fill 3..5.
			if (currentDays - 1 + 4 >= signTotalDays) {
				UpdateDays (signTotalDays,false);
				List<int> tmp = RandomGenerationTask (signTotalDays - currentDays);
				for (int i = 0; i < 6; i++) {
					if (i + tmp.Count < 6) {
						currentTaskIds[i] = currentTaskIds [i + tmp.Count];
					} else {
						currentTaskIds[i] = tmp[i + tmp.Count - 6];
					}
				}
				SingletonBase<PlayerData>.Instance.SetCurrentSixTaskId (currentTaskIds);
			} else if (currentDays - 1 <= 15 && currentDays + 3 > 15 && (currentDays <= 15 || statePlayerData != DailyTaskState.Complete)) {
				if (dayPlayerData <= 15 && currentDays > 15 && statePlayerData != DailyTaskState.Complete) {
					ResetToFirstDay ();
					return;
				}
				UpdateDays (15, false);
				List<int> tmp = RandomGenerationTask (15 - currentDays);
				for (int i = 0; i < 6; i++) {
					if (i + tmp.Count < 6) {
						currentTaskIds[i] = currentTaskIds [i + tmp.Count];
					} else {
						currentTaskIds[i] = tmp[i + tmp.Count - 6];
					}
				}
				SingletonBase<PlayerData>.Instance.SetCurrentSixTaskId (currentTaskIds);
			}  else {
				// Here the window starts at yesterday, so today's task is index 1. Slot 0 is kept
				// and slots 1..5 get five new ids.
				UpdateDays (currentDays - 1, true);
				List<int> tmp = RandomGenerationTask (5);
				for (int i = 0; i < tmp.Count; i++) {
					currentTaskIds [6 - tmp.Count + i] = tmp[i];
				}
				SingletonBase<PlayerData>.Instance.SetCurrentSixTaskId (currentTaskIds);
			}
		}
		// An unfinished yesterday sets MissOne without saving the new day or date; SuccessMiss
		// stores them later. Only Complete commits the new day at once. A saved MissTwo matches no
		// case and keeps the in-memory state.
		switch (statePlayerData) {
		case DailyTaskState.Running:
		case DailyTaskState.MissOne:
			Debug.Log ("补签1天");
			currentTaskState = DailyTaskState.MissOne;
			break;
		case DailyTaskState.Complete:
			Debug.Log ("签到下1天");
			currentTaskState = DailyTaskState.Running;
			SingletonBase<PlayerData>.Instance.SetCurrentDays (currentDays);
			SingletonBase<PlayerData>.Instance.SetDailyTaskLastDate (DateTime.Now.ToString(CultureInfo.InvariantCulture));
			break;
		}
		SingletonBase<PlayerData>.Instance.SetTaskState (currentTaskState.ToString ());
		SingletonBase<PlayerData>.Instance.SaveData ();
	}

	/// <summary>
	/// Handles a two-day gap. The cycle restarts if currentDays passes 30 or if day 30 was left
	/// incomplete. Compared with UpdateNextDay, the thresholds shift by one: the end window starts
	/// from day 28, and the day-15 window covers days 14 to 17. Otherwise the window starts two
	/// days back, with four new ids in slots 2..5.
	/// </summary>
	private void UpdateNextTwoDay () {
		var dayPlayerData = SingletonBase<PlayerData>.Instance.GetCurrentDays ();
		var statePlayerData = SingletonBase<PlayerData>.Instance.GetTaskState ();
		currentDays = dayPlayerData + 2;
		if ((dayPlayerData >= signTotalDays && statePlayerData != DailyTaskState.Complete) || currentDays > signTotalDays) {
			ResetToFirstDay ();
			return;
		}
		SingletonBase<PlayerData>.Instance.ClearCurrentTaskCompleteCount ();
		currentSixDays = SingletonBase<PlayerData>.Instance.GetCurrentSixDays ();
		currentTaskIds = SingletonBase<PlayerData>.Instance.GetCurrentSixTaskId();
		if (currentDays >  currentSixDays[currentSixDays.Count - 2]) {
			if (currentDays - 2 + 4 >= signTotalDays) {
				UpdateDays (signTotalDays,false);
				List<int> tmp = RandomGenerationTask (signTotalDays - currentDays);
				for (int i = 0; i < 6; i++) {
					if (i + tmp.Count < 6) {
						currentTaskIds[i] = currentTaskIds [i + tmp.Count];
					} else {
						currentTaskIds[i] = tmp[i + tmp.Count - 6];
					}
				}
				SingletonBase<PlayerData>.Instance.SetCurrentSixTaskId (currentTaskIds);
			} else if (currentDays - 2 <= 15 && currentDays + 2> 15 && (currentDays <= 15 || statePlayerData != DailyTaskState.Complete)) {
				if (dayPlayerData <= 15 && currentDays > 15 && statePlayerData != DailyTaskState.Complete) {
					ResetToFirstDay ();
					return;
				}
				UpdateDays (15, false);
				List<int> tmp = RandomGenerationTask (15 - currentDays);
				for (int i = 0; i < 6; i++) {
					if (i + tmp.Count < 6) {
						currentTaskIds[i] = currentTaskIds [i + tmp.Count];
					} else {
						currentTaskIds[i] = tmp[i + tmp.Count - 6];
					}
				}
				SingletonBase<PlayerData>.Instance.SetCurrentSixTaskId (currentTaskIds);
			} else {
				UpdateDays (currentDays - 2, true);
				List<int> tmp = RandomGenerationTask (4);
				for (int i = 0; i < tmp.Count; i++) {
					currentTaskIds [6 - tmp.Count + i] = tmp[i];
				}
				SingletonBase<PlayerData>.Instance.SetCurrentSixTaskId (currentTaskIds);
			}
		}
		// If the saved day was completed, only the day in between is missed (MissOne); otherwise
		// both days are missed (MissTwo).
		switch (statePlayerData) {
		case DailyTaskState.Running:
		case DailyTaskState.MissOne:
		case DailyTaskState.MissTwo:
			Debug.Log ("补签2天");
			currentTaskState = DailyTaskState.MissTwo;
			break;
		case DailyTaskState.Complete:
			Debug.Log ("补签1天");
			currentTaskState = DailyTaskState.MissOne;
			break;
		}
		SingletonBase<PlayerData>.Instance.SetTaskState (currentTaskState.ToString ());
		SingletonBase<PlayerData>.Instance.SaveData ();
	}

	/// <summary>
	/// Stores the day computed by the last advance, returns to Running and stamps today's date.
	/// </summary>
	public void SuccessMiss () {
		SingletonBase<PlayerData>.Instance.SetCurrentDays (currentDays);
		currentTaskState = DailyTaskState.Running;
		SingletonBase<PlayerData>.Instance.SetTaskState (DailyTaskState.Running.ToString());
		SingletonBase<PlayerData>.Instance.SetDailyTaskLastDate (DateTime.Now.ToString (CultureInfo.InvariantCulture));
		if (TaskStateChangeEvent != null) {
			TaskStateChangeEvent (currentTaskState);
		}
		SingletonBase<PlayerData>.Instance.SaveData ();
	}

	/// <summary>
	/// ResetToFirstDay has already raised the event once. This method then takes the day-1 task
	/// from index 0, raises the event again and restarts the countdown.
	/// </summary>
	public void GiveUpMiss () {
		ResetToFirstDay ();
		curentTaskId = currentTaskIds [currentDays - currentSixDays [0]];
		currentTaskType = SingletonBase<TaskPoolData>.Instance.GetTaskType (curentTaskId);
		currentTaskTargetAmount = SingletonBase<TaskPoolData>.Instance.GetTargetCount (curentTaskId);
		if (TaskStateChangeEvent != null) {
			TaskStateChangeEvent (currentTaskState);
		}
		SingletonBase<PlayerData>.Instance.SaveData ();
		StopCoroutine ("CountDownToNextDay");
		StartCoroutine ("CountDownToNextDay");
	}

	/// <summary>
	/// Progress reports are ignored while a miss is pending. The saved Complete state stops a
	/// second award on the same day. Rewards are looked up by day number, not by task id.
	/// </summary>
	public void Check(TaskType type, int amount) {
		if (currentTaskState == DailyTaskState.MissOne || currentTaskState == DailyTaskState.MissTwo) {
			return;
		}
		var stateData = SingletonBase<PlayerData>.Instance.GetTaskState ();
		if (type == currentTaskType && amount >= currentTaskTargetAmount && stateData != DailyTaskState.Complete) {
			if (TaskStateChangeEvent != null) {
				TaskStateChangeEvent (DailyTaskState.Complete);
			}
			SingletonBase<PlayerData>.Instance.SetTaskState (DailyTaskState.Complete.ToString());
			SingletonBase<PlayerData>.Instance.SetDailyTaskLastDate (DateTime.Now.ToString (CultureInfo.InvariantCulture));
			SingletonBase<PlayerData>.Instance.SetCurrentDays (currentDays);
			int[] awardCount = SingletonBase<DailyTaskData>.Instance.GetAwardCount (currentDays);
			int[] awardType = SingletonBase<DailyTaskData>.Instance.GetAwardType (currentDays);
			for (int i = 0; i < awardCount.Length; i++) {
				SingletonBase<PlayerData>.Instance.AddPropNum (SingletonBase<PropTypeData>.Instance.GetPropType (awardType [i]), awardCount [i]);
			}
			if (currentDays == 15 || currentDays == signTotalDays) {
				SingletonBase<PlayerData>.Instance.SetRewardJewelTreasureState (true);
			}
			DailyTaskPanel.Instance.TaskStateChange (SingletonBase<PlayerData>.Instance.GetTaskState());
			SingletonBase<PlayerData>.Instance.SaveData ();
			SingletonMonoBehaviour<IconItemShowManager>.Instance.ShowTaskCompleteTip (null);
			Debug.Log (type + " finish");
			Debug.Log ("第" + currentDays + "天");
		}
	}

	/// <summary>
	/// Gives every id from 1 to 20 that is not in the saved list the same weight. With six saved
	/// ids, fourteen remain at 1/14 each.
	/// </summary>
	private List<int> RandomGenerationTask (int num) {
		var savedTaskIds = SingletonBase<PlayerData>.Instance.GetCurrentSixTaskId ();
		var dic = new Dictionary<int, float> ();
		int count;
		if (savedTaskIds == null) {
			count = 0;
		} else {
			count = savedTaskIds.Count;
		}
		float probability = 1.0f / (taskIdCount - count);
		for (int i = 1; i <= taskIdCount; i++) {
			dic.Add (i, probability);
			for (int j = 0; j < count; j++) {
				if (savedTaskIds [j] == i) {
					dic.Remove (i);
				}
			}
		}
		return SingletonBase<ProbabilityTool>.Instance.GetRandArray (dic, num);
	}

	/// <summary>
	/// Each key sends Check a fixed amount for one task type. It completes the task only if that
	/// type is today's task and the amount meets the target.
	/// </summary>
	void Update () {
		// The task keys complete the day's task only in a debug build.
		if (!Debug.isDebugBuild) {
			return;
		}
		if (Input.GetKeyDown (KeyCode.C)) {
			Check (TaskType.CollectCoin, 1500);
		}
		if (Input.GetKeyDown (KeyCode.F)) {
			Check (TaskType.ColletCoinByFly, 300);
		}
		if (Input.GetKeyDown (KeyCode.L)) {
			Check (TaskType.ContinueStayLeftMid, 100);
		}
		if (Input.GetKeyDown (KeyCode.R)) {
			Check (TaskType.ContinueStayRightMid, 100);
		}
		if (Input.GetKeyDown (KeyCode.S)) {
			Check (TaskType.ContinueNoSkipBox, 100);
		}
		if (Input.GetKeyDown (KeyCode.H)) {
			Check (TaskType.CollectSheild, 100);
		}
		if (Input.GetKeyDown (KeyCode.X)) {
			Check (TaskType.SkipCar, 100);
		}
		if (Input.GetKeyDown (KeyCode.P)) {
			Check (TaskType.GoThroughCheckPoint, 100);
		}
		if (Input.GetKeyDown (KeyCode.M)) {
			Check (TaskType.CollectCoinByMagnet, 230);
		}
		if (Input.GetKeyDown (KeyCode.N)) {
			Check (TaskType.ContinueNoColletCoin, 100);
		}
		if (Input.GetKeyDown (KeyCode.U)) {
			Check (TaskType.UpperSlope, 100);
		}
		if (Input.GetKeyDown (KeyCode.J)) {
			Check (TaskType.ColletScore, 10000);
		}
		if (Input.GetKeyDown (KeyCode.B)) {
			Check (TaskType.SkipBox, 100);
		}
		if (Input.GetKeyDown (KeyCode.Z)) {
			Check (TaskType.ContinueNoCollision, 100);
		}
		if (Input.GetKeyDown (KeyCode.G)) {
			Check (TaskType.EnterTransferGate, 100);
		}
		if (Input.GetKeyDown (KeyCode.Keypad0)) {
			Check (TaskType.SkipRoadblocks, 100);
		}
		if (Input.GetKeyDown (KeyCode.Keypad1)) {
			Check (TaskType.ContinueNoGoThroughSlideRoadblocks, 60);
		}
		if (Input.GetKeyDown (KeyCode.Keypad2)) {
			Check (TaskType.SlidCrash, 60);
		}
	}
}

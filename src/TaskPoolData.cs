using System;

/// <summary>
/// The "TaskPoolData" table: the daily tasks, by task id from 1.
/// Columns: TaskType (a TaskType name), TargetCount (the amount to reach), TaskIcon (its
/// sprite), Desc (its text; "X" stands for the target count and "\n" for a line break).
/// </summary>
public class TaskPoolData : IData<TaskPoolData>
{
    public TaskPoolData()
    {
        InitData("TaskPoolData");
    }

    public TaskType GetTaskType(int id)
    {
        return (TaskType)Enum.Parse(typeof(TaskType), GetProperty("TaskType", id));
    }

    public int GetTargetCount(int id)
    {
        return int.Parse(GetProperty("TargetCount", id));
    }

    public string GetTaskIcon(int id)
    {
        return GetProperty("TaskIcon", id);
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }
}

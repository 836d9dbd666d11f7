/// <summary>
/// The "DailyTaskData" table: the awards of each day of the daily tasks, by day from 1.
/// Columns: AwardCount and AwardType, lists joined by '|' of the same length: the amounts, and
/// the PropTypeData ids they are of.
/// </summary>
public class DailyTaskData : IData<DailyTaskData>
{
    public DailyTaskData()
    {
        InitData("DailyTaskData");
    }

    public int[] GetAwardCount(int day)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("AwardCount", day), '|');
    }

    public int[] GetAwardType(int day)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("AwardType", day), '|');
    }
}

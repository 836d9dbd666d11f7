/*
 * Tests the daily tasks by editing the DailyTask section of the save between a quit and a Boot, so
 * the manager reads the changed day, state and last date at start. SetDay does that whole cycle.
 * CompleteToday meets the current task in a single Check by passing the task's own type and full
 * target count. Desc picks the task description line out of a screen dump. The tests cover the
 * calendar and its windows, completing a day in a run, the next day, make-up and give-up, the day
 * 15 chest, a change of culture, and the keys a make-up costs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace GameTests
{
    // The daily tasks: the 30-day calendar, a run meeting the day's task, the next day, make-up and give-up, the chest.
    public class DailyTaskTests
    {
        private static void SetDay(Game game, int day, string state, string sixDays, int daysAgo)
        {
            game.Run("quit");
            game.EditSave("DailyTask", task =>
            {
                task["CurrentDays"] = day;
                task["TaskState"] = state;
                task["CurrentFiveDays"] = sixDays;
                // The date is written with the current culture, and daysAgo 0 means the task was
                // last dated today.
                task["LastDate"] = DateTime.Now.AddDays(-daysAgo).ToString();
            });
            game.Boot();
        }

        private static void CompleteToday()
        {
            int id = DailyTaskManager.Instance.CurrentTaskId;
            DailyTaskManager.Instance.Check(TaskPoolData.Instance.GetTaskType(id), TaskPoolData.Instance.GetTargetCount(id));
        }

        private static string Desc(string screen)
        {
            // The dot stops at a line break, so only the description line is taken.
            return Regex.Match(screen, "TaskDetail/Desc: .*").Value;
        }

        [Fact]
        public void ThePanelShowsDayOneAndItsTask()
        {
            using (Game game = new Game().Boot())
            {
                string screen = game.Run("click DailyTaskBtn\nwait 1\nshow");
                string target = TaskPoolData.Instance.GetTargetCount(DailyTaskManager.Instance.CurrentTaskId).ToString();

                Assert.Contains("panel: DailyTaskPanel", screen);
                Assert.Contains("Days/Day1/Title/Text: 第1天", screen);
                // No X or backslash may come before the target number in the description.
                Assert.Matches("TaskDetail/Desc: [^X\\\\]*" + target, screen);
                Assert.Contains("TaskDetail/Progress: 0/" + target, screen);
                Assert.Contains("TaskDetail/LeftTime: 下一个任务", screen);
                Assert.Contains("panel: MaininterfacePanel", game.Run("click DailyCloseBtn\nwait 1\nshow"));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void ARunThatMeetsTheTargetCompletesTheDayAndGrantsItsAwards()
        {
            using (Game game = new Game().Boot())
            {
                // Day 1's task is 1000 coins, 999 of them collected by earlier runs: the run's first coin meets it.
                game.Run("quit");
                // The task ids are fixed so day 1 is the task with id 1. With 999 already counted,
                // the run's first coin meets its 1000 target.
                game.EditSave("DailyTask", task => { task["CurrentFiveTaskId"] = "1|2|3|4|5|6"; task["CurrentTaskCompleteCount"] = 999; });
                game.Boot();
                game.Run("key C\nwait 1");
                Assert.Equal(DailyTaskState.Running, PlayerData.Instance.GetTaskState());

                // Ten one-second waits, each followed by a dump. The completion tip must appear in
                // one of them.
                Assert.Contains("TaskCompleteTipItem/Text", game.Run("click StartBtn" + string.Concat(Enumerable.Repeat("\nwait 1\nshow", 10))));
                JsonNode save = game.Save();
                Assert.Equal("Complete", (string)save["DailyTask"]["TaskState"]);
                // Day 1's award is 100 Energy and 1 Key, added to a fresh save.
                Assert.Equal(100, (int)save["Prop"]["Energy"]);
                Assert.Equal(1, (int)save["Prop"]["Key"]);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void TheNextDayOpensDayTwo()
        {
            using (Game game = new Game().Boot())
            {
                // Day 1 completed one day ago, so this boot opens day 2 as Running. Day 1's award
                // row is no longer shown.
                SetDay(game, 1, "Complete", "1|2|3|4|5|15", 1);
                string screen = game.Run("click DailyTaskBtn\nshow");

                Assert.DoesNotContain("Days/Day1/A1", screen);
                Assert.Contains("Days/Day2/A1/Count: 150", screen);
                JsonNode task = game.Save()["DailyTask"];
                Assert.Equal(2, (int)task["CurrentDays"]);
                Assert.Equal("Running", (string)task["TaskState"]);

                // Day 2 completed late yesterday: the midnight countdown's CreateTask opens day 3, though not 24 hours have passed.
                CompleteToday();
                // The last date is set one minute before today's midnight.
                PlayerData.Instance.SetDailyTaskLastDate(DateTime.Today.AddMinutes(-1).ToString());
                DailyTaskManager.Instance.CreateTask();
                Assert.Equal(3, DailyTaskManager.Instance.currentDays);
                Assert.Equal(DailyTaskState.Running, DailyTaskManager.Instance.currentTaskState);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void AMakeUpTakesItsKeysAndCompletesTheMissedDay()
        {
            using (Game game = new Game().Boot())
            {
                // Day 1 completed two days ago, so day 2 was missed and today is day 3 within the
                // window starting at day 1. The make-up costs 5 of the 5 keys.
                PlayerData.Instance.SetPropNum(PropType.Key, 5);
                SetDay(game, 1, "Complete", "1|2|3|4|5|15", 2);
                Assert.Equal(3, DailyTaskManager.Instance.currentDays);
                Assert.Equal(1, DailyTaskManager.Instance.currentSixDays[0]);
                Assert.Contains("MissDetail/Cost: 5", game.Run("click DailyTaskBtn\nshow"));

                // The made-up day adds its award (a key) meanwhile: count only what is taken.
                int keys = PlayerData.Instance.GetPropNum(PropType.Key), taken = 0;
                // Only drops in the key count are added up. The key the made-up day awards raises
                // the count and is not counted as paid.
                PlayerData.Instance.KeyChangeEvent += n => { taken += Math.Max(0, keys - n); keys = n; };
                game.Run("click SureCostBtn");

                Assert.Equal(5, taken);
                JsonNode task = game.Save()["DailyTask"];
                Assert.Equal(3, (int)task["CurrentDays"]);
                Assert.Equal("Running", (string)task["TaskState"]);
                Assert.Equal(0, game.Errors);
            }
        }

        // Too few keys: the shortage panel tells the missing keys and offers the chest, not the energy exchange.
        [Fact]
        public void AMakeUpWithTooFewKeysShowsTheKeyShortage()
        {
            using (Game game = new Game().Boot())
            {
                PlayerData.Instance.SetPropNum(PropType.Key, 2);
                SetDay(game, 1, "Complete", "1|2|3|4|5|15", 2);
                game.Run("click DailyTaskBtn");
                // The key count is read after the panel opens, and the shortfall expected is 5
                // minus that count.
                int keys = PlayerData.Instance.GetPropNum(PropType.Key);
                string screen = game.Run("click SureCostBtn\nwait 1\nshow");

                Assert.Contains("panel: PropNotEnoughPanel", screen);
                Assert.Contains("PropNotEnoughPanel/Title: " + PropTypeData.Instance.GetName((int)PropType.Key), screen);
                Assert.Contains("PropNotEnoughPanel/Count: " + (5 - keys), screen);
                Assert.Contains("OpenTreasureBtn", screen);
                Assert.DoesNotContain("ExchangeBtn", screen);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void AGiveUpGoesBackToDayOne()
        {
            using (Game game = new Game().Boot())
            {
                game.EditSave("DailyTask", task => task["CurrentFiveTaskId"] = "1|2|3|4|5|6");
                // Day 1 still Running two days ago means days 1 and 2 are both missed, and making
                // them up costs 10.
                SetDay(game, 1, "Running", "1|2|3|4|5|15", 2);
                Assert.Equal(3, DailyTaskManager.Instance.currentDays);
                Assert.Equal(1, DailyTaskManager.Instance.currentSixDays[0]);
                Assert.Contains("MissDetail/Cost: 10", game.Run("click DailyTaskBtn\nshow"));

                string screen = game.Run("click CancelCostBtn\nshow");

                Assert.Contains("TaskDetail/Progress", screen);
                // One midnight countdown goes on: one tick a frame.
                int ticks = 0, frame = UnityEngine.Time.frameCount;
                DailyTaskManager.Instance.CountDownEvent += (h, m, s) => ticks++;
                game.Run("wait 1");
                Assert.Equal(UnityEngine.Time.frameCount - frame, ticks);
                JsonNode task = game.Save()["DailyTask"];
                Assert.Equal(1, (int)task["CurrentDays"]);
                Assert.Equal("Running", (string)task["TaskState"]);
                // The panel shows the new day 1's task, as the next start does (new tasks are drawn from the other ids).
                game.Run("quit");
                game.Boot();
                // After a reboot the panel must show the same task text as straight after the
                // give-up.
                Assert.Equal(Desc(screen), Desc(game.Run("click DailyTaskBtn\nshow")));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void ClaimingTheChestOfDay15OpensTheChestRewardScreen()
        {
            using (Game game = new Game().Boot())
            {
                // Day 15 in the window from day 10 to day 15. Completing it makes the jewel chest
                // claimable.
                SetDay(game, 15, "Running", "10|11|12|13|14|15", 0);
                CompleteToday();
                Assert.True(PlayerData.Instance.GetRewardJewelTreasureState());

                string screen = game.Run("click DailyTaskBtn\nclick SuperReward\nwait 1\nshow");

                Assert.Contains("panel: TreasureWinningPanel", screen);
                Assert.False(PlayerData.Instance.GetRewardJewelTreasureState());

                // Later that day the panel again: no second chest, and no day's award again.
                game.Run("wait 10\nquit");
                // The props are saved before the second visit, so the comparison after it shows
                // nothing was added again.
                string props = game.Save()["Prop"].ToJsonString();
                game.Boot();
                screen = game.Run("click DailyTaskBtn\nclick DailyCloseBtn\nclick DailyTaskBtn\nclick SuperReward\nwait 1\nshow");
                Assert.DoesNotContain("panel: TreasureWinningPanel", screen);
                Assert.False(PlayerData.Instance.GetRewardJewelTreasureState());
                game.Run("quit");
                Assert.Equal(props, game.Save()["Prop"].ToJsonString());
                Assert.Equal(0, game.Errors);
            }
        }

        // The day's date is kept in one form: a device that changes its region reads it back the same.
        [Fact]
        public void ACompletedDayOutlivesAChangeOfTheDevicesRegion()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                using (Game game = new Game())
                {
                    CultureInfo.CurrentCulture = new CultureInfo("en-US");
                    game.Boot();
                    CompleteToday();
                    game.Run("quit");

                    CultureInfo.CurrentCulture = new CultureInfo("en-GB");
                    game.Boot();
                    Assert.Equal(DailyTaskState.Complete, DailyTaskManager.Instance.currentTaskState);
                    Assert.Equal(0, game.Errors);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        // Each day's window of five cells (its first day): five days from day 1, then windows starting the day
        // before, the one ending at day 15 for days 14 and 15, the one ending at day 30 from day 28; then day 1 again.
        [Fact]
        public void WalkingTheCalendarDayByDayGivesEachDayItsWindow()
        {
            // The entry for day d is at index d - 1. Day 31 wraps to day 1: (31 - 1) % 30 + 1 = 1.
            int[] windowStart = { 1, 1, 1, 1, 1, 5, 5, 5, 5, 9, 9, 9, 9, 10, 10, 15, 15, 15, 15, 19, 19, 19, 19, 23, 23, 23, 23, 25, 25, 25, 1 };
            using (Game game = new Game().Boot())
            {
                for (int day = 1; day <= 31; day++)
                {
                    if (day > 1)
                    {
                        game.Run("quit");
                        // Each pass moves the last date back one day, so the next boot sees one
                        // day passed since the day just completed. The date is parsed with the
                        // current culture, the same form SetDay writes.
                        game.EditSave("DailyTask", task => task["LastDate"] = DateTime.Parse((string)task["LastDate"]).AddDays(-1).ToString());
                        game.Boot();
                    }
                    Assert.Equal((day - 1) % 30 + 1, DailyTaskManager.Instance.currentDays);
                    Assert.Equal(windowStart[day - 1], DailyTaskManager.Instance.currentSixDays[0]);
                    game.Run("click DailyTaskBtn");
                    // Each day is completed so the next boot advances instead of counting a missed
                    // day.
                    CompleteToday();
                }
                Assert.Equal(0, game.Errors);
            }
        }

        // A moved window draws new tasks for today and the days after it, one or two days on.
        [Theory]
        [InlineData(5, 1, 1)]
        [InlineData(4, 2, 2)]
        [InlineData(5, 2, 2)]
        public void AMovedWindowDrawsNewTasksFromTodayOn(int day, int daysAgo, int todayIndex)
        {
            using (Game game = new Game().Boot())
            {
                // The six task ids are kept from before the window moves.
                int[] before = PlayerData.Instance.GetCurrentSixTaskId().ToArray();
                SetDay(game, day, "Complete", "1|2|3|4|5|15", daysAgo);
                int[] after = PlayerData.Instance.GetCurrentSixTaskId().ToArray();

                // For example, day 5 one day ago gives today 6 at index 1, in the window starting
                // at 5 + 1 - 1 = 5. Day 4 two days ago gives today 6 at index 2, in the window
                // starting at 4.
                Assert.Equal(day + daysAgo - todayIndex, DailyTaskManager.Instance.currentSixDays[0]);
                Assert.Equal(after[todayIndex], DailyTaskManager.Instance.CurrentTaskId);
                // Ids before today's slot keep their tasks. Today's and later slots hold new ids,
                // none repeated and none from before.
                Assert.Equal(before.Take(todayIndex), after.Take(todayIndex));
                Assert.Empty(after.Skip(todayIndex).Intersect(before));
                Assert.Equal(6 - todayIndex, after.Skip(todayIndex).Distinct().Count());
            }
        }

        // Two days on: one day missed costs 5 keys up to day 15 (the make-up's test) and 10 after, two days 10 (the
        // give-up's test) and 20; day 16 comes after the window ending at day 15.
        [Theory]
        [InlineData(14, "Complete", "10|11|12|13|14|15", 16, 14, 10)]
        [InlineData(16, "Running", "15|16|17|18|19|15", 18, 15, 20)]
        public void AMakeUpCostsFiveKeysADayUpToDay15AndTenAfter(int day, string state, string sixDays, int today, int windowStart, int cost)
        {
            using (Game game = new Game().Boot())
            {
                // Day 14 Complete two days ago gives today 16, the window starting at 14, and a
                // cost of 10. Day 16 Running two days ago gives today 18, the window starting at
                // 15, and a cost of 20.
                SetDay(game, day, state, sixDays, 2);

                Assert.Equal(today, DailyTaskManager.Instance.currentDays);
                Assert.Equal(windowStart, DailyTaskManager.Instance.currentSixDays[0]);
                Assert.Contains("MissDetail/Cost: " + cost, game.Run("click DailyTaskBtn\nshow"));
                Assert.Equal(0, game.Errors);
            }
        }
    }
}

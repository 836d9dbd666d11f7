/*
 * Exercises the normal, free and jewel chests through the chest panel, the reward screen and the
 * saved JSON. Rewards parses the "+N" counts of the reward screen, and SavedProps sums every saved
 * prop, so a test can check that exactly the shown rewards were added. MoveBack rewrites a saved
 * open time between a quit and the next Boot to stand for hours on the player's clock.
 * ConfigBundle writes a manifest and a config archive into the server data path before Boot,
 * replacing one table. Other tests read the chests' probability tables by reflection and call
 * ProbabilityTool directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace GameTests
{
    // The chest screen: the normal, free and jewel chests, their timers and the reward screen.
    public class ChestTests
    {
        [Fact]
        public void ANormalChestIsBoughtTimedAndOpenedEarlyForKeys()
        {
            using (Game game = new Game().Boot())
            {
                // 2500 Energy buys a normal chest for 2000 and leaves 500, and the chest count
                // becomes 1.
                PlayerData.Instance.SetPropNum(PropType.Energy, 2500);
                PlayerData.Instance.SetPropNum(PropType.Key, 40);
                game.Run("click TreasureBtn\nwait 1\nclick NormalTreasure");
                Assert.Equal(500, PlayerData.Instance.GetPropNum(PropType.Energy));
                Assert.Equal(1, PlayerData.Instance.GetNormalTreasureCount());

                // A second click starts the three-hour timer. 90 seconds later it reads 02:58.
                Assert.Contains("NormalTreasure/RemainingTime/Text: 02:59:59", game.Run("click NormalTreasure\nshow"));
                Assert.Contains("NormalTreasure/RemainingTime/Text: 02:58:", game.Run("wait 90\nshow"));

                // Clicking during the timer opens early for keys: 40 goes to 4, so 36 were paid at
                // that point.
                game.Run("click NormalTreasure");
                Assert.Equal(4, PlayerData.Instance.GetPropNum(PropType.Key));
                int[] rewards = Rewards(game.Run("wait 3\nshow"));
                Assert.Equal(3, rewards.Length);
                Assert.Contains("panel: TreasurePanel", game.Run("click RewardItem\nwait 1\nclick RewardItem\nwait 1\nclick RewardItem\nwait 1\nshow"));
                // The 500 Energy and 4 Keys left, plus every reward, must be all the props in the
                // save.
                Assert.Equal(504 + rewards.Sum(), SavedProps(game));
                Assert.Equal(0, PlayerData.Instance.GetNormalTreasureCount());
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void TheFreeChestOpensAfterSixHours()
        {
            using (Game game = new Game().Boot())
            {
                Assert.Contains("Free/RemainingTime/Text: 05:59:59", game.Run("click TreasureBtn\nshow"));
                // While the free chest's timer runs, its button is inactive.
                Assert.Contains("no active object FreeTreasure", game.Run("click FreeTreasure"));
                game.Run("quit");
                // Six hours back is exactly the free chest's wait, so the next boot finds it
                // ready.
                MoveBack(game, "PreOpneFreeTreasureTime", 6);
                game.Boot();

                int[] rewards = Rewards(game.Run("click TreasureBtn\nclick FreeTreasure\nwait 3\nshow"));
                Assert.Equal(3, rewards.Length);
                // Claiming all three rewards restarts the six-hour timer.
                Assert.Contains("Free/RemainingTime/Text: 05:59:5", game.Run("click RewardItem\nwait 1\nclick RewardItem\nwait 1\nclick RewardItem\nwait 1\nshow"));
                Assert.Equal(rewards.Sum(), SavedProps(game));
                Assert.Equal(0, game.Errors);
            }
        }

        // The rewards are clicked through while each still flies in: every one is kept.
        [Fact]
        public void TheJewelChestGivesFiveRewardsFor149Keys()
        {
            using (Game game = new Game().Boot())
            {
                // 149 keys is exactly the jewel chest's price, so once it is bought the saved
                // props are the rewards alone.
                PlayerData.Instance.SetPropNum(PropType.Key, 149);
                int[] rewards = Rewards(game.Run("click TreasureBtn\nclick JewelTreasure\nwait 2\nshow"));
                Assert.Equal(5, rewards.Length);

                // Each reward is clicked 0.4 seconds after the last, before its fly-in ends. Five
                // such clicks with a final second's wait must still store every reward.
                game.Run(string.Concat(Enumerable.Repeat("click RewardItem\nwait 0.4\n", 5)) + "wait 1");
                Assert.Equal(rewards.Sum(), SavedProps(game));
                Assert.Equal(PanelType.TreasurePanel, UIManager.Instance.CurrentPanelType);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void TooLittleEnergyOpensTheShortagePanelAndTooFewKeysTheShop()
        {
            using (Game game = new Game().Boot())
            {
                // Each amount is one short: 1999 Energy against 2000, and 148 Keys against the
                // jewel chest's 149.
                PlayerData.Instance.SetPropNum(PropType.Energy, 1999);
                PlayerData.Instance.SetPropNum(PropType.Key, 148);
                Assert.Contains("panel: PropNotEnoughPanel", game.Run("click TreasureBtn\nclick NormalTreasure\nshow"));
                // Too little Energy opens the shortage panel. After closing it, too few keys for
                // the jewel chest open the shop instead.
                Assert.Contains("panel: ShopPanel", game.Run("click PropNotEnoughPanel/CloseBtn\nclick JewelTreasure\nshow"));

                PlayerData.Instance.SetPropNum(PropType.Energy, 2000);
                PlayerData.Instance.SetPropNum(PropType.Key, 35);
                // These clicks buy the chest and start its timer. The next click tries to open it
                // early, and 35 keys is one fewer than the first test paid.
                game.Run("click ShopPanel/CloseBtn\nclick NormalTreasure\nclick NormalTreasure");
                Assert.Contains("panel: ShopPanel", game.Run("click NormalTreasure\nshow"));
                Assert.Equal(35, PlayerData.Instance.GetPropNum(PropType.Key));
                // The refused early open takes no keys and keeps the chest in its timed, bought
                // state.
                Assert.Equal(NormalTreasureState.RemianingTimeBuy, PlayerData.Instance.GetNormalTreasureState());
                Assert.Equal(0, game.Errors);
            }
        }

        // A reward clicked while its count still runs shows the count that was stored.
        [Fact]
        public void ARewardClickedWhileItsCountRunsShowsTheStoredCount()
        {
            using (Game game = new Game().Boot())
            {
                PlayerData.Instance.SetPropNum(PropType.Key, 149);
                // The 2.6-second wait puts the click on the first reward while its count is still
                // running.
                game.Run("click TreasureBtn\nclick JewelTreasure\nwait 2.6\nclick RewardItem");

                string screen = game.Run("wait 1\nshow");
                int first = Rewards(screen)[0];
                // The saved Crystal and the count shown on the reward entry must both equal the
                // first reward's "+N".
                Assert.Equal(first, PlayerData.Instance.GetPropNum(PropType.Crystal));
                Assert.Equal(first, (int)Game.Number(screen, "RewardItem/PropEntry/PropCount: "));
                Assert.Equal(0, game.Errors);
            }
        }

        // Each chest can give every row of the table that is its own, under the row's prop type.
        [Fact]
        public void EveryRowOfAChestCanBeDrawnUnderItsPropType()
        {
            using (Game game = new Game().Boot())
            {
                TreasureProbabilityData table = TreasureProbabilityData.Instance;
                foreach (TreasureType chest in new[] { TreasureType.Normal, TreasureType.Free, TreasureType.Jewel })
                {
                    // The field name comes from the chest name in lower case, so Normal reads
                    // normalTreasureSingleProbability. Each dictionary maps a prop type to that
                    // type's rows and their weights.
                    FieldInfo field = typeof(TreasureWinningPanel).GetField(chest.ToString().ToLower() + "TreasureSingleProbability", BindingFlags.NonPublic | BindingFlags.Instance);
                    Dictionary<int, Dictionary<int, float>> byType = (Dictionary<int, Dictionary<int, float>>)field.GetValue(TreasureWinningPanel.Instance);

                    // The rows listed for a chest, sorted, must be exactly the rows from 1 to
                    // GetDataRow whose chest type is that chest. None may be missing or belong to
                    // another chest.
                    Assert.Equal(Enumerable.Range(1, table.GetDataRow()).Where(n => table.GetTreasureType(n) == chest), byType.SelectMany(t => t.Value.Keys).OrderBy(n => n));
                    // Every row must sit under the prop type the table gives it.
                    Assert.All(byType, t => Assert.All(t.Value.Keys, n => Assert.Equal(t.Key, table.GetPropType(n))));
                }
            }
        }

        // The open time is kept in one form: a device that changes its language or region reads it back the same.
        [Fact]
        public void TheChestTimerOutlivesAChangeOfTheDevicesRegion()
        {
            // The thread's culture is kept here and restored in finally, so changing it cannot
            // leak into later tests even if an assertion fails.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                using (Game game = new Game())
                {
                    // en-US writes dates month first and en-GB day first. A date saved with one
                    // and read with the other would land on a different day, or fail to parse.
                    CultureInfo.CurrentCulture = new CultureInfo("en-US");
                    game.Boot();
                    PlayerData.Instance.SetPropNum(PropType.Energy, 2000);
                    game.Run("click TreasureBtn\nclick NormalTreasure\nclick NormalTreasure\nclick TreasurePanel/CloseBtn\nwait 1");

                    CultureInfo.CurrentCulture = new CultureInfo("en-GB");
                    Assert.Contains("NormalTreasure/RemainingTime/Text: 02:59:5", game.Run("click TreasureBtn\nshow"));
                    Assert.Equal(0, game.Errors);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        // A checkpoint while four normal chests wait drops from the max box, which skips the first reward row
        // unless no other row has a rate.
        [Theory]
        [InlineData("{\"1\":{\"ItemId\":2,\"ItemRate\":0.5,\"ItemCount\":50,\"IconName\":\"icon_energy\"}}")]
        [InlineData("{\"1\":{\"ItemId\":2,\"ItemRate\":0.5,\"ItemCount\":50,\"IconName\":\"icon_energy\"},\"2\":{\"ItemId\":3,\"ItemRate\":0,\"ItemCount\":1,\"IconName\":\"icon_key\"}}")]
        public void TheMaxBoxDropsTheFirstRewardWhenNoOtherCanCome(string rewardTable)
        {
            // The Game is created without booting, so the config bundle is in place before Boot
            // loads the tables.
            using (Game game = new Game())
            {
                ConfigBundle("RewardData", rewardTable);
                game.Boot();

                // The drop runs on a task with a ten-second limit, so a draw that never ends fails
                // the test instead of hanging it.
                Task<Transform> drop = Task.Run(() => DropItemManager.Instance.DropReward(Vector3.zero, true));
                Assert.True(drop.Wait(TimeSpan.FromSeconds(10)));
                // With the first data row as the only one, or with a second row whose rate is 0,
                // the drop must still be the first reward's coin stack.
                Assert.StartsWith("CoinStack", drop.Result.name);
                Assert.Equal(0, game.Errors);
            }
        }

        // Weighted: a weight of 0 comes only when nothing else is left; no key is drawn twice.
        [Fact]
        public void TheDrawIsWeightedWithoutRepeats()
        {
            // Key 1 has weight 0 and keys 2 and 3 have weight 1. Asking for 5 from 3 keys must
            // give 2 and 3 first, in either order, then 1, with no repeats.
            Dictionary<int, float> weights = new Dictionary<int, float> { { 1, 0 }, { 2, 1 }, { 3, 1 } };
            // Twenty rounds, because the draw is random and a single round could pass by chance.
            for (int i = 0; i < 20; i++)
            {
                List<int> drawn = ProbabilityTool.Instance.GetRandArray(weights, 5);
                Assert.Equal(new[] { 2, 3 }, drawn.Take(2).OrderBy(id => id));
                Assert.Equal(new[] { 1 }, drawn.Skip(2));
            }
        }

        [Fact]
        public void TheChestStatesFollowTheTimeSinceTheirOpening()
        {
            using (Game game = new Game().Boot())
            {
                PlayerData.Instance.SetPropNum(PropType.Energy, 2000);
                // This buys the normal chest and starts its three-hour timer, then quits so the
                // save can be edited.
                game.Run("click TreasureBtn\nclick NormalTreasure\nclick NormalTreasure\nquit");
                // Two hours back on the normal chest and five on the free chest leave each with
                // about one hour: 3 - 2 = 1 and 6 - 5 = 1.
                MoveBack(game, "PreOpneNormalTreasureTime", 2);
                MoveBack(game, "PreOpneFreeTreasureTime", 5);
                string screen = game.Boot().Run("click TreasureBtn\nshow");
                Assert.Contains("NormalTreasure/RemainingTime/Text: 00:59:", screen);
                Assert.Contains("Free/RemainingTime/Text: 00:59:", screen);

                game.Run("quit");
                // One more hour makes three in all, so the normal chest is ready. Its timer is
                // gone, its state is Get, and a click opens the reward screen.
                MoveBack(game, "PreOpneNormalTreasureTime", 1);
                screen = game.Boot().Run("click TreasureBtn\nshow");
                Assert.DoesNotContain("NormalTreasure/RemainingTime", screen);
                Assert.Equal(NormalTreasureState.Get, PlayerData.Instance.GetNormalTreasureState());
                Assert.Contains("panel: TreasureWinningPanel", game.Run("click NormalTreasure\nshow"));
                Assert.Equal(0, game.Errors);
            }
        }

        // The "+N" of each reward on the reward screen.
        private static int[] Rewards(string screen)
        {
            // Each match captures only the digits after "+", so a dump with no reward rows gives
            // an empty array.
            return Regex.Matches(screen, @"RewardCount: \+(\d+)").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        }

        private static int SavedProps(Game game)
        {
            // Every value in the save's Prop object is added, whatever the prop type.
            return game.Save()["Prop"].AsObject().Sum(p => (int)p.Value);
        }

        // Moves a saved open time back, as a player's clock would have gone on.
        private static void MoveBack(Game game, string key, double hours)
        {
            // The date is parsed and written back with the invariant culture, the same form the
            // culture test expects the game to keep.
            game.EditSave("Treasure", treasure => treasure[key] = DateTime.Parse((string)treasure[key], CultureInfo.InvariantCulture).AddHours(-hours).ToString(CultureInfo.InvariantCulture));
        }

        // A downloaded config bundle: every table as shipped but the one given.
        private static void ConfigBundle(string table, string json)
        {
            // The manifest entry lists only configdata.normal, so that archive is the bundle the
            // game looks for.
            string folder = AssetBundleFilePath.ServerExtensionDataPath;
            Directory.CreateDirectory(folder);
            using (ZipArchive zip = ZipFile.Open(folder + "Android", ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry("AssetBundleManifest").Open()))
            {
                writer.Write("{\"configdata.normal\":[]}");
            }
            using (ZipArchive zip = ZipFile.Open(folder + "configdata.normal", ZipArchiveMode.Create))
            {
                // Every shipped JSON table in the output's Resources folder is copied except the
                // named one.
                foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), "*.json").Where(f => Path.GetFileNameWithoutExtension(f) != table))
                {
                    zip.CreateEntryFromFile(file, "assets/config/" + Path.GetFileName(file));
                }
                // The given JSON then takes the replaced table's place under the same entry name.
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry("assets/config/" + table + ".json").Open()))
                {
                    writer.Write(json);
                }
            }
        }
    }
}

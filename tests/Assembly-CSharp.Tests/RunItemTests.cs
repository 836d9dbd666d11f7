/*
 * Each test boots its own Game, calls Layout after the boot and before clicking StartBtn so the
 * first section reads the records, then advances time with wait and key commands. It checks the
 * run either through what show prints, read with Game.Number or matched as text, or through the
 * game's singletons such as GameData, PlayerData and PlayerController. The section caches and
 * singletons are static and shared between tests, which is why the assembly turns off test
 * parallelization and Dispose clears the cache entries each test may have set. Most tests end by
 * asserting zero logged engine errors.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using Xunit;

namespace GameTests
{
    // The rest of a run: power-ups and pickups, obstacles, stun and death, revive and the result, the turn door, the robot.
    // A test lays its items ahead of the runner as the first section's item layout (ItemGroupData 1, records
    // "id^Prefab^x*y*z^rotation^scale^otherInfo", z from the section's start at 23.5), put in the sections' layout
    // cache, so that the run's own code spawns them.
    public class RunItemTests : IDisposable
    {
        /// <summary>
        /// Replaces whatever the first section had with the parsed records: '|' separates records
        /// and '^' separates their fields.
        /// </summary>
        private static void Layout(string records)
        {
            Section.itemCacheTable[1] = Section.ExplainContentStr(records);
        }

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so this runs once
        /// per test, after that test's own Game has been disposed.
        /// </summary>
        public void Dispose()
        {
            // Each entry is removed whether or not the test set it; Remove on a missing key is
            // harmless.
            Section.itemCacheTable.Remove(1);
            // Only RoadsOutOfOrderAreEachLaidOnce fills road entry 1, but clearing it always keeps
            // its roads out of later runs.
            Section.roadCacheTable.Remove(1);
            // Group 99 comes only from AGroupFillsAfterItsSectionIsRecycled.
            Section.groupCacheTable.Remove(99);
        }

        // A parked car, 12 long, in the right lane from z 12.
        private const string ParkedCar = "17^MovingObs^1.8*0*12^^1*1*3^moveSpeed=0";

        // Three coins, then a box in the runner's lane.
        private const string CoinsThenABox = "1^Coin^0*0.5*2^^|1^Coin^0*0.5*4^^|1^Coin^0*0.5*6^^|9^Obstacle1^0*0*10^^";

        /// <summary>
        /// The fill rises from near 0 to 1 over the power-up's duration. For Magnet (10 s), the
        /// fill is between 0.01 and 0.2 at 4 s, above 0.8 after 8 more seconds, and the gauge is
        /// gone 2 seconds later.
        /// </summary>
        [Theory]
        [InlineData("16^Magnet", "Magnet", 10)]
        [InlineData("7^Shield", "Shield", 10)]
        [InlineData("10^DoubleCoin", "DoubleCoin", 10)]
        [InlineData("56^DoubleScore", "DoubleScore", 10)]
        [InlineData("8^Aircraft", "Aircraft", 8)]
        public void APowerUpCountsDownOnTheScreenAndEndsAfterItsDuration(string item, string gauge, float duration)
        {
            using (Game game = new Game().Boot())
            {
                // Completes the record with position x 0, y 0, z 10 in the runner's lane, and
                // empty rotation, scale and otherInfo fields.
                Layout(item + "^0*0*10^^");

                // Game.Number reads the float printed right after "fill " on that gauge's line.
                Assert.InRange(Game.Number(game.Run("click StartBtn\nwait 4\nshow"), "GameUIPanel/Props/" + gauge + ": fill "), 0.01f, 0.2f);
                Assert.True(Game.Number(game.Run("wait " + (duration - 2) + "\nshow"), "GameUIPanel/Props/" + gauge + ": fill ") > 0.8f);
                // The gauge's whole path is absent from the screen once the duration is over, not
                // just emptied.
                Assert.DoesNotContain("Props/" + gauge, game.Run("wait 2\nshow"));
                Assert.Equal(0, game.Errors);
            }
        }

        // The gauges stand side by side in the order they started: one that ends leaves its place to the next.
        [Fact]
        public void PowerUpGaugesCloseUpWhenOneEnds()
        {
            using (Game game = new Game().Boot())
            {
                // The pickups are spread far enough apart that Magnet, the first, has ended by 15
                // s while Shield and DoubleCoin still run.
                Layout("16^Magnet^0*0*5^^|7^Shield^0*0*60^^|10^DoubleCoin^0*0*110^^");

                game.Run("click StartBtn\nwait 15");
                // Shield moved into the first slot at x 0, which Magnet left.
                Assert.Equal(0f, GameUIPanel.Instance.sheildFillAmount.transform.localPosition.x);
                // DoubleCoin moved up to the second slot, so slots stand 180 apart along x.
                Assert.Equal(180f, GameUIPanel.Instance.doublecoinFillAmount.transform.localPosition.x);
                Assert.Equal(0, game.Errors);
            }
        }

        // A scene, speed and check point without section rows, or no fly rows: no section is laid and the run goes on.
        [Fact]
        public void MissingSectionRowsLayNoSection()
        {
            using (Game game = new Game().Boot())
            {
                // The section rows and fly rows are private, so reflection removes one scene's row
                // and empties the fly list before the run starts.
                BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
                ((IDictionary)typeof(CreateSectionManager).GetField("sectionDict", hidden).GetValue(CreateSectionManager.Instance)).Remove("City_Two_False");
                ((IList)typeof(CreateSectionManager).GetField("flySectionStructList", hidden).GetValue(CreateSectionManager.Instance)).Clear();
                Layout("8^Aircraft^0*0*10^^");

                // Picking up the Aircraft, which needs fly rows, still brings up its gauge,
                // showing the run went on without them.
                Assert.Contains("Props/Aircraft", game.Run("click StartBtn\nwait 5\nshow"));
                Assert.Equal(0, game.Errors);
            }
        }

        // A shake in flight jitters round the flying camera.
        [Fact]
        public void AShakeInFlightStaysWithTheCamera()
        {
            using (Game game = new Game().Boot())
            {
                Layout("8^Aircraft^0*0*10^^");

                // By 6 s the Aircraft at z 10 has been picked up and the runner is flying.
                game.Run("click StartBtn\nwait 6");
                PlayerCamera.Instance.ShakeCamera();
                for (int frame = 0; frame < 10; frame++)
                {
                    // About one frame at 30 frames a second per step, for ten steps.
                    game.Run("wait 0.034");
                    // Camera z minus runner z minus the camera's own offset pos.z is the shake's
                    // displacement, which must stay within one unit either way.
                    Assert.InRange(PlayerCamera.Instance.transform.position.z - PlayerController.Instance.transform.position.z - PlayerCamera.Instance.pos.z, -1f, 1f);
                }
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void ACrackerAddsAKeyAGiftBoxAChestAndACoinStackEnergy()
        {
            using (Game game = new Game().Boot())
            {
                // Key at z 10, GiftBox at z 14 and CoinStack at z 18, all in the runner's lane and
                // reached within 5 s.
                Layout("3^Key^0*0*10^^|4^GiftBox^0*0*14^^|2^CoinStack^0*0*18^^");

                string screen = game.Run("click StartBtn\nwait 5\nshow");

                // Both counts are in the player's saved data, not only in the run.
                Assert.Equal(1, PlayerData.Instance.GetPropNum(PropType.Key));
                Assert.Equal(1, PlayerData.Instance.GetNormalTreasureCount());
                // The energy shown during the run after the three pickups is 50.
                Assert.Equal(50, Game.Number(screen, "GameUIPanel/Energy: "));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void ACheckPointRaisesTheSpeedLevel()
        {
            using (Game game = new Game().Boot())
            {
                // A lone CheckPoint, reached within 4 s.
                Layout("5^CheckPoint^0*0*10^^");

                game.Run("click StartBtn\nwait 4");
                // The level index moves to 1 as soon as the check point is passed.
                Assert.Equal(1, PlayerMoveData.Instance.speedLevelIndex);
                game.Run("wait 8");
                // The actual move speed is only compared 8 s later, with the table's value for
                // level 1.
                Assert.Equal(PlayerMoveData.Instance.speedLevel[1], PlayerController.Instance.playerMoveController.moveSpeed);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void ASideHitStunsAndAFrontHitKills()
        {
            using (Game game = new Game().Boot())
            {
                // The box at z 40 in the centre lane gives the front hit after the stun.
                Layout(ParkedCar + "|9^Obstacle1^0*0*40^^");

                // Steering right at 4 s runs into the side of the parked car at x 1.8.
                string screen = game.Run("click StartBtn\nwait 4\nkey RightArrow\nwait 0.5\nshow");
                // After a side hit the runner stays in the centre lane, still running but stunned.
                Assert.Contains("lane Center state Run stunned", screen);
                Assert.False(GameData.Instance.IsDead);

                // Six seconds on, the runner meets the box head on, and the revive panel shows the
                // death.
                Assert.Contains("panel: ResurreecPanel", game.Run("wait 6\nshow"));
                Assert.True(GameData.Instance.IsDead);
                Assert.Equal(0, game.Errors);
            }
        }

        // A jump into a box's front stuns; once that stun is over, a side hit in the air throws the runner down.
        [Fact]
        public void AnAirborneSideHitAfterAFrontStunFallsDown()
        {
            using (Game game = new Game().Boot())
            {
                // The box comes first; the car, in the right lane at z 130, is reached only after
                // the stun has worn off.
                Layout("9^Obstacle1^0*0*30^^|17^MovingObs^1.8*0*130^^1*1*3^moveSpeed=0");

                // The jump comes 5.0333 s into the run, and the runner still strikes the box's
                // front and is stunned rather than killed.
                Assert.Contains("state Run stunned", game.Run("click StartBtn\nwait 5.0333\nkey UpArrow\nwait 1\nshow"));
                // Jumping and then steering right into the car gives the FallDown state, stunned
                // but alive.
                Assert.Contains("state FallDown stunned", game.Run("wait 10\nkey UpArrow\nkey RightArrow\nwait 0.2\nshow"));
                Assert.False(GameData.Instance.IsDead);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void ASecondSideHitWhileStunnedKills()
        {
            using (Game game = new Game().Boot())
            {
                Layout(ParkedCar);

                // The first steer into the car stuns, and the second comes 0.5 s later, while the
                // stun still holds.
                game.Run("click StartBtn\nwait 4\nkey RightArrow\nwait 0.5\nkey RightArrow\nwait 0.5");
                Assert.True(GameData.Instance.IsDead);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void AShieldAbsorbsAHit()
        {
            using (Game game = new Game().Boot())
            {
                // Shield at z 10 and box at z 20, so the shield is active when the runner meets
                // the box.
                Layout("7^Shield^0*0*10^^|9^Obstacle1^0*0*20^^");

                string screen = game.Run("click StartBtn\nwait 6\nshow");
                // The hit uses up the shield, so its gauge disappears at once instead of running
                // out.
                Assert.DoesNotContain("Props/Shield", screen);
                Assert.Contains("state Run", screen);
                Assert.False(GameData.Instance.IsDead);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void TheRevivePanelRevivesForItsKeys()
        {
            using (Game game = new Game().Boot())
            {
                // Gives five keys, which covers the first revive at 2.
                PlayerData.Instance.SetPropNum(PropType.Key, 5);
                Layout(CoinsThenABox);

                string screen = game.Run("click StartBtn\nwait 6\nshow");
                Assert.Contains("panel: ResurreecPanel", screen);
                // The trailing newline makes the match exact, so a cost of 20 or 200 would fail
                // it.
                Assert.Contains("ResurreecPanel/ReviveBtn/Cost: 2\n", screen);

                screen = game.Run("click ReviveBtn\nwait 2\nshow");
                // The revive takes 2 of the 5 keys.
                Assert.Equal(3, PlayerData.Instance.GetPropNum(PropType.Key));
                // The run resumes on the in-game panel with the runner running.
                Assert.Contains("panel: GameUIPanel", screen);
                Assert.Contains("state Run", screen);
                Assert.False(GameData.Instance.IsDead);
                Assert.Equal(0, game.Errors);
            }
        }

        // 2^(revives + 1) keys (2 for the first: the revive's test), at most 128: 128 from the seventh revive on.
        [Fact]
        public void AReviveCostsDoubleTheLastUpTo128Keys()
        {
            using (Game game = new Game().Boot())
            {
                Layout(CoinsThenABox);

                game.Run("click StartBtn");
                // Set after start but before the death, so the panel prices the revive from this
                // count: 2^(7+1) = 256, capped to 128.
                GameData.Instance.rebornTimes = 7;
                Assert.Contains("ResurreecPanel/ReviveBtn/Cost: 128\n", game.Run("wait 6\nshow"));
            }
        }

        [Fact]
        public void WithoutKeysTheRunEndsAfterTheCountdownAndTheResultKeepsRecordAndEnergy()
        {
            using (Game game = new Game().Boot())
            {
                Layout(CoinsThenABox);

                // The score is read from the in-game panel just after the death, to compare with
                // the result screen.
                string run = game.Run("click StartBtn\nwait 6\nshow");
                // With no keys, the revive button opens the shop instead of reviving.
                Assert.Contains("panel: ShopPanel", game.Run("click ReviveBtn\nwait 1\nshow"));
                // Closing the shop leaves the revive countdown to run out, which opens the result
                // panel.
                string result = game.Run("click ShopPanel/CloseBtn\nwait 6\nshow");
                Assert.Contains("panel: GameEndingScorePanel", result);
                float score = Game.Number(run, "GameUIPanel/Score: ");
                Assert.True(score > 0);
                Assert.Equal(score, Game.Number(result, "GameEndingScorePanel/Score: "));
                // Matches the result panel's own spacing, with two spaces after '+'.
                Assert.Contains("GameEndingScorePanel/Energy: +  3", result);

                // Closing the result screen stores the run's score as the main screen's record,
                // since there was none before.
                Assert.Equal(score, Game.Number(game.Run("click EndingCloseBtn\nwait 2\nshow"), "MaininterfacePanel/Head/Record: "));
                // The energy shown on the result screen is also credited to the saved data.
                Assert.Equal(3, PlayerData.Instance.GetPropNum(PropType.Energy));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void ARecordIsKeptOnlyWhenBeaten()
        {
            using (Game game = new Game().Boot())
            {
                // Sets a record far above what three coins and a box can score.
                PlayerData.Instance.SetScoreHistoryRecord(100000);
                Layout(CoinsThenABox);

                // Clicking the revive background skips the revive and goes straight to the result
                // screen.
                Assert.Contains("Head/Record: 100000", game.Run("click StartBtn\nwait 6\nclick ReviveBg\nwait 3\nclick EndingCloseBtn\nwait 2\nshow"));
            }
        }

        [Fact]
        public void DoubleEnergyTakesItsKeysAndCreditsTheExtraEnergy()
        {
            using (Game game = new Game().Boot())
            {
                // Ten keys would allow a revive, but ReviveBg skips it, so only the doubling
                // spends keys.
                PlayerData.Instance.SetPropNum(PropType.Key, 10);
                Layout(CoinsThenABox);

                string result = game.Run("click StartBtn\nwait 6\nclick ReviveBg\nwait 3\nshow");
                Assert.Contains("GameEndingScorePanel/DoubleEnergyBtn/Cost: 1\n", result);

                // Doubling turns the result's +3 into +6.
                Assert.Contains("GameEndingScorePanel/Energy: +  6", game.Run("click DoubleEnergyBtn\nwait 2\nshow"));
                // The doubling cost 1 key, leaving 9 of 10.
                Assert.Equal(9, PlayerData.Instance.GetPropNum(PropType.Key));
                // Only the doubled amount, 6, is credited, not 3 plus 6.
                Assert.Equal(6, PlayerData.Instance.GetPropNum(PropType.Energy));
                Assert.Equal(0, game.Errors);
            }
        }

        // The door leads to the highest unlocked scene, on that scene's empty road.
        [Theory]
        [InlineData(2)]
        [InlineData(5)]
        public void ATurnDoorTakesTheRunnerToAnotherUnlockedScene(int scene)
        {
            using (Game game = new Game().Boot())
            {
                // Unlocks just this one scene, so it is the highest one unlocked.
                PlayerData.Instance.SetSceneState(scene, 1);
                Layout("22^TurnDoor^0*0*10^^");

                // The newline keeps "City2" or "City5" from matching the starting scene.
                Assert.Contains("scene City\n", game.Run("click StartBtn\nwait 3\nshow"));
                // Ten seconds after the door at z 10, the run is in the unlocked scene.
                Assert.Contains("scene City" + scene, game.Run("wait 10\nshow"));
                Assert.Equal(0, game.Errors);
            }
        }

        // A box to jump, a bar to roll under and a car to steer round, all in the runner's lane.
        [Fact]
        public void TheRobotPlaysARunByItself()
        {
            using (Game game = new Game().Boot())
            {
                // Box at z 20, bar at z 40 and car at z 120, all in the centre lane.
                Layout("9^Obstacle1^0*0*20^^|12^RollObstacle^0*0*40^^|17^MovingObs^0*0*120^^");

                game.Run("click StartBtn\nwait 1");
                // The robot is added after the run has started, so from then on it drives the
                // runner.
                PlayerController.Instance.gameObject.AddComponent<RobotSetup>();
                string screen = game.Run("wait 12\nshow");

                Assert.False(GameData.Instance.IsDead);
                Assert.Contains("panel: GameUIPanel", screen);
                // Jumping the box counts once toward the skip-roadblocks task.
                Assert.Equal(1, GameData.Instance.TaskSkipRoadblocks);
                // Rolling under the bar counts once toward the slide-through task.
                Assert.Equal(1, GameData.Instance.TaskSlideThroughObstacle);
                Assert.Equal(0, game.Errors);
            }
        }

        // Roads are laid each once, in range, whatever their order in the layout; the next section starts past the last.
        [Fact]
        public void RoadsOutOfOrderAreEachLaidOnce()
        {
            using (Game game = new Game().Boot())
            {
                // Six roads, 43.8 apart from 0 to 219, with the one at 219 listed first.
                Section.roadCacheTable[1] = Section.ExplainContentStr("0^B_Road1^0*0*219^^^City_Road1|0^B_Road1^0*0*0^^^City_Road1|0^B_Road1^0*0*43.8^^^City_Road1|"
                    + "0^B_Road1^0*0*87.6^^^City_Road1|0^B_Road1^0*0*131.4^^^City_Road1|0^B_Road1^0*0*175.2^^^City_Road1");

                game.Run("click StartBtn\nwait 1");
                // Collects the z positions of every road in the road pool after one second.
                float[] roads = PoolManager.Pools["RoadPool"].GetComponentsInChildren<RoadBase>().Select(r => r.transform.position.z).ToArray();
                // Five positions, all different, and five roads in all: none of them laid twice.
                Assert.Equal(5, roads.Distinct().Count());
                Assert.Equal(5, roads.Length);
                game.Run("wait 5");
                // The last road starts at 219 and is 43.8 long. Added to the first section's start
                // at 23.5, the next section starts at 23.5 + 219 + 43.8 = 23.5 + 6 × 43.8 = 286.3.
                Assert.Contains(CreateSectionManager.Instance.GetComponentsInChildren<Section>(), s => Math.Abs(s.transform.position.z - (23.5f + 6 * 43.8f)) < 0.01f);
                Assert.Equal(0, game.Errors);
            }
        }

        // A group whose section is recycled while it fills still gets all its items.
        [Fact]
        public void AGroupFillsAfterItsSectionIsRecycled()
        {
            using (Game game = new Game().Boot())
            {
                GameObject prefab = new GameObject("Group");
                prefab.SetActive(false);
                prefab.AddComponent<GroupBase>();
                // Registers the template in ItemPool so the "Group" prefab named in the record can
                // be spawned.
                PoolManager.Pools["ItemPool"].CreatePrefabPool(new PrefabPool(prefab.transform));
                // Ten coins, 2 apart from z 0 to 18.
                Section.groupCacheTable[99] = Section.ExplainContentStr(string.Join("|", Enumerable.Range(0, 10).Select(i => "1^Coin^0*0.5*" + 2 * i + "^^")));
                // The group record at z 140 points at group 99 through its otherInfo field.
                Layout("6^Group^0*0*140^^^groupId=99");

                game.Run("click StartBtn\nwait 3");
                // All ten coins reach the group's list.
                Assert.Equal(10, PoolManager.Pools["ItemPool"].GetComponentInChildren<GroupBase>().itemList.Count);
                Assert.Equal(0, game.Errors);
            }
        }

        // A show effect started again before the first one's end replaces it.
        [Fact]
        public void AShowEffectStartedTwiceLeavesNoneBehind()
        {
            using (Game game = new Game().Boot())
            {
                PlayerShowParticleController show = CharacterShowManager.Instance.GetCharacter().modelTran.GetComponent<PlayerShowParticleController>();
                // The first effect, which fills the private field read just below.
                show.ShowParticle(1);
                // Keeps the first effect's object, since the second call is expected to replace
                // what this field holds.
                Transform first = (Transform)typeof(PlayerShowParticleController).GetField("jack2LeftBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(show);
                show.ShowParticle(1);

                // Seven seconds covers the end of both effects.
                game.Run("wait 7");
                Assert.False(first.gameObject.activeSelf);
                Assert.Equal(0, game.Errors);
            }
        }

        // A random prop drops each power-up by RandomPropData's weights; a check point's drop for a fifth chest
        // is never the first reward row.
        [Fact]
        public void DropsFollowTheirTablesWeights()
        {
            using (Game game = new Game().Boot())
            {
                // Recycles each drop before returning its ItemBase id, so thousands of drops are
                // not all left spawned at once.
                Func<Transform, int> id = drop =>
                {
                    DropItemManager.Instance.Recycle(drop);
                    return drop.GetComponent<ItemBase>().id;
                };
                int[] props = Enumerable.Range(0, 2000).Select(i => id(DropItemManager.Instance.DropProp(Vector3.zero))).ToArray();
                // Table rows run from 1 up to GetDataRow() inclusive.
                for (int row = 1; row <= RandomPropData.Instance.GetDataRow(); row++)
                {
                    // Each row's expected count is 2000 × its rate. For a rate of 0.25 that gives
                    // 500, accepted from 400 to 600.
                    float expected = 2000 * RandomPropData.Instance.GetItemRate(row);
                    Assert.InRange(props.Count(p => p == RandomPropData.Instance.GetItemId(row)), expected - 100, expected + 100);
                }
                // Two hundred reward drops with the flag set to true.
                Assert.DoesNotContain(RewardData.Instance.GetItemId(1), Enumerable.Range(0, 200).Select(i => id(DropItemManager.Instance.DropReward(Vector3.zero, true))));
            }
        }
    }
}

/*
 * Plays whole runs through the Game harness. Each test boots a fresh game inside a using block,
 * feeds Run text commands (click, key, swipe, wait, show) and asserts on the returned screen dump
 * and on game singletons. Runner reads the runner's position back out of a show dump, so the lane,
 * height and distance checks all rest on it.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests
{
    // A run: started from the main screen, steered, paused and ended.
    public class RunTests
    {
        /// <summary>
        /// Three Number lookups on the same "runner: position (" line each skip one more signed
        /// decimal and its ", ", so they read x, y and z in turn; [-\d.]+ has no room for an
        /// exponent, so each component must print as a plain decimal.
        /// </summary>
        private static Vector3 Runner(string screen)
        {
            return new Vector3(Game.Number(screen, @"runner: position \("), Game.Number(screen, @"runner: position \([-\d.]+, "),
                Game.Number(screen, @"runner: position \([-\d.]+, [-\d.]+, "));
        }

        [Fact]
        public void ARunScoresCollectsCoinsAndStreamsTheTrack()
        {
            using (Game game = new Game().Boot())
            {
                // Clicking StartBtn and waiting 3 s lets the run begin before the first dump is
                // taken.
                string screen = game.Run("click StartBtn\nwait 3\nshow");

                Assert.Contains("panel: GameUIPanel", screen);
                // A score above 0 after only 3 s shows that scoring starts with the run.
                Assert.True(Game.Number(screen, "GameUIPanel/Score: ") > 0);
                Assert.Contains("state Run", screen);

                screen = game.Run("wait 20\nshow");

                Assert.True(Game.Number(screen, "GameUIPanel/Energy: ") > 0);
                // The bound is 23.5 + 3 × 43.8 = 154.9, so after about 23 s of waiting in all the
                // runner must be past z = 154.9.
                Assert.True(Runner(screen).z > 23.5f + 3 * 43.8f);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void KeysAndSwipesChangeLaneJumpAndRoll()
        {
            using (Game game = new Game().Boot())
            {
                game.Run("click StartBtn\nwait 3");

                string screen = game.Run("key LeftArrow\nwait 0.5\nshow");
                // The exact match with -1.8 shows that one LeftArrow from the middle lane settles
                // on the lane's x within 0.5 s.
                Assert.Equal(-1.8f, Runner(screen).x);
                Assert.Contains("lane Left state Run", screen);
                game.Run("key RightArrow\nwait 0.5");
                // RightArrow first returns the runner to the middle, so this swipe must make the
                // same single step to -1.8 that the key made.
                Assert.Equal(-1.8f, Runner(game.Run("swipe left\nwait 0.5\nshow")).x);
                Assert.Contains("state Jump", game.Run("key UpArrow\nwait 0.2\nshow"));
                screen = game.Run("wait 1.5\nshow");
                // The precision of 1 compares the heights to one decimal place, so a landing near
                // y = 0 is enough.
                Assert.Equal(0f, Runner(screen).y, 1);
                Assert.Contains("state Run", screen);
                Assert.Contains("state Roll", game.Run("key DownArrow\nwait 0.2\nshow"));
                Assert.Contains("state Run", game.Run("wait 1.5\nshow"));

                // A lock right after a key takes no further moves until it ends.
                game.Run("key RightArrow");
                PlayerController.Instance.playerInputController.LockInput();
                // The runner starts this step in the left lane at -1.8, so an x of 0 means the
                // RightArrow given before the lock was still taken and carried it to the middle.
                Assert.Equal(0f, Runner(game.Run("wait 1.5\nshow")).x);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void TheLanesEndAtTheEdges()
        {
            using (Game game = new Game().Boot())
            {
                game.Run("click StartBtn\nwait 3");

                // From the middle, the second LeftArrow meets the edge and leaves x at -1.8.
                Assert.Equal(-1.8f, Runner(game.Run("key LeftArrow\nwait 0.5\nkey LeftArrow\nwait 0.5\nshow")).x);
                // From -1.8, two rights reach 1.8 and the third is ignored at that edge.
                Assert.Equal(1.8f, Runner(game.Run("key RightArrow\nwait 0.5\nkey RightArrow\nwait 0.5\nkey RightArrow\nwait 0.5\nshow")).x);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void PauseShowsTheTaskResumesAndEndsOnTheResult()
        {
            using (Game game = new Game().Boot())
            {
                game.Run("click StartBtn\nwait 8");

                string paused = game.Run("click PauseBtn\nwait 2\nshow");
                Assert.Contains("panel: PausePanel", paused);
                Assert.Matches(@"PausePanel/TaskDetail/Progress: \d+/\d+", paused);
                // The z is equal 2 s later, so the run is frozen while paused.
                Assert.Equal(Runner(paused).z, Runner(game.Run("wait 2\nshow")).z);

                // After the resume, z moves past the paused value.
                Assert.True(Runner(game.Run("click PauseResumeBtn\nwait 2\nshow")).z > Runner(paused).z);

                string run = game.Run("click PauseBtn\nwait 1\nshow");
                string result = game.Run("click PauseQuitBtn\nwait 2\nshow");
                Assert.Contains("panel: GameEndingScorePanel", result);
                // The dump taken in the pause is compared with the result panel, so quitting from
                // the pause neither adds nor loses score.
                Assert.Equal(Game.Number(run, "GameUIPanel/Score: "), Game.Number(result, "GameEndingScorePanel/Score: "));
                // The result panel writes its energy after a "+" and optional spaces, which the
                // pattern skips.
                Assert.Equal(Game.Number(run, "GameUIPanel/Energy: "), Game.Number(result, @"GameEndingScorePanel/Energy: \+ *"));

                Assert.Equal(PlayerData.Instance.GetScoreMultiple(), GameData.Instance.ScoreMultiple);

                Assert.Contains("panel: MaininterfacePanel", game.Run("click EndingCloseBtn\nwait 2\nshow"));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void TheSceneChosenOnTheMainScreenIsTheRunsScene()
        {
            using (Game game = new Game().Boot())
            {
                PlayerData.Instance.SetPropNum(PropType.Crystal, 50);
                // The crystals are set before the clicks that move right and unlock a scene and
                // then start the run.
                game.Run("click RightBtn\nwait 1\nclick UnlockBtn\nwait 1\nclick StartBtn\nwait 3");

                Assert.Equal(2, PlayerData.Instance.GetSelectScene());
                // The saved selection 2 and the fog's City2 scene show the run took the chosen
                // scene.
                Assert.Equal(SceneType.City2, FogController.Instance.curFogSceneType);
                Assert.Equal(0, game.Errors);
            }
        }

        // Each section is drawn from the rows keyed "<Scene>_<Speed>_<HasCheckPoint>": the speed goes up after
        // 1, 2 and 2 sections and stays at Four, the check points follow Section Setting Data's conditions.
        [Fact]
        public void SectionsFollowTheSceneSpeedAndCheckPointKey()
        {
            using (Game game = new Game().Boot())
            {
                // Nine keys are expected, so StartRun must place one section before the eight made
                // here.
                CreateSectionManager.Instance.StartRun(SceneType.City3);
                for (int i = 0; i < 8; i++)
                {
                    CreateSectionManager.Instance.CreateNextSection(Vector3.zero);
                }

                // The private "id" field is read by reflection to look up each section's row in
                // SectionData.
                FieldInfo row = typeof(Section).GetField("id", BindingFlags.NonPublic | BindingFlags.Instance);
                SectionData data = SectionData.Instance;
                // GetComponentsInChildren returns children in hierarchy order, which the
                // positional asserts rely on.
                string[] keys = CreateSectionManager.Instance.GetComponentsInChildren<Section>().Select(s => (int)row.GetValue(s))
                    .Select(id => data.GetStartSceneType(id) + "_" + data.GetSpeedType(id) + "_" + data.GetHasCheckPoint(id)).ToArray();
                Assert.Equal("City3_One_True", keys[0]);
                // The scene is checked on the first key only; the rest are cut after their first
                // "_", so "City3_One_True" becomes "One_True". Check points fall on sections 1, 3,
                // 5 and 8.
                Assert.Equal(new[] { "One_True", "Two_False", "Two_True", "Three_False", "Three_True", "Four_False", "Four_False", "Four_True", "Four_False" },
                    keys.Select(k => k.Substring(k.IndexOf('_') + 1)));
            }
        }
    }
}

/*
 * Boots the game through the Game harness and checks the text dump of the main screen. The second
 * test sets a score record, quits, and boots the same Game again, expecting the record to be read
 * back from the save file. Both tests require the harness's error count to stay at zero.
 */
using System.IO;
using Xunit;

namespace GameTests
{
    public class BootTests
    {
        [Fact]
        public void TheGameBootsToTheMainScreen()
        {
            using (Game game = new Game().Boot())
            {
                string screen = game.Run("show");

                Assert.Contains("panel: MaininterfacePanel", screen);
                Assert.Contains("MaininterfacePanel/Head/Multiple: X1", screen);
                Assert.Contains("BottomPartsPanel", screen);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void TheSaveSurvivesQuitAndASecondBoot()
        {
            using (Game game = new Game().Boot())
            {
                PlayerData.Instance.SetScoreHistoryRecord(4321);
                game.Run("quit");
                Assert.True(File.Exists(game.SaveFile));

                // A second Boot on the same Game must start from the save file written by the
                // quit, not from the record held in memory.
                game.Boot();

                Assert.Contains("MaininterfacePanel/Head/Record: 4321", game.Run("show"));
                Assert.Equal(0, game.Errors);
            }
        }
    }
}

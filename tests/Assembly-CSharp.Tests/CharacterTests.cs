/*
 * Works the character screen through scripted clicks: browsing left and right, selecting, and
 * upgrading each character's props. The results are read from the screen dump and straight from
 * the save file's JSON text. Character unlocks are granted by calling UnlockCharacterByBuildUnit
 * directly. Prop levels and costs are read from PropUpgradeData and ModelData, so the expected
 * numbers follow the shipped tables instead of fixed values.
 */
using System.IO;
using Xunit;

namespace GameTests
{
    // The character screen: browse, select, and upgrade each character's props.
    public class CharacterTests
    {
        [Fact]
        public void BrowsingShowsLockedTipsAndTheSelectedCharacterRunsNext()
        {
            using (Game game = new Game().Boot())
            {
                // Building unit 2's character is unlocked, so browsing has more than one
                // selectable character.
                CharacterDetailPanel.Instance.UnlockCharacterByBuildUnit(2);
                game.Run("click CharacterBtn\nwait 1");

                // One step left from the first character shows a locked one. Its tip names the
                // unlock condition and its select button is inactive, so clicking it reports no
                // active object.
                string locked = game.Run("click CharacterLeftBtn\nshow");
                Assert.Contains("CharacterDetailPanel/Name: 大力", locked);
                Assert.Contains("UnlockCharacterBtn/Tip: 解锁第5个场景的建筑后获得", locked);
                Assert.Contains("no active object SelectBtn", game.Run("click SelectBtn"));

                Assert.Contains("CharacterDetailPanel/Name: 小红", game.Run("click CharacterRightBtn\nclick CharacterRightBtn\nshow"));
                // After selecting, closing the panel and starting a run, the saved model is 201
                // and the player's animator object is named for Role2.
                game.Run("click SelectBtn\nclick CharacterCloseBtn\nwait 1\nclick StartBtn\nwait 3");

                Assert.Contains("\"SelectedModel\":201", File.ReadAllText(game.SaveFile));
                Assert.StartsWith("Role2", PlayerController.Instance.GetComponentInChildren<AnimatorManager>().name);
                Assert.Equal(0, game.Errors);
            }
        }

        // A character unlocked twice (level 2) and not selected can be selected.
        [Fact]
        public void ACharacterAboveLevelOneCanBeSelected()
        {
            using (Game game = new Game().Boot())
            {
                // A second unlock of the same character raises it to level 2, and the saved model
                // id becomes 202 instead of 201.
                CharacterDetailPanel.Instance.UnlockCharacterByBuildUnit(2);
                CharacterDetailPanel.Instance.UnlockCharacterByBuildUnit(2);

                game.Run("click CharacterBtn\nwait 1\nclick CharacterRightBtn\nclick SelectBtn");
                Assert.Contains("\"SelectedModel\":202", File.ReadAllText(game.SaveFile));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void AnUpgradePaysItsPropsAndSavesTheLevel()
        {
            using (Game game = new Game().Boot())
            {
                PlayerData.Instance.SetPropNum(PropType.Shield, 5);
                // With 5 Shield, one upgrade of the second prop leaves 4. That single upgrade cost
                // 1 Shield.
                string screen = game.Run("click CharacterBtn\nwait 1\nclick Props/Prop2/UpgradeBtn\nshow");

                Assert.Contains("Props/Prop2/Count: 4个", screen);
                string save = File.ReadAllText(game.SaveFile);
                // The character's entry in the save keeps its four prop levels joined by |. After
                // the upgrade the second level reads 1.
                Assert.Contains("\"1\":\"0|1|0|0\"", save);
                Assert.Contains("\"Shield\":4", save);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void AnUpgradeCostsBasePlusAdditionTimesLevelAndAShortageOpensItsPanel()
        {
            using (Game game = new Game().Boot())
            {
                PlayerData.Instance.SetPropNum(PropType.Magnet, 4);
                // The first prop starts at level 2, so the shown cost is base + addition * 2.
                PlayerData.Instance.SetCharacterPopLevel(101, 0, 2);
                int baseCost = PropUpgradeData.Instance.GetUpgradeCostBaseValue(1), addition = PropUpgradeData.Instance.GetUpgradeCostAdditionValue(1);

                string screen = game.Run("click CharacterBtn\nwait 1\nshow");
                Assert.Contains("Props/Prop1/UpgradeBtn/Cost: " + (baseCost + addition * 2), screen);

                // The first click pays that cost and reaches level 3, leaving 4 - (base + addition
                // * 2) Magnet. The second click needs base + addition * 3. For example, with base
                // 1 and addition 1 it costs 3 and leaves 1, then needs 4, so the panel shows 3
                // missing.
                screen = game.Run("click Props/Prop1/UpgradeBtn\nclick Props/Prop1/UpgradeBtn\nshow");
                int left = 4 - (baseCost + addition * 2);
                Assert.Contains("panel: PropNotEnoughPanel", screen);
                Assert.Contains("PropNotEnoughPanel/Count: " + (baseCost + addition * 3 - left), screen);
                // The failed second click leaves the level at 3.
                Assert.Equal(3, PlayerData.Instance.GetCharacterPopLevel(101, 0));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void AtTheCharactersMaxLevelThePropCannotBeUpgraded()
        {
            using (Game game = new Game().Boot())
            {
                // At the max level from ModelData the fourth prop's upgrade button is inactive.
                PlayerData.Instance.SetCharacterPopLevel(101, 3, ModelData.Instance.GetPropMaxLevel(101, 3));

                Assert.Contains("no active object Props/Prop4/UpgradeBtn", game.Run("click CharacterBtn\nwait 1\nclick Props/Prop4/UpgradeBtn"));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void AnUpgradedMagnetLastsLongerInTheNextRun()
        {
            using (Game game = new Game().Boot())
            {
                PlayerData.Instance.SetPropNum(PropType.Magnet, 1);
                // One Magnet pays the first upgrade from level 0, and the run started after
                // closing the panel must use the new level.
                game.Run("click CharacterBtn\nwait 1\nclick Props/Prop1/UpgradeBtn\nclick CharacterCloseBtn\nwait 1\nclick StartBtn\nwait 1");

                Assert.True(GameData.Instance.IsRunning);
                // At level 1 the run's magnet time is the base time plus one addition.
                Assert.Equal(PropUpgradeData.Instance.GetTimeBaseValue(1) + PropUpgradeData.Instance.GetTimeAdditionValue(1), GameData.Instance.magnetTime);
                Assert.True(GameData.Instance.magnetTime > PropUpgradeData.Instance.GetTimeBaseValue(1));
                Assert.Equal(0, game.Errors);
            }
        }
    }
}

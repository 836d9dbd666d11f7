/*
 * Tests that PlayerData creates a save file when built, writes changed values and reads them back
 * in a fresh instance, and that a partial save keeps its values while absent keys come from the
 * defaults. They also check that ModelData reads its table through ResourcesManager. xUnit builds
 * a new class instance, and so a new Game, for each test.
 */
using System;
using System.IO;
using Xunit;

namespace GameTests
{
    // The JSON stores and the tables, as the game reads and writes them.
    public class StoreTests : IDisposable
    {
        // Its save folder only: the stores are read without a boot.
        private readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        [Fact]
        public void PlayerDataIsCopiedSavedAndReadBack()
        {
            PlayerData data = new PlayerData();
            Assert.True(File.Exists(game.SaveFile));
            Assert.IsType<int>(data.GetProperty("Score", "HistoryRecord"));
            Assert.IsType<bool>(data.GetProperty("PlayerState", "IsNewPlayer"));

            data.SetScoreHistoryRecord(1234);
            data.SetIsNewPlayer(false);
            data.SaveData();

            // A second instance has to read from disk, which proves SaveData wrote the values;
            // scene state was never set.
            PlayerData again = new PlayerData();
            Assert.Equal(1234, again.GetScoreHistoryRecord());
            Assert.False(again.GetIsNewPlayer());
            Assert.Equal(new[] { 1, 0, 0, 0, 0 }, again.GetSceneState());
        }

        [Fact]
        public void ASaveMissingNewKeysGetsThemFromTheDefault()
        {
            // The folder must exist before WriteAllText, so the partial save is in place before
            // PlayerData reads it.
            Directory.CreateDirectory(game.SaveFolder);
            File.WriteAllText(game.SaveFile, "{\"Score\":{\"HistoryRecord\":77,\"Multiple\":3}}");

            PlayerData data = new PlayerData();

            Assert.Equal(77, data.GetScoreHistoryRecord());
            Assert.Equal(3, data.GetScoreMultiple());
            // SelectedModel is absent from the written JSON, so 101 comes from the default.
            Assert.Equal(101, data.GetSelectedModel());
        }

        [Fact]
        public void TablesAreReadThroughGetConfigData()
        {
            string text = BundleHotFix.ResourcesManager.Instance.GetConfigData("ModelData");
            Assert.Contains("PrefabName", text);

            ModelData models = new ModelData();
            Assert.Equal(5, models.GetDataRow());
            Assert.False(string.IsNullOrEmpty(models.GetPrefabName(301)));
            // IDs 301 and 305 are expected to share one prefab name.
            Assert.Equal(models.GetPrefabName(301), models.GetPrefabName(305));
            // The PropMaxLevel cell of row 1 splits on '|' into four ints.
            Assert.Equal(4, ConvertTool.StringToAnyTypeArray<int>(models.GetProperty("PropMaxLevel", 1), '|').Length);
        }
    }
}

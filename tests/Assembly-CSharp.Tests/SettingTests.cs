/*
 * Drives the settings panel, the Escape key and quitting through Game.Run. The tests check the
 * live singletons and the save file on disk. Setting cuts the save text down to the part from its
 * "Setting" key on, so asserts on a volume or a level match only there. Some tests quit and then
 * Boot again on the same Game, so a value has to survive the reload from the save.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests
{
    // The settings panel (language, sound and music, quality), the back key and quitting.
    public class SettingTests
    {
        private static string Setting(Game game)
        {
            string save = File.ReadAllText(game.SaveFile);
            // IndexOf returns -1 when the key is absent, and Substring(-1) then throws, so a save
            // without the section fails the test.
            return save.Substring(save.IndexOf("\"Setting\""));
        }

        [Fact]
        public void TheLanguageSwitchesEveryTextAndIsKeptAcrossAQuit()
        {
            using (Game game = new Game().Boot())
            {
                Assert.Contains("StartBtn/Label: 开始", game.Run("show"));
                // EnglishBtn retitles the open settings panel at once, with no wait before the
                // dump.
                Assert.Contains("SettingPanel/Title: Settings", game.Run("click SettingBtn\nwait 1\nclick EnglishBtn\nshow"));
                Assert.Equal(0, game.Errors);
                game.Run("quit");

                // Booting the same Game again reloads from the save written by the quit.
                game.Boot();

                string screen = game.Run("show");
                Assert.Contains("RecordLabel: Best", screen);
                Assert.Contains("StartBtn/Label: Start", screen);
                // ChineseBtn switches back, so the test leaves the language as it found it.
                Assert.Contains("SettingPanel/Title: 设置", game.Run("click SettingBtn\nwait 1\nclick ChineseBtn\nshow"));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void SoundAndMusicTogglesSetTheVolumesAndCloseSaves()
        {
            using (Game game = new Game().Boot())
            {
                game.Run("click SettingBtn\nwait 1\nclick SoundToggle\nclick MusicToggle\nclick SettingCloseBtn\nwait 1");
                // The toggles store 0.001 rather than 0 when off, and the values are only written
                // to the save once the panel is closed.
                Assert.Contains("\"SoundVolume\":0.001,\"MusicVolume\":0.001", Setting(game));

                game.Run("click SettingBtn\nwait 1\nclick SoundToggle\nclick MusicToggle\nclick SettingCloseBtn\nwait 1");
                // A second toggle of each restores 100 in the save and on the live AudioManager.
                Assert.Contains("\"SoundVolume\":100,\"MusicVolume\":100", Setting(game));
                Assert.Equal(100, AudioManager.Instance.SoundVolume);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void QualityTurnsTheGlowOffOnLowAndOnOnHigh()
        {
            using (Game game = new Game().Boot())
            {
                game.Run("click SettingBtn\nwait 1\nclick LowToggle\nclick SettingCloseBtn\nwait 1");
                // Low turns the glow off on the live shader.
                Assert.False(GlowEffectControl.Instance.shaderGlow.TurnOnEffect);
                Assert.Contains("\"QualityLevel\":\"Low\"", Setting(game));

                // One quality toggle is on at a time: High turns Low off.
                game.Run("click SettingBtn\nwait 1\nclick HighToggle\nclick SettingCloseBtn\nwait 1");
                Assert.True(GlowEffectControl.Instance.shaderGlow.TurnOnEffect);
                // The save holds a single QualityLevel, so "High" replaces "Low".
                Assert.Contains("\"QualityLevel\":\"High\"", Setting(game));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void ARunTakesItsFogAndFarClipFromTheQuality()
        {
            using (Game game = new Game().Boot())
            {
                game.Run("click SettingBtn\nwait 1\nclick LowToggle\nclick SettingCloseBtn\nwait 1\nclick StartBtn\nwait 8");

                Assert.True(RenderSettings.fog);
                // Low quality sets fog on, with an end at 90 and a camera far clip of 120, once
                // the run has started.
                Assert.Equal(90, RenderSettings.fogEndDistance);
                Assert.Equal(120, PlayerCamera.Instance.playerCamera.farClipPlane);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void TheBackKeyClosesPausesLeavesTheResultAndQuitsSaving()
        {
            using (Game game = new Game().Boot())
            {
                // Escape closes the settings panel and returns to the main panel.
                Assert.Contains("panel: MaininterfacePanel", game.Run("click SettingBtn\nwait 1\nclick EnglishBtn\nkey Escape\nwait 1\nshow"));
                game.Run("key A\nwait 1");
                // A key with no binding leaves the energy at 0.
                Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Energy));
                Assert.Contains("panel: PausePanel", game.Run("click StartBtn\nwait 3\nkey Escape\nwait 1\nshow"));
                Assert.Contains("panel: GameEndingScorePanel", game.Run("click PauseQuitBtn\nwait 2\nshow"));
                // Escape on the result panel goes back to the main panel, and the asserts below
                // show it requests no quit.
                Assert.Contains("panel: MaininterfacePanel", game.Run("key Escape\nwait 2\nshow"));
                Assert.False(EngineLoop.QuitRequested);

                game.Run("key Escape");

                // Only Escape on the main panel itself sets QuitRequested. The save then holds the
                // English language chosen earlier, so quitting writes the save.
                Assert.True(EngineLoop.QuitRequested);
                Assert.Contains("\"LanguageType\":\"English\"", Setting(game));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void AnotherChannelAsksBeforeQuitting()
        {
            using (Game game = new Game().Boot())
            {
                // With another channel type, Escape opens a confirmation panel instead of
                // quitting.
                PlatformSetting.Instance.ChannelType = ChannelType.Other;

                Assert.Contains("panel: QuitGamePanel", game.Run("key Escape\nwait 1\nshow"));
                Assert.Contains("panel: MaininterfacePanel", game.Run("click CancelBtn\nwait 1\nshow"));
                // CancelBtn returns to the main panel without a quit request; SureBtn then
                // requests it.
                Assert.False(EngineLoop.QuitRequested);
                game.Run("key Escape\nwait 1\nclick SureBtn");
                Assert.True(EngineLoop.QuitRequested);
                Assert.Equal(0, game.Errors);
            }
        }
    }
}

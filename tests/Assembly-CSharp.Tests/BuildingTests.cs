/*
 * Drives the building screens with scripted clicks and waits, and checks three things: the screen
 * dump, the live PlayerData, and a new PlayerData read back from the save. ClickUpgrade does not
 * use a text command: it clicks one unit's upgrade button in building 1's detail panel by index,
 * then advances one frame. The tests cover switching buildings, unlocking building 2 for crystals,
 * paid unit upgrades and their multiplier, the shortage panel, the double-tap skip, and unlocking
 * the next building when the last unit reaches level five.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace GameTests
{
    // Buildings and scenes: switch, unlock, upgrade units (Effect3, Effect1, Effect2 on units 0, 1, 2), skip, unlock the next.
    public class BuildingTests
    {
        // Clicks the upgrade button of a unit of building 1 in the open building detail, as the start's click does.
        private static void ClickUpgrade(int unit)
        {
            // Children of buildItemParentArray[0] are building 1's unit items in unit order, so
            // the unit index picks which upgrade button is pressed.
            EventSystem.Click(BuildingDetailPanel.Instance.buildItemParentArray[0].GetChild(unit).Find("UpgradeBtn").gameObject);
            // One frame lets the click's handlers run before the next scripted command.
            EngineLoop.Frame();
        }

        [Fact]
        public void SwitchingShowsTheLockedBuildingThenBringsBackTheBarAndItsTip()
        {
            using (Game game = new Game().Boot())
            {
                // 100 Energy is one more than the 99 that leaves the first upgrade one short in
                // the shortage test. That makes an upgrade affordable, so the building button's
                // tip is expected once the bar is back.
                PlayerData.Instance.AddPropNum(PropType.Energy, 100);
                string right = game.Run("click RightBtn\nwait 2\nshow");
                string left = game.Run("click LeftBtn\nwait 2\nshow");

                // To the right is building 2, still locked: its unlock view is shown and the start
                // button is gone until the player goes back left.
                Assert.Contains("UnlockBuild/Name: 第2座建筑", right);
                Assert.DoesNotContain("StartBtn", right);
                Assert.DoesNotContain("UnlockBuild", left);
                Assert.Contains("BuildingBtn/Tip: !", left);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void UnlockingABuildingTakesItsCostAndTheRunStartsInItsScene()
        {
            using (Game game = new Game().Boot())
            {
                // 49 crystals is too few, so the unlock opens the shop and the unlock state stays
                // at building 1 only.
                PlayerData.Instance.AddPropNum(PropType.Crystal, 49);
                Assert.Contains("panel: ShopPanel", game.Run("click RightBtn\nwait 2\nclick UnlockBtn\nshow"));
                Assert.Equal(new[] { 1, 0, 0, 0, 0 }, PlayerData.Instance.GetBuildUnitUnlockState());

                // 49 + 11 = 60 crystals. The saved 10 afterwards means the unlock took 50.
                PlayerData.Instance.AddPropNum(PropType.Crystal, 11);
                game.Run("click UnlockBtn\nwait 2\nclick StartBtn\nwait 2");

                // A new PlayerData reads the save file, so these checks prove the unlock and the
                // scene choice were written out, not only held in memory.
                PlayerData saved = new PlayerData();
                Assert.Equal(10, saved.GetPropNum(PropType.Crystal));
                Assert.Equal(new[] { 1, 1, 0, 0, 0 }, saved.GetBuildUnitUnlockState());
                Assert.Equal(new[] { 1, 1, 0, 0, 0 }, saved.GetSceneState());
                Assert.Equal(201, saved.GetCharacterState()[1]);
                Assert.Equal(2, saved.GetSelectScene());
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void UpgradingAUnitPaysTheNextLevelsCostRaisesTheMultiplierAndCanBeRepeated()
        {
            using (Game game = new Game().Boot())
            {
                // Four upgrades follow (units 1 and 2, twice each). The saved totals afterwards,
                // 700 Energy and 70 Crystal, mean they cost 300 Energy and 30 Crystal together.
                PlayerData.Instance.AddPropNum(PropType.Energy, 1000);
                PlayerData.Instance.AddPropNum(PropType.Crystal, 100);
                for (int unit = 1; unit <= 2; unit++)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        game.Run("click BuildingBtn\nwait 1");
                        ClickUpgrade(unit);
                        game.Run("wait 8");
                        // After each 8-second wait the upgrade effect must have finished and
                        // returned to the main panel, before the next BuildingBtn click.
                        Assert.Equal(PanelType.MaininterfacePanel, UIManager.Instance.CurrentPanelType);
                    }
                }
                string screen = game.Run("wait 2\nshow");

                PlayerData saved = new PlayerData();
                Assert.Equal(700, saved.GetPropNum(PropType.Energy));
                Assert.Equal(70, saved.GetPropNum(PropType.Crystal));
                // Each value reads 1000 + unit * 10 + level. Two upgrades each move unit 1 from
                // 1010 to 1012 and unit 2 from 1020 to 1022, while unit 0 stays at 1000.
                Assert.Equal(new[] { 1000, 1012, 1022 }, saved.GetBuildingUnitItemState(1));
                // The multiplier starts at X1 on a fresh boot and ends at 5 after four upgrades: 1
                // + 4 = 5.
                Assert.Equal(5, saved.GetScoreMultiple());
                Assert.Equal(new[] { 1, 0, 0, 0, 0 }, saved.GetBuildUnitUnlockState());
                Assert.Contains("Head/Multiple: X5", screen);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void AnUpgradeWithoutEnoughOpensTheShortagePanelAndTakesNothing()
        {
            using (Game game = new Game().Boot())
            {
                // 99 Energy is one short of the first upgrade, so the shortage panel shows a count
                // of 1.
                PlayerData.Instance.AddPropNum(PropType.Energy, 99);
                string screen = game.Run("click BuildingBtn\nwait 1\nclick UpgradeBtn\nwait 1\nshow");

                Assert.Contains("panel: PropNotEnoughPanel", screen);
                Assert.Contains("PropNotEnoughPanel/Count: 1", screen);
                Assert.Equal(99, PlayerData.Instance.GetPropNum(PropType.Energy));
                // All three units still read level 0, so nothing was spent or raised.
                Assert.Equal(new[] { 1000, 1010, 1020 }, PlayerData.Instance.GetBuildingUnitItemState(1));
            }
        }

        // Each unit's effect ends its upgrade on the skip.
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void ADoubleTapSkipsTheUpgradeAndASingleTapDoesNot(int unit)
        {
            using (Game game = new Game().Boot())
            {
                PlayerData.Instance.AddPropNum(PropType.Energy, 1000);
                PlayerData.Instance.AddPropNum(PropType.Crystal, 100);
                game.Run("click BuildingBtn\nwait 1");
                ClickUpgrade(unit);
                // One tap on SkipMask, then a full second's wait, still leaves the detail panel
                // up: a single tap must not skip.
                game.Run("click SkipMask\nwait 1");
                Assert.Equal(PanelType.BuildingDetailPanel, UIManager.Instance.CurrentPanelType);

                // Two taps with no wait between them count as a double tap. Within half a second
                // the upgrade is over and the main panel is back.
                game.Run("click SkipMask\nclick SkipMask\nwait 0.5");

                Assert.Equal(PanelType.MaininterfacePanel, UIManager.Instance.CurrentPanelType);
                // The unit's L1 part is active and the saved level is 1. For unit 2 that is 1000 +
                // 2 * 10 + 1 = 1021.
                Assert.True(BuildingUpgrade3DController.Instance.BuildingGroupListContainer.GetChild(0).Find("Unit" + unit + "/L1").gameObject.activeSelf);
                Assert.Equal(1000 + unit * 10 + 1, new PlayerData().GetBuildingUnitItemState(1)[unit]);
                Assert.Equal(0, game.Errors);
            }
        }

        // Unit 0's effect (Effect3) hides the glow meshes named light while it plays; the skip brings them back.
        [Fact]
        public void SkippingAnUpgradeBringsBackItsLightMeshes()
        {
            using (Game game = new Game().Boot())
            {
                PlayerData.Instance.AddPropNum(PropType.Energy, 1000);
                Transform unit = BuildingUpgrade3DController.Instance.BuildingGroupListContainer.GetChild(0).Find("Unit0");
                Building3DItemUpgradeEffect3 effect = unit.GetComponent<Building3DItemUpgradeEffect3>();
                // The effect swaps these materials on the light meshes. Materials with no shader
                // give it something to swap without loading real assets.
                effect.lightMaterial = new Material((Shader)null);
                effect.lightUpgradeMaterial = new Material((Shader)null);
                // A child named light with a MeshRenderer under L1 is the mesh the effect hides
                // while it plays.
                GameObject light = new GameObject("light");
                light.AddComponent<MeshRenderer>();
                light.transform.SetParent(unit.Find("L1"));
                // The unit's first show part is replaced with one listing L1, and Init runs before
                // it is stored, so the upgrade shows the part holding the injected light.
                BuildingUpgradeShowPart part = new BuildingUpgradeShowPart { upgradeParts = new[] { unit.Find("L1") } };
                part.Init();
                unit.GetComponent<Building3DItemBase>().buildingUpgradeShowParts[0] = part;

                game.Run("click BuildingBtn\nwait 1");
                ClickUpgrade(0);
                // The 3-second wait lands in the middle of the effect, while the light is hidden.
                // The double tap must then restore it.
                game.Run("wait 3\nclick SkipMask\nclick SkipMask\nwait 0.5");

                Assert.Equal(PanelType.MaininterfacePanel, UIManager.Instance.CurrentPanelType);
                Assert.True(light.activeInHierarchy);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void TheLastUnitReachingLevelFiveUnlocksTheNextBuilding()
        {
            using (Game game = new Game().Boot())
            {
                // Units 0 and 1 are at level 5 and unit 2 at level 4, so one more upgrade of unit
                // 2 completes building 1.
                PlayerData.Instance.SetBuildingUnitItemState(1, new[] { 1005, 1015, 1024 });
                PlayerData.Instance.AddPropNum(PropType.Crystal, 50);
                // The state is saved and the game rebooted, so the building screens are built from
                // these levels rather than from the boot's defaults.
                PlayerData.Instance.SaveData();
                game.Boot();
                game.Run("click BuildingBtn\nwait 1");
                ClickUpgrade(2);
                string screen = game.Run("wait 8\nshow");

                PlayerData saved = new PlayerData();
                // Completing the building unlocks building 2 and its scene, gives character 201,
                // and moves the main panel's selection to scene 2.
                Assert.Equal(new[] { 1, 1, 0, 0, 0 }, saved.GetBuildUnitUnlockState());
                Assert.Equal(new[] { 1, 1, 0, 0, 0 }, saved.GetSceneState());
                Assert.Equal(201, saved.GetCharacterState()[1]);
                Assert.Equal(2, MaininterfacePanel.Instance.SelectSceneIndex);
                Assert.DoesNotContain("UnlockBuild", screen);
                Assert.Equal(0, game.Errors);
            }
        }
    }
}

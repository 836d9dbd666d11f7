/*
 * Tests the shop, the gift packs and the prop-shortage panel, with payment going through
 * PayBuildPayManage.Instance. Paying swaps in PayingBilling, which records the pay code and
 * reports success at once. xUnit makes a new instance for each test and calls Dispose after it,
 * which puts back a plain PayBuildPayManage so a paying billing never reaches the next test.
 * ShopRows opens the shop from the treasure screen and counts the row titles in the dump.
 */
using System;
using System.Text.RegularExpressions;
using PayBuild;
using Xunit;

namespace GameTests
{
    // The shop, the gift packs through the billing module, and the prop-shortage panel.
    public class ShopTests : IDisposable
    {
        // A billing service that pays whatever is asked.
        private class PayingBilling : PayBuildPayManage
        {
            /// <summary>
            /// Holds 0 until Pay is called, so a test can tell which pack was charged.
            /// </summary>
            public int PaidCode;

            public override void Pay(int payCode, Action<string> callback)
            {
                PaidCode = payCode;
                // The callback runs inside Pay, so the purchase finishes in the same frame as the
                // click.
                callback("Success");
            }
        }

        private static PayingBilling Paying()
        {
            PayingBilling billing = new PayingBilling();
            PayBuildPayManage.Instance = billing;
            return billing;
        }

        // Back to the billing that never pays, after a test that put a paying one.
        public void Dispose()
        {
            PayBuildPayManage.Instance = new PayBuildPayManage();
        }

        private static int ShopRows(Game game)
        {
            // Each row prints one "ShopItem/Title: " line, so the match count is the row count.
            return Regex.Matches(game.Run("click TreasureBtn\nclick ShopBtn\nwait 1\nshow"), "ShopItem/Title: ").Count;
        }

        [Fact]
        public void TheShopListsNineRowsAndAnUnpaidPackGrantsNothing()
        {
            using (Game game = new Game().Boot())
            {
                Assert.Equal(9, ShopRows(game));
                string screen = game.Run("click ShopItem\nwait 1\nshow");
                Assert.Contains("ShopSecondSurePanel/Title: 购买18把钥匙", screen);
                Assert.Contains("ShopSecondSurePanel/Prop1/Count: X18", screen);
                Assert.Contains("ShopSecondSurePanel/SureBtn/Text: 2元购买", screen);

                // Under the billing that never pays, the confirm panel stays open and the keys
                // stay at 0.
                Assert.Contains("panel: ShopSecondSurePanel", game.Run("click ShopSecondSurePanel/SureBtn\nwait 1\nshow"));
                Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Key));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void APaidPackGrantsItsContentAndSavesIt()
        {
            using (Game game = new Game().Boot())
            {
                PayingBilling billing = Paying();
                ShopRows(game);
                // A paid confirm closes back to the shop panel.
                Assert.Contains("panel: ShopPanel", game.Run("click ShopItem\nwait 1\nclick ShopSecondSurePanel/SureBtn\nwait 1\nshow"));
                Assert.Equal((int)PayType.EighteenKey, billing.PaidCode);

                // Booting again reloads from the save, so the 18 keys must have been written to
                // disk.
                game.Boot();
                Assert.Equal(18, PlayerData.Instance.GetPropNum(PropType.Key));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void TheGiftPanelsShowTitlePriceAndContent()
        {
            using (Game game = new Game().Boot())
            {
                string screen = game.Run("click NewPlayerGiftBtn\nwait 1\nshow\nclick NewPlayerGiftPanel/CloseBtn\nwait 1\n"
                    + "click LimitTimeGiftBtn\nwait 1\nshow\nclick LimitTimeGiftPanel/CloseBtn\nwait 1\nclick UpgradeGiftBtn\nwait 1\nshow");
                Assert.Contains("NewPlayerGiftPanel/Title: 新手礼包", screen);
                Assert.Contains("NewPlayerGiftPanel/Prop1/Count: X1000", screen);
                Assert.Contains("NewPlayerGiftPanel/SureBtn/Text: 1元购买", screen);
                Assert.Contains("LimitTimeGiftPanel/SureBtn/Text: 10元购买", screen);
                Assert.Contains("UpgradeGiftPanel/Title: 升级礼包", screen);
                Assert.Contains("UpgradeGiftPanel/Prop3/Count: X5", screen);
                Assert.Equal(0, game.Errors);
            }
        }

        // Bought, the new-player gift leaves the shop at once and on every later boot.
        [Fact]
        public void ThePaidNewPlayerGiftSetsItsFlagAndLeavesTheShop()
        {
            using (Game game = new Game().Boot())
            {
                Paying();
                game.Run("click NewPlayerGiftBtn\nwait 1\nclick NewPlayerGiftPanel/SureBtn\nwait 1");
                Assert.True(PlayerData.Instance.GetNewPlayerGiftState());
                Assert.Equal(1000, PlayerData.Instance.GetPropNum(PropType.Energy));
                // The bought gift drops the shop from 9 rows to 8.
                Assert.Equal(8, ShopRows(game));

                game.Boot();
                // The row stays gone after a reload, because the gift flag is saved.
                Assert.Equal(8, ShopRows(game));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void AnUnaffordableUpgradeIsPaidForByExchangingKeys()
        {
            using (Game game = new Game().Boot())
            {
                PlayerData.Instance.SetPropNum(PropType.Key, 5);
                string screen = game.Run("click BuildingBtn\nwait 1\nclick UpgradeBtn\nwait 1\nshow");
                Assert.Contains("PropNotEnoughPanel/Title: 能量不够", screen);
                Assert.Contains("PropNotEnoughPanel/Count: 100", screen);
                // Per the exchange rule below, 100 energy costs floor(100/40) − floor(100/500) = 2
                // − 0 = 2 keys.
                Assert.Contains("PropNotEnoughPanel/ExchangeBtn/KeyCount: 2", screen);

                game.Run("click ExchangeBtn\nwait 1");
                // The keys drop by that cost, from 5 to 5 − 2 = 3.
                Assert.Equal(3, PlayerData.Instance.GetPropNum(PropType.Key));
                Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Energy));
                // After the exchange, energy is back at 0 and the building unit (1, 0) reads 1001.
                Assert.Equal(1001, PlayerData.Instance.GetBuildingUnitItemState(1, 0));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void TheExchangeTakesOneKeyPer40EnergyLessOnePer500()
        {
            using (Game game = new Game().Boot())
            {
                // Pairs of energy and keys: 1 and 79 both cost 1, 80 costs 2, and 1000 costs 25 −
                // 2 = 23, so a small shortage still costs at least one key.
                foreach (int[] energyKeys in new[] { new[] { 1, 1 }, new[] { 79, 1 }, new[] { 80, 2 }, new[] { 1000, 23 } })
                {
                    PropNotEnoughPanel.Instance.InitData(energyKeys[0], PropType.Energy);
                    Assert.Equal(energyKeys[1].ToString(), PropNotEnoughPanel.Instance.keyCountText.text);
                }
            }
        }

        // Too few keys send the player to the shop; a shortage of anything but energy offers the chest screen.
        [Fact]
        public void TooFewKeysOpenTheShopAndOtherShortagesTheChestScreen()
        {
            using (Game game = new Game().Boot())
            {
                bool called = false;
                // A fresh save has no keys, so the 2 keys needed for 100 energy are missing.
                PropNotEnoughPanel.Instance.InitData(100, PropType.Energy, () => called = true);
                UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
                Assert.Contains("panel: ShopPanel", game.Run("wait 1\nclick ExchangeBtn\nwait 1\nshow"));
                // Going to the shop skips the callback and grants no energy.
                Assert.False(called);
                Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Energy));

                game.Run("click ShopPanel/CloseBtn\nwait 1");
                PropNotEnoughPanel.Instance.InitData(5, PropType.Crystal);
                UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
                // For a crystal shortage the exchange button is hidden, which the harness reports
                // as "no active object".
                Assert.Contains("no active object ExchangeBtn", game.Run("wait 1\nclick ExchangeBtn"));
                Assert.Contains("panel: TreasurePanel", game.Run("click OpenTreasureBtn\nwait 1\nshow"));
                Assert.Equal(0, game.Errors);
            }
        }

        // Closed over the chest screen, the shop leaves the property bar on the chest screen's canvas.
        [Fact]
        public void ClosingTheShopPutsThePropertyBarBackWithTheChestScreen()
        {
            using (Game game = new Game().Boot())
            {
                // Opened over the chest screen, the shop puts the property bar under FourthCanvas.
                Assert.Contains("FourthCanvas/PropertyDisplayPanel/KeyCount", game.Run("click TreasureBtn\nwait 1\nclick ShopBtn\nwait 1\nshow"));
                string screen = game.Run("click ShopPanel/CloseBtn\nwait 1\nshow");
                Assert.Contains("panel: TreasurePanel", screen);
                Assert.Contains("ThirdCanvas/PropertyDisplayPanel/KeyCount", screen);
                Assert.Equal(0, game.Errors);
            }
        }

        // The make-up of a missed daily task lacks keys while the property bar is hidden: it stays hidden after.
        [Fact]
        public void TheShortagePanelBringsBackThePropertyBarOnlyIfItWasShown()
        {
            using (Game game = new Game().Boot())
            {
                // A last daily-task date 36 hours back, saved and then reloaded by Boot, leaves a
                // missed day for the make-up.
                PlayerData.Instance.SetDailyTaskLastDate(DateTime.Now.AddHours(-36).ToString());
                PlayerData.Instance.SaveData();
                game.Boot();

                Assert.Contains("panel: PropNotEnoughPanel", game.Run("click DailyTaskBtn\nwait 1\nclick SureCostBtn\nwait 1\nshow"));
                // The bar was hidden when the shortage panel opened, so closing that panel keeps
                // it hidden.
                Assert.DoesNotContain("PropertyDisplayPanel", game.Run("click PropNotEnoughPanel/CloseBtn\nwait 1\nshow"));
                Assert.Equal(0, game.Errors);
            }
        }
    }
}

/*
 * Tests prestige. With 1e+100 coins seeded, m_UpgradePrestigeBtn opens the prestige panel, and
 * m_UpgradeBtn or m_SuperUpgradeBtn raise prestigeLevel from 1 to 2 at TDPrestigeConfigTable's
 * cost for level 2. The tests check the state a prestige resets, what a restart keeps, the halving
 * done by the super upgrade, the toast shown when coins are short, and that level 13 does not
 * change. PrestigeHandShows looks only at MainGamePanel's direct children for an active HandTip
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PrestigeTests
    {
        /// <summary>
        /// Whether HandTipMgr's hand stands beside the prestige button (the main buttons' hand
        /// goes elsewhere).
        /// </summary>
        private static bool PrestigeHandShows()
        {
            Transform panel = Object.FindObjectOfType<MainGamePanel>().transform;
            // Only direct children are scanned, and a HandTip child counts only when it is active
            // in the hierarchy.
            return Enumerable.Range(0, panel.childCount).Select(panel.GetChild)
                .Any(child => child.name.StartsWith("HandTip") && child.gameObject.activeInHierarchy);
        }

        [Fact]
        public void APrestigeTradesTheCoinsForALevelDiamondsAndABiggerFactor()
        {
            using (var game = new GameHost())
            {
                game.Player.AddCoinNum(1e+100);
                // After eleven seconds with enough coins, the hand tip must be standing beside the
                // prestige button.
                game.Run("wait 11");
                Assert.True(PrestigeHandShows());

                game.Run("click m_UpgradePrestigeBtn");
                game.Run("wait 0.5");
                Assert.Contains("m_CostText: " + StringHelper.MinifyFormat(TDPrestigeConfigTable.GetUpgradeCost(2)), game.Screen());
                game.Run("click m_UpgradeBtn");
                // After a prestige, the level is 2, and coins, diamonds and the offline level are
                // back at their starting values.
                Assert.Equal(2, game.Player.prestigeLevel);
                Assert.Equal(0, game.Player.GetCoinNum());
                Assert.Equal(1, game.Player.offlineTimeLevel);
                Assert.Equal(0, game.Player.GetDiamondNum());

                var cuts = new List<double>();
                // Only sends whose second argument is false are kept. The assertion below treats
                // their first argument as the coins one cut pays.
                TSingleton<EventSystem>.S.Register(EventID.OnShowCoinNum, (key, args) =>
                {
                    if (!(bool)args[1])
                    {
                        cuts.Add((double)args[0]);
                    }
                });
                game.Run("wait 11");
                // The 20 diamonds and ConfirmOneBtnPanel appear during the eleven seconds after
                // the prestige.
                Assert.Equal(20, game.Player.GetDiamondNum());
                Assert.Contains("[ConfirmOneBtnPanel]", game.Screen());
                Assert.NotEmpty(cuts);
                // At prestige level 2, every recorded cut must pay exactly twice the level-1 cut
                // value.
                Assert.All(cuts, coins => Assert.Equal(2 * TDFoodValueTable.GetCutValue(1), coins));
                Assert.False(PrestigeHandShows());
                // A scale of exactly one means the prestige button is no longer being animated.
                Assert.Equal(Vector3.one, GameObject.Find("m_UpgradePrestigeBtn").transform.localScale);
            }
        }

        [Fact]
        public void AStartAgainKeepsTheCoinsThePrestigeLeft()
        {
            using (var game = new GameHost())
            {
                game.Player.AddCoinNum(1e+100);
                game.Run("click m_UpgradePrestigeBtn");
                game.Run("wait 0.5");
                game.Run("click m_UpgradeBtn");
                // The coins left after the prestige are read before the restart and must come back
                // unchanged.
                double coins = game.Player.GetCoinNum();

                game.Restart();

                Assert.Equal(2, game.Player.prestigeLevel);
                Assert.Equal(coins, game.Player.GetCoinNum());
            }
        }

        [Fact]
        public void TheSuperUpgradeKeepsHalfOfWhatIsLeftThroughAnAd()
        {
            using (var game = new GameHost())
            {
                game.Player.AddCoinNum(1e+100);
                double coins = game.Player.GetCoinNum();
                game.Run("click m_UpgradePrestigeBtn");
                game.Run("wait 0.5");
                game.Run("click m_SuperUpgradeBtn");
                game.Run("wait 0.1");

                Assert.Equal(2, game.Player.prestigeLevel);
                // For C coins and a cost K, the player keeps (C - K) / 2. With C = 1e+100, this is
                // about 5e+99, because K is far smaller.
                Assert.Equal((coins - TDPrestigeConfigTable.GetUpgradeCost(2)) / 2, game.Player.GetCoinNum());
            }
        }

        [Fact]
        public void ShortOfCoinsTheTipShowsAndAtTheCapNothingHappens()
        {
            using (var game = new GameHost())
            {
                // Without seeded coins, the upgrade is too expensive and m_UpgradeBtn raises a
                // toast instead.
                game.Run("click m_UpgradePrestigeBtn");
                game.Run("wait 0.5");
                game.Run("click m_UpgradeBtn");
                Assert.Contains("[ToastPanel]", game.Screen());
                // The super upgrade must not raise the level when coins are short either.
                game.Run("click m_SuperUpgradeBtn");
                game.Run("wait 0.5");
                Assert.Equal(1, game.Player.prestigeLevel);
                game.Run("click m_CloseBtn");
                game.Run("wait 2");

                // At level 13, even with 1e+100 coins, neither button changes the level or the
                // coins, and no toast appears.
                game.Player.prestigeLevel = 13;
                game.Player.AddCoinNum(1e+100);
                double coins = game.Player.GetCoinNum();
                game.Run("click m_UpgradePrestigeBtn");
                game.Run("wait 0.5");
                game.Run("click m_UpgradeBtn");
                game.Run("click m_SuperUpgradeBtn");
                game.Run("wait 0.5");

                Assert.Equal(13, game.Player.prestigeLevel);
                Assert.Equal(coins, game.Player.GetCoinNum());
                Assert.DoesNotContain("[ToastPanel]", game.Screen());
            }
        }
    }
}

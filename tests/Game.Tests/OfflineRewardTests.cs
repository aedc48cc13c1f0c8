/*
 * Tests the offline reward: after an absence, a restart or GameHost.Away must open
 * OfflineRewardPanel, and its buttons pay the offered amount once, twice or three times.
 * CappedReward computes the expected amount on its own from the data tables. Claim clicks a
 * button, runs the game for three seconds and returns the coins gained. It subtracts the coins
 * that ordinary cutting earned during that time, so that only the panel's payout is compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OfflineRewardTests
    {
        /// <summary>
        /// The reward of an absence longer than the cap of the player's offline level.
        /// </summary>
        private static double CappedReward(PlayerInfoData player)
        {
            // The table value is multiplied by 60, the same scaling the m_TimeText check applies.
            // For example, a table value of 120 gives a cap of 7200.
            double cap = TDOfflineTimeTable.GetOfflineValue(player.offlineTimeLevel) * 60;
            // Reward = cut value / 1.5 × prestige factor × cap. For example, cut value 3, factor 2
            // and cap 7200 give 3 / 1.5 × 2 × 7200 = 28800.
            return TDFoodValueTable.GetCutValue(player.foodValuelLevel) / 1.5 * TDPrestigeConfigTable.GetFactor(player.prestigeLevel) * cap;
        }

        /// <summary>
        /// Clicks the button and runs until the trail has paid; returns the coins gained besides the cuts;
        /// the trail must log no error.
        /// </summary>
        private static double Claim(GameHost game, string button)
        {
            // Cutting goes on during the three-second wait. Without subtracting these cuts, their
            // coins would be counted as part of the reward.
            var cuts = game.RecordCuts();
            var errors = new List<string>();
            Application.LogCallback onLog = (text, stack, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                {
                    errors.Add(text);
                }
            };
            Application.logMessageReceived += onLog;
            double coins = game.Player.GetCoinNum();
            Assert.True(EngineHost.Click(button));
            game.Run("wait 3");
            // The handler is removed before the assertions, so only errors logged while the claim
            // ran are checked.
            Application.logMessageReceived -= onLog;
            Assert.Empty(errors);
            // A claim must also close the panel, so that a second claim cannot be made from the
            // same panel.
            Assert.DoesNotContain("[OfflineRewardPanel]", game.Screen());
            return game.Player.GetCoinNum() - coins - cuts.Sum();
        }

        [Fact]
        public void AStartAfterLongAwayOffersTheRewardOfTheCapAndClosePaysIt()
        {
            using (var game = new GameHost())
            {
                game.Run("wait 2");
                Assert.DoesNotContain("[OfflineRewardPanel]", game.Screen());
                EngineHost.Quit();
                // Quitting again in Restart saves this older time.
                game.Player.lastPlayTime = (long.Parse(game.Player.lastPlayTime) - 10 * 3600).ToString();
                game.Restart();

                double reward = CappedReward(game.Player);
                string screen = game.Screen();
                Assert.Contains("[OfflineRewardPanel]", screen);
                Assert.Contains("m_MoneyText: " + StringHelper.MinifyFormat(reward), screen);
                Assert.Contains("m_TimeText: " + DateFormatHelper.FormatRemainTime((long)TDOfflineTimeTable.GetOfflineValue(game.Player.offlineTimeLevel) * 60), screen);

                // The amounts are compared to six decimal places, because the payout is a product
                // of floating-point factors.
                Assert.Equal(reward, Claim(game, "m_CloseBtn"), 6);
            }
        }

        [Fact]
        public void TheAdPaysTwiceAndDiamondsThriceOnlyWhenThePlayerHasThem()
        {
            using (var game = new GameHost())
            {
                game.Away(10 * 3600);
                double reward = CappedReward(game.Player);

                Assert.True(EngineHost.Click("m_DiamondRateBtn"));
                // With no diamonds, m_DiamondRateBtn only shows the common_nodiamond text, and the
                // panel stays open for the ad claim.
                Assert.Contains("text m_Text: " + TDLanguageTable.Get("common_nodiamond"), game.Screen());
                Assert.Contains("[OfflineRewardPanel]", game.Screen());
                Assert.Equal(2 * reward, Claim(game, "m_AdRateBtn"), 6);
                Assert.Equal(1, game.Player.totalWatchADCount);

                game.Away(10 * 3600);
                game.Player.AddDiamondNum(100);
                Assert.Equal(3 * reward, Claim(game, "m_DiamondRateBtn"), 6);
                // 100 diamonds were added and 80 remain, so the triple payout cost 20.
                Assert.Equal(80, game.Player.GetDiamondNum());
            }
        }

        [Fact]
        public void LessThanTwoMinutesAwayOrAClockSetBackOffersNothing()
        {
            using (var game = new GameHost())
            {
                // 110 seconds is under two minutes, and -3600 moves the clock back an hour.
                // Neither case may open the panel.
                game.Away(110);
                game.Away(-3600);
                game.Run("wait 1");

                Assert.DoesNotContain("[OfflineRewardPanel]", game.Screen());
            }
        }
    }
}

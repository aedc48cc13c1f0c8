/*
 * Tests the daily buff: a new day opens its panel, the day's buff waits for enough watched ads
 * before it applies, and the stored day decides whether the buff is kept or drawn again.
 * RestartWithBuff writes the buff id and ad count straight into PlayerPrefs before a restart.
 * WatchAd earns one rewarded ad by faking an hour away, so the offline reward offers its ad
 * button.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DailyBuffTests
    {
        /// <summary>
        /// Starts again on the same day with the given buff and watched-ad count.
        /// </summary>
        private static void RestartWithBuff(GameHost game, int buffId, int adCount)
        {
            // Written before Restart, so the new boot loads them. lastPlayDay is left as saved, so
            // the restart falls on the same day.
            PlayerPrefs.SetInt("buffid", buffId);
            PlayerPrefs.SetInt("adcount", adCount);
            game.Restart();
        }

        /// <summary>
        /// A rewarded ad: the offline reward's ad button after an hour away.
        /// </summary>
        private static void WatchAd(GameHost game)
        {
            // Away moves the saved last play time back 3600 s between pause and resume, so the
            // resume sees an hour offline.
            game.Away(3600);
            Assert.True(EngineHost.Click("m_AdRateBtn"));
            game.Run("wait 3");
        }

        [Fact]
        public void ANewDayOpensTheBuffPanelAndItsAdsTurnTheCostDiscountOn()
        {
            using (var game = new GameHost())
            {
                // A new save counts as a new day, so the buff panel is first on screen.
                Assert.StartsWith("[DailyBuffPanel]", game.Screen());
                Assert.Contains("m_DetailText: " + TSingleton<DailyBuffMgr>.S.GetBuffContent, game.Screen());
                Assert.True(EngineHost.Click("m_ConfirmBtn"));
                game.Run("wait 1");
                Assert.DoesNotContain("[DailyBuffPanel]", game.Screen());

                // Buff 4 with no ads leaves costs at 50. After two ads the tip says one more is
                // needed and costs are unchanged. The third ad applies a 20% discount, so 50
                // becomes 40 on both upgrades.
                RestartWithBuff(game, 4, 0);
                Assert.DoesNotContain("[DailyBuffPanel]", game.Screen());
                Assert.Contains("m_KnifeSpeedBtn/m_UpgradeCostText: 50", game.Screen());
                WatchAd(game);
                WatchAd(game);
                Assert.Contains("m_BuffTipText: " + string.Format(TDLanguageTable.Get("dailybuff_lefttip"), 1), game.Screen());
                Assert.Contains("m_KnifeSpeedBtn/m_UpgradeCostText: 50", game.Screen());

                WatchAd(game);

                string screen = game.Screen();
                Assert.Contains("m_BuffTipText: " + string.Format(TDLanguageTable.Get("dailybuff_costdiscount"), 20), screen);
                Assert.Contains("m_KnifeSpeedBtn/m_UpgradeCostText: 40", screen);
                Assert.Contains("m_FoodValueBtn/m_UpgradeCostText: 40", screen);
                // The buff button opens the panel again.
                Assert.True(EngineHost.Click("m_BuffBtn"));
                Assert.StartsWith("[DailyBuffPanel]", game.Screen());
            }
        }

        [Fact]
        public void AnActiveSpeedBuffQuickensTheKnifeAndAValueBuffDoublesEachCut()
        {
            using (var game = new GameHost())
            {
                // With buff 2 and two ads the knife stays at 1.18 s a cut. With three ads the buff
                // applies: 0.78 s, and more cuts in the same 20 s.
                RestartWithBuff(game, 2, 2);
                var cuts = game.RecordCuts();
                game.Run("wait 20");
                int slow = cuts.Count;
                Assert.Contains("m_KnifeSpeedBtn/m_ValueText: Cut time: 1.18s", game.Screen());

                RestartWithBuff(game, 2, 3);
                cuts = game.RecordCuts();
                game.Run("wait 20");
                Assert.True(cuts.Count > slow, cuts.Count + " cuts with the buff, " + slow + " without");
                Assert.Contains("m_KnifeSpeedBtn/m_ValueText: Cut time: 0.78s", game.Screen());

                RestartWithBuff(game, 1, 3);
                cuts.Clear();
                // Only non-critical cuts are kept, since a critical would multiply the value.
                TSingleton<Ixberex.EventSystem>.S.Register(EventID.OnShowCoinNum, (key, args) =>
                {
                    if (!(bool)args[1])
                    {
                        cuts.Add((double)args[0]);
                    }
                });
                game.Run("wait 5");
                Assert.NotEmpty(cuts);
                // Buff 1 with three ads: each plain cut must pay 40, twice the Value: 20 shown on
                // the button.
                Assert.All(cuts, value => Assert.Equal(40, value));
                Assert.Contains("m_FoodValueBtn/m_ValueText: Value: 20", game.Screen());
            }
        }

        [Fact]
        public void TheSameDayKeepsTheBuffAndItsAdsAndTheNextDayDrawsAgain()
        {
            using (var game = new GameHost())
            {
                RestartWithBuff(game, 3, 2);
                Assert.Contains("m_BuffTipText: " + string.Format(TDLanguageTable.Get("dailybuff_lefttip"), 1), game.Screen());
                Assert.Equal(BuffEnum.KnifeCriticBuff, TSingleton<DailyBuffMgr>.S.GetBuffEnum);

                // Setting lastPlayDay to yesterday (written with ToShortDateString under the
                // current culture) makes the restart a new day. The panel reopens, the tip asks
                // for three ads again, and no buff is active.
                PlayerPrefs.SetString("lastPlayDay", DateTime.Today.AddDays(-1).ToShortDateString());
                game.Restart();

                Assert.StartsWith("[DailyBuffPanel]", game.Screen());
                Assert.Contains("m_BuffTipText: " + string.Format(TDLanguageTable.Get("dailybuff_lefttip"), 3), game.Screen());
                Assert.False(TSingleton<DailyBuffMgr>.S.IsBuffActive());
            }
        }
    }
}

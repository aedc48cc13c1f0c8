/*
 * Checks the three ad boosts (knife speed, cut value and critic) by recording every coin event
 * with its game time and critic flag, then comparing counts and values in time windows before,
 * during and after each boost. WatchBoost is the shared step: it clicks the offered button,
 * expects the activation tip with the boost's length in seconds, closes the tip and checks that a
 * countdown appears. The second test moves the saved start time in PlayerPrefs and restarts under
 * other cultures, to check that a boost resumes or expires.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BoostTests
    {
        /// <summary>
        /// One coin event: the game time it fired at, the coins paid, and whether it was a
        /// critical.
        /// </summary>
        private struct Cut
        {
            public float time;
            public double coins;
            public bool critic;
        }

        private static List<Cut> RecordCuts()
        {
            var cuts = new List<Cut>();
            // The handler stays registered for the rest of the host's life, and the returned list
            // fills as the game runs.
            TSingleton<EventSystem>.S.Register(EventID.OnShowCoinNum, (key, args) => cuts.Add(new Cut { time = Time.time, coins = (double)args[0], critic = (bool)args[1] }));
            return cuts;
        }

        /// <summary>
        /// Clicks the boost button that shows now, watches its ad and closes the tip it opens.
        /// </summary>
        private static void WatchBoost(GameHost game, string boost, string detailKey, int seconds)
        {
            Assert.Contains("button m_VideoBoost" + boost + "Btn", game.Screen());
            game.Run("click m_VideoBoost" + boost + "Btn");
            // The 0.1 s wait lets the tip panel open before the screen is read.
            game.Run("wait 0.1");
            string screen = game.Screen();
            Assert.Contains("[EffectActivePanel]", screen);
            Assert.Contains(string.Format(TDLanguageTable.Get(detailKey), seconds), screen);
            // While its boost runs, the button must no longer be offered.
            Assert.DoesNotContain("button m_VideoBoost" + boost + "Btn", screen);
            game.Run("click m_CloseBtn");
            game.Run("wait 1");
            Assert.Contains("m_Boost" + boost + "TimeObj/Time: 0", game.Screen());
        }

        [Fact]
        public void EachBoostButtonComesOnItsTimerAndItsAdBoostsTheKnifeUntilItEnds()
        {
            // The remote config sets boost_speed_time to 30, which matches the 30-second speed tip
            // expected below. The value and critic tips are expected to show 120 and 90 seconds.
            using (var game = new GameHost("{\"boost_speed_time\": \"30\"}"))
            {
                var cuts = RecordCuts();
                double cutValue = TDFoodValueTable.GetCutValue(1);

                // The clock reaches about 41.1 s. Cuts from 21 s to 41 s, a 20 s window, give the
                // rate without any boost.
                game.Run("wait 41");
                int alone = cuts.Count(cut => cut.time >= 21);
                WatchBoost(game, "Speed", "effect_active_knifespeed_detail", 30);
                game.Run("wait 19");
                // From 41 s to about 61.2 s (1.1 s spent in WatchBoost, plus 19 s), the boosted
                // count must exceed three times the plain count.
                Assert.True(cuts.Count(cut => cut.time >= 41) > 3 * alone, cuts.Count(cut => cut.time >= 41) + " boosted cuts, " + alone + " before");

                game.Run("wait 19");
                WatchBoost(game, "Value", "effect_active_foodvalue_detail", 120);
                game.Run("wait 39");
                // The value boost starts at about 81.3 s. Every non-critical cut after 82 s must
                // pay twice the level 1 cut value.
                Assert.All(cuts.Where(cut => cut.time > 82 && !cut.critic), cut => Assert.Equal(2 * cutValue, cut.coins));

                WatchBoost(game, "Critic", "effect_active_critic_detail", 90);
                game.Run("wait 79");
                Assert.True(cuts.Count(cut => cut.time > 122) > 10);
                // The critic boost starts at about 121.4 s. Every cut after 122 s, more than ten
                // of them, must be critical, and all three ads are counted.
                Assert.All(cuts.Where(cut => cut.time > 122), cut => Assert.True(cut.critic));
                Assert.Equal(3, game.Player.totalWatchADCount);
                Assert.Equal(0, TSingleton<DailyBuffMgr>.S.GetLeftAdCount);

                game.Run("wait 31");
                // At about 231.4 s the 120 s value boost (ended near 201 s) and the 90 s critic
                // boost (ended near 211 s) have both run out. This 20 s window is as long as the
                // baseline window, so its count must match within one.
                var after = cuts.Where(cut => cut.time > 212 && cut.time <= 232).ToList();
                Assert.InRange(after.Count, alone - 1, alone + 1);
                Assert.Contains(after, cut => !cut.critic);
                Assert.All(after.Where(cut => !cut.critic), cut => Assert.Equal(TDFoodValueTable.GetCutValue(1), cut.coins));
                Assert.DoesNotContain("TimeObj/Time", game.Screen());
            }
        }

        [Fact]
        public void ABoostRunningAtQuitResumesOnRestartUnlessItRanOutMeanwhile()
        {
            using (var game = new GameHost())
            {
                game.Run("wait 41");
                // Started under one locale, resumed under another.
                GameHost.InCulture("th-TH", () => WatchBoost(game, "Speed", "effect_active_knifespeed_detail", 120));
                // Parsing with the invariant culture only works if the start time was stored in an
                // invariant form, even though the boost began under th-TH.
                DateTime started = DateTime.Parse(PlayerPrefs.GetString("BoostStartTimeKey", ""), CultureInfo.InvariantCulture);
                // Moving the start 30 s earlier leaves about 120 − 30 = 90 s. The 87–90 range
                // allows for the restart and the 1 s wait, and the timer must read 01:xx.
                PlayerPrefs.SetString("BoostStartTimeKey", started.AddSeconds(-30).ToString(CultureInfo.InvariantCulture));
                GameHost.InCulture("de-DE", game.Restart);
                game.Run("wait 1");

                Assert.Equal(3f, TSingleton<BoostSpeedMgr>.S.speedScale);
                Assert.InRange(TSingleton<BoostSpeedMgr>.S.GetLeftTime(), 87, 90);
                Assert.Contains("m_BoostSpeedTimeObj/Time: 01:", game.Screen());

                // A start 200 s ago is past the 120 s length. On restart the boost must be
                // dropped, its key emptied and its timer hidden.
                PlayerPrefs.SetString("BoostStartTimeKey", DateTime.Now.AddSeconds(-200).ToString(CultureInfo.InvariantCulture));
                game.Restart();

                Assert.Equal(1f, TSingleton<BoostSpeedMgr>.S.speedScale);
                Assert.Equal("", PlayerPrefs.GetString("BoostStartTimeKey", ""));
                Assert.DoesNotContain("m_BoostSpeedTimeObj", game.Screen());
            }
        }
    }
}

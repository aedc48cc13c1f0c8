/*
 * Tests the guide-words, privacy and credits panels and the analytics logging, each inside its own
 * GameHost session. The checks read three things: the rendered screen text, data saved across a
 * restart, and Unity log lines collected by LogOf. LogOf listens to Application.logMessageReceived
 * only while one action runs. Each test therefore sees only the lines its own steps write, with
 * each line prefixed by its LogType name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GuidePrivacyCreditsAnalyticsTests
    {
        /// <summary>
        /// The log lines written while the action runs.
        /// </summary>
        private static List<string> LogOf(Action action)
        {
            var lines = new List<string>();
            // The LogType prefix turns a warning with the text "no view for panel X" into "Warning
            // no view for panel X", which is the exact form the assertions below compare against.
            Application.LogCallback record = (condition, stackTrace, type) => lines.Add(type + " " + condition);
            Application.logMessageReceived += record;
            try
            {
                action();
            }
            finally
            {
                // Unsubscribing in finally stops the list from taking lines from later steps, even
                // when the action throws.
                Application.logMessageReceived -= record;
            }
            return lines;
        }

        [Fact]
        public void TheGuideWordsAndPrivacyPanelsShowTheirTextAndCloseOnTheirButton()
        {
            using (var game = new GameHost())
            {
                // The third argument is a language key, and the panel must show its translated
                // text in m_DisText.
                UIMgr.S.OpenPanel(UIID.GuideWordsPanel, "false", "privacy_btn");
                game.Run("wait 0.1");
                Assert.Contains("m_DisText: " + TDLanguageTable.Get("privacy_btn"), game.Screen());
                game.Run("click m_CloseBtn");
                Assert.DoesNotContain("[GuideWordsPanel]", game.Screen());

                UIMgr.S.OpenPanel(UIID.PrivacyPanel);
                game.Run("wait 0.1");
                Assert.Contains("m_TxtGarveren: ", game.Screen());
                // The privacy panel must show m_TxtGarveren and must not show m_TxtWebeye.
                Assert.DoesNotContain("m_TxtWebeye", game.Screen());
                game.Run("click m_BtnOk");
                Assert.DoesNotContain("[PrivacyPanel]", game.Screen());
            }
        }

        [Fact]
        public void CreditsTokensAreAddedFlooredAtZeroAndKeptAfterARestart()
        {
            using (var game = new GameHost())
            {
                // Registering and opening inside LogOf captures the warning that the panel has no
                // view at that resource path. The token checks below then run without the panel on
                // screen.
                var log = LogOf(() =>
                {
                    CreditsMgr.S.RegisterCreditsPanel();
                    UIMgr.S.OpenPanel(SDKUI.CreditsMainPanel);
                });
                Assert.Contains("Warning no view for panel CreditsMainPanel at UI/Panels/CreditsPanel/CreditsMainPanel", log);

                CreditsMgr.S.AddCreditsToken();
                CreditsMgr.S.AddCreditsToken();
                game.Run("wait 0.1");
                // The restart shows that the tokens from the two calls are read back from saved
                // data and are not only kept in memory.
                game.Restart();

                Assert.Equal("2000", DataClassHandler<CrediteLocalData>.data.GetTokens().ToString());
                // Subtracting 5000 from 2000 would give -3000, so the expected "0" shows that the
                // count is floored at zero.
                DataClassHandler<CrediteLocalData>.data.AddTokenCount(-5000);
                Assert.Equal("0", DataClassHandler<CrediteLocalData>.data.GetTokens().ToString());
            }
        }

        [Fact]
        public void TheDebugKeyMOnlyLogsThatTheAssemblyPanelsAreMissing()
        {
            using (var game = new GameHost())
            {
                var log = LogOf(() => game.Run("key M"));

                Assert.Contains("Warning no panel registered for AssemblyMgrPanel", log);
                Assert.Contains("Warning no panel registered for AssemblyCollectPanel", log);
                Assert.Contains("Warning no panel registered for AssemblyUpComingPanel", log);
                // The missing assembly panels must be reported only as warnings, so no captured
                // line may start with Error or Exception.
                Assert.DoesNotContain(log, line => line.StartsWith("Error") || line.StartsWith("Exception"));
            }
        }

        [Fact]
        public void TheTwentiethRewardedAdOnTheThirdDayAfterInstallIsReportedOnce()
        {
            using (var game = new GameHost())
            {
                // Stores, under this key, a date three days before now, written with the invariant
                // culture's "D" pattern.
                PlayerPrefs.SetString("key_install1027", DateTime.Now.AddDays(-3).ToString("D", CultureInfo.InvariantCulture));
                // Seeding Reward0 at 19 lets the single rewarded ad watched below bring that count
                // to 20.
                PlayerPrefs.SetInt("Reward0", 19);
                // 1e+100 coins make the prestige upgrade affordable, so the prestige panel and its
                // m_SuperUpgradeBtn can be used.
                game.Player.AddCoinNum(1e+100);
                game.Run("click m_UpgradePrestigeBtn");
                game.Run("wait 0.5");

                var log = LogOf(() =>
                {
                    // The ads are watched under another locale than the install.
                    GameHost.InCulture("th-TH", () =>
                    {
                        game.Run("click m_SuperUpgradeBtn");
                        game.Run("wait 0.1");
                        game.Player.AddTotalWatchADCount();
                    });
                    game.Run("click m_ShopBtn");
                });

                Assert.Contains("Log analytics SatoriEvt_PageItemClick MainGamePanel open_shop_panel", log);
                Assert.Contains("Log analytics CustomEvent AD_Prestige 2", log);
                // Assert.Single requires exactly one such line, and the next check requires the
                // HQU3_20 preference to hold 1 after that report.
                Assert.Single(log, "Log analytics CustomEvent HQU3_20");
                Assert.Equal(1, PlayerPrefs.GetInt("HQU3_20", 0));
            }
        }
    }
}

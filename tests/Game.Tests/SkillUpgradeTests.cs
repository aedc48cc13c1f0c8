/*
 * These tests check the main panel's upgrade buttons: a click or a hold buys a level at the shown
 * cost and updates the level and cost texts. They also cover what a higher level changes in later
 * cuts and in the knife's motion, and what happens when coins run short or a level is at its cap.
 * Other tests cover the free-levels offer panel and its ad button, table parsing under a
 * comma-decimal culture, and a review request that depends on the WESDK_CHANNEL environment
 * variable. Besides GameHost commands, the tests use EngineHost.Click directly, register event
 * listeners and hook Unity's log callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SkillUpgradeTests
    {
        [Fact]
        public void EachUpgradeButtonBuysALevelForItsShownCostAndTheNextCutPaysTheNewValue()
        {
            using (var game = new GameHost())
            {
                // Twenty seconds of play must earn some coins from cutting before 2000 more are
                // added.
                game.Run("wait 20");
                Assert.True(game.Player.GetCoinNum() > 0);
                game.Player.AddCoinNum(2000);
                // Each entry pairs a button path with a getter for its current level and the table
                // function that gives the cost of leaving a level.
                var buttons = new (string name, Func<int> level, Func<int, double> cost)[]
                {
                    ("m_FoodValueBtn", () => game.Player.foodValuelLevel, TDFoodValueTable.GetUpgradeCost),
                    ("m_KnifeSpeedBtn", () => game.Player.knifeSpeedLevel, TDKnifeSpeedTable.GetUpgradeCost),
                    ("m_KnifeCriticBtn", () => game.Player.knifeCriticLevel, TDKnifeCriticTable.GetUpgradeCost),
                    ("m_OfflineTimeBtn", () => game.Player.offlineTimeLevel, TDOfflineTimeTable.GetUpgradeCost),
                    ("m_KnifeCriticValueBtn", () => game.Player.knifeCutWidthLevel, TDFoodSizeTable.GetUpgradeCost),
                };
                // For each button, the cost of the current level must be on screen before the
                // click. After the click the level rises by one, exactly that cost is deducted,
                // and the texts move on to the next level's cost.
                foreach (var button in buttons)
                {
                    int level = button.level();
                    double cost = button.cost(level);
                    double coins = game.Player.GetCoinNum();
                    Assert.Contains(button.name + "/m_UpgradeCostText: " + StringHelper.MinifyFormat(cost), game.Screen());

                    Assert.True(EngineHost.Click(button.name + "/m_Button"));

                    Assert.Equal(level + 1, button.level());
                    Assert.Equal(coins - cost, game.Player.GetCoinNum());
                    Assert.Contains(button.name + "/m_LevelText: Level:" + (level + 1), game.Screen());
                    Assert.Contains(button.name + "/m_UpgradeCostText: " + StringHelper.MinifyFormat(button.cost(level + 1)), game.Screen());
                }

                var cuts = new List<double>();
                // Only cut payouts whose second event argument is false are recorded.
                TSingleton<Ixberex.EventSystem>.S.Register(EventID.OnShowCoinNum, (key, args) =>
                {
                    if (!(bool)args[1])
                    {
                        cuts.Add((double)args[0]);
                    }
                });
                // The blade stays at its top while the knife steps forward.
                var knife = TSingleton<WorldController>.S.KnifeController.GetView();
                var tops = new List<float>();
                // 250 steps of 0.02 seconds cover five seconds. The blade height is sampled only
                // in steps where the knife's z position grew.
                for (int i = 0; i < 250; i++)
                {
                    float z = knife.transform.position.z;
                    game.Run("wait 0.02");
                    if (knife.transform.position.z > z)
                    {
                        tops.Add(knife.KinfeModel.localPosition.y);
                    }
                }
                Assert.NotEmpty(cuts);
                // The food value level went from 1 to 2 in the loop above, so every payout must be
                // the level-2 cut value.
                Assert.All(cuts, value => Assert.Equal(TDFoodValueTable.GetCutValue(2), value));
                // Each knife speed level lowers that top from 1.5 by 0.0072.
                Assert.NotEmpty(tops);
                // At knife speed level 2 the top is 1.5 - 2 * 0.0072 = 1.4856, compared to 4
                // decimal places.
                Assert.All(tops, top => Assert.Equal(1.5f - 2 * 0.0072f, top, 4));

                // A closed panel's buttons no longer follow the levels.
                var levelText = GameObject.Find("m_FoodValueBtn/m_LevelText").GetComponent<UnityEngine.UI.Text>();
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.MainGamePanel);
                game.Run("wait 0.1");
                game.Player.AddFoodValueLevel(1);
                Assert.Equal("Level:2", levelText.text);
            }
        }

        /// <summary>
        /// The table's text with each exponent-form number written with a decimal point instead.
        /// </summary>
        private static string WithDecimalPoints(string table)
        {
            // Only integer mantissas with negative exponents match. For example, "5E-2" becomes
            // "0.05" in the invariant culture.
            return Regex.Replace(table, @"\b\d+E-\d+\b", cell => double.Parse(cell.Value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TablesWithDecimalPointsReadTheSameUnderACommaLocale()
        {
            // The original texts are kept so that the finally block can parse them back.
            string speed = Resources.Load<TextAsset>("Data/KnifeSpeed").text;
            string critic = Resources.Load<TextAsset>("Data/KnifeCritic").text;
            string achievements = Resources.Load<TextAsset>("Data/AchievementConfig").text;
            using (var game = new GameHost())
            {
                TDKnifeSpeedTable.Parse(Encoding.UTF8.GetBytes(WithDecimalPoints(speed)));
                TDKnifeCriticTable.Parse(Encoding.UTF8.GetBytes(WithDecimalPoints(critic)));
                // Only the tab-bounded "60,90" cell is changed, to decimal values, so that the
                // range later has fractional bounds.
                TDAchievementConfigTable.Parse(Encoding.UTF8.GetBytes(achievements.Replace("\t60,90\t", "\t60.5,90.5\t")));
                try
                {
                    // Restart, play and all checks run under de-DE, where the comma is the decimal
                    // separator, so values read with the wrong culture would show up in the texts.
                    GameHost.InCulture("de-DE", () =>
                    {
                        game.Restart();
                        var cuts = game.RecordCuts();
                        game.Run("wait 10");

                        Assert.NotEmpty(cuts);
                        Assert.Contains("m_KnifeSpeedBtn/m_ValueText: Cut time: 1.18s", game.Screen());
                        Assert.Contains("m_KnifeCriticBtn/m_ValueText: Critical rate:5.05%", game.Screen());
                        Assert.InRange(float.Parse(TSingleton<AchievementMgr>.S.GetAchievementData(1).globalFinish), 60.5f, 90.5f);
                    });
                }
                finally
                {
                    // Reparsing the untouched texts restores the tables for other tests, even when
                    // an assertion above fails.
                    TDKnifeSpeedTable.Parse(Encoding.UTF8.GetBytes(speed));
                    TDKnifeCriticTable.Parse(Encoding.UTF8.GetBytes(critic));
                    TDAchievementConfigTable.Parse(Encoding.UTF8.GetBytes(achievements));
                }
            }
        }

        [Fact]
        public void AClickShortOfCoinsShowsTheTipAndAtTheCapNothingHappens()
        {
            using (var game = new GameHost())
            {
                double coins = game.Player.GetCoinNum();
                // A new game cannot afford the first critic upgrade, so the click must fail.
                Assert.True(coins < TDKnifeCriticTable.GetUpgradeCost(1));

                Assert.True(EngineHost.Click("m_KnifeCriticBtn/m_Button"));

                Assert.Equal(1, game.Player.knifeCriticLevel);
                Assert.Equal(coins, game.Player.GetCoinNum());
                Assert.Contains("[ToastPanel]\n  text m_Text: " + TDLanguageTable.Get("common_nogold"), game.Screen());
                game.Run("wait 2");
                Assert.DoesNotContain("[ToastPanel]", game.Screen());

                // From level 1, 49 more reach level 50. With 1e12 coins, only the level cap can
                // stop the click, and it changes nothing and shows no toast.
                game.Player.AddKnifeSpeedLevel(49);
                game.Player.AddCoinNum(1e12);
                coins = game.Player.GetCoinNum();
                game.Run("click m_KnifeSpeedBtn/m_Button");

                Assert.Equal(50, game.Player.knifeSpeedLevel);
                Assert.Equal(coins, game.Player.GetCoinNum());
                Assert.DoesNotContain("[ToastPanel]", game.Screen());
            }
        }

        [Fact]
        public void HoldingAButtonRepeatsTheBuyFasterAndStopsOnRelease()
        {
            using (var game = new GameHost())
            {
                game.Player.AddCoinNum(1e+100);
                // Buys at once, then after 0.7 s and 0.45 s more.
                Assert.Equal("", game.Run("hold m_FoodValueBtn/m_Button 1.25"));
                // Level 1 plus three buys: at 0, 0.7 and 1.15 seconds, all within the 1.25-second
                // hold.
                Assert.Equal(4, game.Player.foodValuelLevel);

                game.Run("wait 2");
                Assert.Equal(4, game.Player.foodValuelLevel);

                // A new hold starts slow again.
                game.Run("hold m_FoodValueBtn/m_Button 0.6");
                Assert.Equal(5, game.Player.foodValuelLevel);
            }
        }

        [Fact]
        public void TheFreeLevelsOfferWaitsFiftySecondsAndComesOnlyWhenTheNextLevelsAreTooDear()
        {
            using (var game = new GameHost())
            {
                game.Run("wait 10");
                game.Run("click m_FoodValueBtn/m_Button");
                // At 10 seconds the offer is not yet due, and the level goes from 1 to 2.
                Assert.Equal(2, game.Player.foodValuelLevel);
                Assert.DoesNotContain("[PopSkillPanel]", game.Screen());

                game.Run("wait 41");
                game.Player.AddCoinNum(1e6);
                // At 51 seconds, with enough coins, the buy to level 3 shows no offer.
                game.Run("click m_FoodValueBtn/m_Button");
                Assert.DoesNotContain("[PopSkillPanel]", game.Screen());

                game.Player.SetCoinNum(100);
                // Level 4 at the later check shows that this 100-coin click still bought a level,
                // and then the offer appeared for 20 free levels.
                game.Run("click m_FoodValueBtn/m_Button");
                Assert.Contains("m_DescriptionText: " + string.Format(TDLanguageTable.Get("freepropertyupgrade_content"), TDLanguageTable.Get("freeproperty1_name"), 20), game.Screen());
                Assert.DoesNotContain("m_NoThanksBtn", game.Screen());

                // The decline button appears only after a delay, so the test waits before clicking
                // it.
                game.Run("wait 2.5");
                game.Run("click m_NoThanksBtn");
                game.Run("wait 0.5");
                Assert.DoesNotContain("[PopSkillPanel]", game.Screen());
                Assert.Equal(4, game.Player.foodValuelLevel);

                game.Player.AddCoinNum(100);
                // With 100 more coins the buy to level 5 succeeds, and no offer follows this time.
                game.Run("click m_FoodValueBtn/m_Button");
                Assert.Equal(5, game.Player.foodValuelLevel);
                Assert.DoesNotContain("[PopSkillPanel]", game.Screen());
            }
        }

        [Fact]
        public void TheAdButtonOfTheOfferGrantsTheLevelsAndShowsThem()
        {
            using (var game = new GameHost())
            {
                game.Run("wait 51");
                game.Run("click m_FoodValueBtn/m_Button");
                Assert.Contains("[PopSkillPanel]", game.Screen());

                game.Run("click m_AdBtn");
                game.Run("wait 1");

                // The ad adds the offered 20 levels: 2 + 20 = 22. The feedback text shows the old
                // and new levels.
                Assert.Equal(22, game.Player.foodValuelLevel);
                string screen = game.Screen();
                Assert.DoesNotContain("[PopSkillPanel]", screen);
                Assert.Contains("[EffectActivePanel]", screen);
                Assert.Contains("m_DescriptionText: " + string.Format(TDLanguageTable.Get("skill_bigup_feedback"), TDLanguageTable.Get("freeproperty1_name"), 2, 22), screen);
                Assert.Contains("m_FoodValueBtn/m_LevelText: Level:22", screen);

                game.Run("click m_CloseBtn");
                game.Run("wait 1");
                Assert.DoesNotContain("[EffectActivePanel]", game.Screen());

                // The offer panel is opened directly for another skill to check that its ad grants
                // that skill's levels.
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.PopSkillPanel, args: SkillType.CutWidth);
                game.Run("click m_AdBtn");
                game.Run("wait 1");
                Assert.Equal(6, game.Player.knifeCutWidthLevel);
            }
        }

        [Fact]
        public void TheReviewIsRequestedOnceAtCriticLevelEightyOnTheNamedChannel()
        {
            // The default channel never requests a review, and the other named channel requests
            // one.
            Assert.Equal(0, CountReviewsAtCriticEighty("official"));
            Assert.Equal(1, CountReviewsAtCriticEighty("xiaomi"));
        }

        private static int CountReviewsAtCriticEighty(string channel)
        {
            int reviews = 0;
            // Only log lines exactly equal to "review requested" are counted.
            Application.LogCallback count = (condition, stackTrace, type) => reviews += condition == "review requested" ? 1 : 0;
            // The channel is set before GameHost is built, and the finally block clears it and
            // unhooks the counter even when an assertion fails.
            Environment.SetEnvironmentVariable("WESDK_CHANNEL", channel);
            Application.logMessageReceived += count;
            try
            {
                using (var game = new GameHost())
                {
                    game.Player.AddCoinNum(1e+100);
                    // 1 plus 77 is 78, and the click reaches 79 with no request yet. The next two
                    // clicks pass 80 to reach 81, and after Restart one more click gives 82. Any
                    // requests counted across all of this are returned.
                    game.Player.AddKnifeCriticLevel(77);
                    game.Run("click m_KnifeCriticBtn/m_Button");
                    Assert.Equal(0, reviews);

                    game.Run("click m_KnifeCriticBtn/m_Button");
                    game.Run("click m_KnifeCriticBtn/m_Button");
                    game.Restart();
                    game.Player.AddCoinNum(1e+100);
                    game.Run("click m_KnifeCriticBtn/m_Button");
                    Assert.Equal(82, game.Player.knifeCriticLevel);
                    return reviews;
                }
            }
            finally
            {
                Application.logMessageReceived -= count;
                Environment.SetEnvironmentVariable("WESDK_CHANNEL", null);
            }
        }
    }
}

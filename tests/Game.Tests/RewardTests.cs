/*
 * Tests the reward panels that cutting leads to: the progress bar, the money box, the lucky wheel,
 * tried items, the nine box, the big box and gold rounds. Record subscribes to an EventSystem
 * event and keeps every argument array it receives. WaitFor runs the game one second at a time
 * until a condition holds. ParseWithRatesOnlyOn rewrites a tab-separated table so that one item
 * holds all the weight, which makes the random draw predictable. Each test that reparses a table
 * restores the original text in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RewardTests
    {
        /// <summary>
        /// These are the panels a reward at a third of the bar can open, checked by their screen
        /// markers.
        /// </summary>
        private static readonly string[] RewardPanels = { "[BoxRewardMoneyPanel]", "[BoxWheelPanel]", "[BoxTryNewPanel]" };

        /// <summary>
        /// The arguments of each sending of the event.
        /// </summary>
        private static List<object[]> Record(EventID id)
        {
            var sent = new List<object[]>();
            TSingleton<EventSystem>.S.Register(id, (key, args) => sent.Add(args));
            return sent;
        }

        private static bool WaitFor(GameHost game, Func<bool> done, float seconds)
        {
            // Waits in whole seconds and checks the condition before each wait. For example, with
            // seconds = 200, at most 200 one-second waits run, and done is checked once more
            // afterwards so that a success on the last wait is counted.
            for (float time = 0; time < seconds && !done(); time += 1)
            {
                game.Run("wait 1");
            }
            return done();
        }

        /// <summary>
        /// Parses the table a second time with all of each rate column's weight on the rows of the item.
        /// </summary>
        private static void ParseWithRatesOnlyOn(string item, string table, Action<byte[]> parse)
        {
            string[] lines = table.Split('\n');
            // The first line holds the column names. Trim drops a trailing carriage return, so the
            // last name still matches.
            string[] header = lines[0].Trim().Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Trim().Split('\t');
                for (int c = 0; c < cells.Length; c++)
                {
                    if (header[c].StartsWith("Rate"))
                    {
                        // Every column whose name starts with Rate gets 100 on rows of the item
                        // and 0 elsewhere. For example, with item "Diamond", a row "3\tGold\t25"
                        // under "Id\tItemContent\tRate1" becomes "3\tGold\t0".
                        cells[c] = cells[Array.IndexOf(header, "ItemContent")] == item ? "100" : "0";
                    }
                }
                lines[i] = string.Join("\t", cells);
            }
            // The rows are joined with "\n" again and encoded as UTF-8 bytes, the form the parse
            // callbacks take.
            parse(Encoding.UTF8.GetBytes(string.Join("\n", lines)));
        }

        [Fact]
        public void CuttingFillsTheBarOpensARewardAtAThirdAndTheNineBoxAtTheEnd()
        {
            using (var game = new GameHost())
            {
                var cuts = Record(EventID.OnCutObj);

                // Left alone, automatic cutting must open one of the reward panels within 200
                // seconds.
                Assert.True(WaitFor(game, () => RewardPanels.Any(game.Screen().Contains), 200));
                // At that moment exactly 40 cuts have happened, and the bar fill is 40 / 120 ≈
                // 0.3333.
                Assert.Equal(40, cuts.Count);
                Assert.Equal(40 / 120f, GameObject.Find("m_ClickProgressBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 4);

                // Sending the other 80 cut events by hand reaches 120, which must open
                // NineBoxPanel and raise clickRewardTime to 1.
                for (int i = 40; i < 120; i++)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnCutObj);
                }
                Assert.Contains("[NineBoxPanel]", game.Screen());
                Assert.Equal(1, game.Player.clickRewardTime);
            }
        }

        [Fact]
        public void TheMoneyBoxAdPaysThreeTimesAndNoThanksOnce()
        {
            // The default configuration pays three times through the ad button. With
            // money_box_change set to "1", the new panel opens and m_NoThxBtn pays once.
            foreach ((string config, UIID panel, string button, int rate) in new[]
                {
                    ("{}", UIID.BoxRewardMoneyPanel, "m_AdMoneyRateBtn", 3),
                    ("{\"money_box_change\": \"1\"}", UIID.BoxRewardMoneyPanelNew, "m_NoThxBtn", 1)
                })
            {
                using (var game = new GameHost(config))
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(panel);
                    var paid = Record(EventID.OnGetBoxMoney);
                    var cuts = game.RecordCuts();
                    double before = game.Player.GetCoinNum();

                    // m_NoThxBtn does not exist at first. After two seconds, the chosen button
                    // must click with an empty result.
                    Assert.Equal("no such button: m_NoThxBtn", game.Run("click m_NoThxBtn"));
                    game.Run("wait 2");
                    Assert.Equal("", game.Run("click " + button));
                    game.Run("wait 2.5");

                    // OnGetBoxMoney must be sent exactly once. Its first argument is the base
                    // amount and its second is the rate.
                    Assert.Equal(rate, (int)paid.Single()[1]);
                    // For example, a base of 500 at rate 3 must leave the player with before +
                    // 1500 + the coins from cuts.
                    Assert.Equal(before + (double)paid[0][0] * rate + cuts.Sum(), game.Player.GetCoinNum(), 6);
                    Assert.DoesNotContain("[" + panel + "]", game.Screen());
                }
            }
        }

        [Fact]
        public void AWheelSpinPaysTheRowItStopsAt()
        {
            // The original wheel table text is kept so it can be parsed again in finally.
            string wheel = Resources.Load<TextAsset>("Data/LuckyWheel").text;
            using (var game = new GameHost())
            {
                var drawn = new List<int>();
                Application.LogCallback log = (text, trace, type) =>
                {
                    if (text.StartsWith("======random num======"))
                    {
                        // The marker is 22 characters long, so Substring(22) leaves just the
                        // logged number.
                        drawn.Add(int.Parse(text.Substring(22)));
                    }
                };
                Application.logMessageReceived += log;
                try
                {
                    // With weight only on AutoCutSpeedLv rows, the spin must stop on one of them.
                    ParseWithRatesOnlyOn("AutoCutSpeedLv", wheel, TDLuckyWheelTable.Reload);
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxWheelPanel);
                    var cuts = game.RecordCuts();
                    // Each wheel item is mapped to the player value it should raise. Gold leaves
                    // out coins from cuts.
                    var values = new Dictionary<string, Func<double>>
                    {
                        { "Gold", () => game.Player.GetCoinNum() - cuts.Sum() },
                        { "Diamond", () => game.Player.GetDiamondNum() },
                        { "FoodValueLv", () => game.Player.foodValuelLevel },
                        { "AutoCutSpeedLv", () => game.Player.knifeSpeedLevel }
                    };
                    var before = values.ToDictionary(v => v.Key, v => v.Value());

                    game.Run("click m_WheelBgBtn");
                    game.Run("wait 2.5");
                    // While the wheel spins, its button is disabled and m_NoThxBtn is hidden.
                    Assert.Contains("button m_WheelBgBtn (disabled)", game.Screen());
                    Assert.DoesNotContain("m_NoThxBtn", game.Screen());
                    game.Run("wait 4");

                    // The drawn number is passed back through CalcReward and GetData to find the
                    // row the spin stopped at.
                    TDLuckyWheel row = TDLuckyWheelTable.GetData(TDLuckyWheelTable.CalcReward(drawn.Single()));
                    Assert.Equal("AutoCutSpeedLv", row.itemContent);
                    foreach (var value in values)
                    {
                        // Only the value named by that row may rise, and by exactly
                        // GetRewardValue. All the others must stay the same.
                        Assert.Equal(before[value.Key] + (value.Key == row.itemContent ? row.GetRewardValue : 0), value.Value(), 6);
                    }
                    Assert.DoesNotContain("[BoxWheelPanel]", game.Screen());
                }
                finally
                {
                    Application.logMessageReceived -= log;
                    TDLuckyWheelTable.Reload(Encoding.UTF8.GetBytes(wheel));
                }
            }
        }

        [Fact]
        public void ATriedItemIsUsedAndItsAdsKeepIt()
        {
            // Both the old and the new try-new panels are run with trial_time set to "3".
            foreach ((string config, UIID panel, string finish) in new[]
                {
                    ("{\"trial_time\": \"3\"}", UIID.BoxTryNewPanel, "[TryNewFinishPanel]"),
                    ("{\"trial_time\": \"3\", \"trial_change\": \"1\"}", UIID.BoxTryNewPanelNew, "[TryNewFinishPanelNew]")
                })
            {
                using (var game = new GameHost(config))
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(panel);
                    game.Run("click m_AdBtn");
                    game.Run("wait 1");

                    OnTrialMgr trial = TSingleton<OnTrialMgr>.S;
                    int id = trial.GetOnTrialId();
                    string item = TDShopConfigTable.GetPrefabName(id) + "(Clone)";
                    Assert.True(trial.IsFoodOnTrial() || trial.IsKnifeOnTrial());
                    // The tried item must be on trial without being bought.
                    Assert.False(game.Shop.IsFoodBought(id) || game.Shop.IsKnifeBought(id));
                    Assert.True(WaitFor(game, () => game.Screen().Contains(item), 30));
                    // The timer must read "00:0" followed by one digit, so the time left is under
                    // ten seconds.
                    Assert.Contains("m_OnTrialTimeObj/Time: 00:0", game.Screen());
                    Assert.Contains("m_OnTrialTimeObj/m_OnTrialText: " + TDLanguageTable.Get("trytime_text"), game.Screen());

                    Assert.True(WaitFor(game, () => game.Screen().Contains(finish), 5));
                    Assert.DoesNotContain("m_OnTrial", game.Screen());
                    // The ads needed are taken from the text after the last '/' on the m_AdText
                    // line. For example, a line ending "0/3" gives 3.
                    string need = game.Screen().Split('\n').Single(line => line.Contains("m_AdText")).Split('/').Last();
                    for (int i = 0; i < int.Parse(need); i++)
                    {
                        game.Run("click m_AdBtn");
                    }

                    // Once the ads are watched, the item counts as bought through the trial and is
                    // the one selected.
                    Assert.True(game.Shop.IsFoodBoughtByOntrial(id) && game.Shop.curSelectedFoodId == id
                        || game.Shop.IsKnifeBoughtByOnTrial(id) && game.Shop.curSelectedKnifeId == id);
                    Assert.Contains("[EffectActivePanel]", game.Screen());
                    Assert.True(WaitFor(game, () => game.Screen().Contains(item), 30));
                }
            }
        }

        [Fact]
        public void WhileATrialRunsTheTryNewRewardGivesWayToTheMoneyBox()
        {
            using (var game = new GameHost())
            {
                // A food trial is started for the item 1005, and then ten random rewards are
                // drawn.
                TSingleton<OnTrialMgr>.S.StartOnTrial(ShopItemType.Food, 1005);
                for (int i = 0; i < 10; i++)
                {
                    MainGamePanel.ShowRandomRewardPanel();
                }

                Assert.DoesNotContain("[BoxTryNewPanel]", game.Screen());
                Assert.Contains("[BoxRewardMoneyPanel]", game.Screen());
            }
        }

        [Fact]
        public void TheNineBoxOpensNineCardsWithAKeyEachAndACardShowsWhatItPays()
        {
            string nineBox = Resources.Load<TextAsset>("Data/NineBoxConfig").text;
            using (var game = new GameHost())
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.NineBoxPanel);
                var panel = (NineBoxPanel)TMonoSingleton<UIMgr>.S.FindPanel(UIID.NineBoxPanel);
                var cuts = game.RecordCuts();
                // One snapshot string of coins (without coins from cuts), diamonds, food and
                // knife-critic levels, and the counts of bought foods, knives and boards.
                Func<string> state = () => string.Join(" ", game.Player.GetCoinNum() - cuts.Sum(), game.Player.GetDiamondNum(),
                    game.Player.foodValuelLevel, game.Player.knifeCriticLevel, game.Shop.boughtFoodIdList.Count,
                    game.Shop.boughtKnifeIdList.Count, game.Shop.boughtBoardIdList.Count);

                for (int i = 0; i < 9; i++)
                {
                    // Cards 0–2 expect index 1, cards 3–5 expect index 2 and cards 6–8 expect
                    // index 3.
                    Assert.Equal(1 + i / 3, panel.index);
                    // Cards 3 and 6 cannot be clicked until m_AdBtn has been pressed.
                    if (i == 3 || i == 6)
                    {
                        Assert.StartsWith("no such button", game.Run("click m_Items" + i + "/m_Btn"));
                        game.Run("click m_AdBtn");
                    }
                    string before = state();
                    Assert.Equal("", game.Run("click m_Items" + i + "/m_Btn"));
                    Assert.NotEqual(before, state());

                    // Subtracts the earlier snapshot from the new one, field by field, to get what
                    // the card paid.
                    double[] paid = state().Split(' ').Zip(before.Split(' '), (now, was) => double.Parse(now) - double.Parse(was)).ToArray();
                    string shown = game.Screen().Split('\n').FirstOrDefault(line => line.Contains("m_Items" + i + "/") && line.Contains("m_CountText: "));
                    // The expected text comes from the first field that rose: coins, then
                    // diamonds, then food level, then critic level. For example, a food level gain
                    // of 2 gives "+2 levels". A purchase is not checked.
                    string expected = paid[0] > 0 ? paid[0].MinifyFormat() : paid[1] > 0 ? paid[1].MinifyFormat()
                        : paid[2] > 0 ? "+" + paid[2] + " levels" : paid[3] > 0 ? "+" + paid[3] + " levels" : null;
                    if (expected != null)
                    {
                        Assert.EndsWith("m_CountText: " + expected, shown);
                    }
                }

                // Opened again, it starts a new round: items may come again and the key gate holds every card.
                Assert.True(panel.noItem);
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.NineBoxPanel);
                Assert.False(panel.noItem);
                for (int i = 0; i < 3; i++)
                {
                    game.Run("click m_Items" + i + "/m_Btn");
                }
                // Card 3 is locked again in the new round.
                Assert.StartsWith("no such button", game.Run("click m_Items3/m_Btn"));

                game.Run("click m_CloseBtn");
                Assert.DoesNotContain("[NineBoxPanel]", game.Screen());

                // The table parsed again with all the weight on diamonds: every card pays diamonds.
                ParseWithRatesOnlyOn("Diamond", nineBox, TDNineBoxConfigTable.Parse);
                try
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.NineBoxPanel);
                    for (int i = 0; i < 9; i++)
                    {
                        if (i == 3 || i == 6)
                        {
                            game.Run("click m_AdBtn");
                        }
                        double diamonds = game.Player.GetDiamondNum();
                        game.Run("click m_Items" + i + "/m_Btn");
                        // The message names the card whose click paid no diamonds.
                        Assert.True(game.Player.GetDiamondNum() > diamonds, "card " + i);
                    }
                }
                finally
                {
                    // Parses the original table again so that later tests get the real weights.
                    TDNineBoxConfigTable.Parse(Encoding.UTF8.GetBytes(nineBox));
                }
            }
        }

        [Fact]
        public void TheBigBoxAdOpensItAndGetPaysCoinsAndDiamonds()
        {
            using (var game = new GameHost())
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BigBoxPanel);
                var paid = Record(EventID.OnGetBigBoxMoneyAndDiamond);
                var cuts = game.RecordCuts();
                double coins = game.Player.GetCoinNum();

                // m_GetBtn does not exist until m_BoxBtn has been clicked.
                Assert.StartsWith("no such button", game.Run("click m_GetBtn"));
                game.Run("click m_BoxBtn");
                game.Run("wait 0.1");
                game.Run("click m_GetBtn");
                game.Run("wait 2.5");

                Assert.Equal(coins + (double)paid.Single()[0] + cuts.Sum(), game.Player.GetCoinNum(), 6);
                // The diamond payout is between 10 and 14, and the player ends with exactly that
                // many diamonds.
                Assert.InRange((int)paid[0][1], 10, 14);
                Assert.Equal((int)paid[0][1], game.Player.GetDiamondNum());
                Assert.DoesNotContain("[BigBoxPanel]", game.Screen());
            }
        }

        [Fact]
        public void AGoldRoundBringsAGoldFoodThenARewardOrTheNineBox()
        {
            using (var game = new GameHost())
            {
                var cuts = Record(EventID.OnCutObj);
                // Setting OnGold starts a gold round, which must first bring the gold carrot.
                TSingleton<GoldBoxMgr>.S.OnGold = true;
                Assert.True(WaitFor(game, () => GameObject.Find("CutObj0_CarrotGold(Clone)") != null, 5));
                Assert.True(WaitFor(game, () => TSingleton<GoldBoxMgr>.S.IsCuttingGold, 60));
                // Taps up to 50 times, 0.1 seconds apart, until the gold cut effect appears.
                for (int i = 0; i < 50 && GameObject.Find("CutGoldEffect(Clone)") == null; i++)
                {
                    game.Run("tap");
                    game.Run("wait 0.1");
                }
                Assert.NotNull(GameObject.Find("CutGoldEffect(Clone)"));
                Assert.True(WaitFor(game, () => !TSingleton<GoldBoxMgr>.S.OnGold, 60));
                // The gold round ends with a reward panel before the 40 cuts that normally open
                // one.
                Assert.True(cuts.Count < 40 && RewardPanels.Any(game.Screen().Contains));

                // Setting OnBox brings a gold brick. Its round must open NineBoxPanel and clear
                // OnBox.
                TSingleton<GoldBoxMgr>.S.OnBox = true;
                Assert.True(WaitFor(game, () => GameObject.Find("CutObj0_GoldBrick1(Clone)") != null, 5));
                Assert.True(WaitFor(game, () => game.Screen().Contains("[NineBoxPanel]"), 90));
                Assert.False(TSingleton<GoldBoxMgr>.S.OnBox);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RewardTests
    {
        private static readonly string[] RewardPanels = { "[BoxRewardMoneyPanel]", "[BoxWheelPanel]", "[BoxTryNewPanel]" };

        /// <summary>
        /// The coins the cuts pay from now on, so a test can tell them from a reward's.
        /// </summary>
        private static List<double> RecordCuts()
        {
            var cuts = new List<double>();
            TSingleton<EventSystem>.S.Register(EventID.OnShowCoinNum, (key, args) => cuts.Add((double)args[0]));
            return cuts;
        }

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
            for (float time = 0; time < seconds && !done(); time += 1)
            {
                game.Run("wait 1");
            }
            return done();
        }

        [Fact]
        public void TheMoneyBoxAdPaysThreeTimesAndNoThanksOnce()
        {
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
                    var cuts = RecordCuts();
                    double before = game.Player.GetCoinNum();

                    Assert.Equal("no such button: m_NoThxBtn", game.Run("click m_NoThxBtn"));
                    game.Run("wait 2");
                    Assert.Equal("", game.Run("click " + button));
                    game.Run("wait 2.5");

                    Assert.Equal(rate, (int)paid.Single()[1]);
                    Assert.Equal(before + (double)paid[0][0] * rate + cuts.Sum(), game.Player.GetCoinNum(), 6);
                    Assert.DoesNotContain("[" + panel + "]", game.Screen());
                }
            }
        }
    }
}

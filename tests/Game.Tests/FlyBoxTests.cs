/*
 * Tests the flying reward box: when it appears and comes back, what a click pays and how the tip
 * reports it, a coin reward beyond the int range, and the diamond reward panel. Coins from cuts
 * are recorded and subtracted throughout, so the change left in the balance is the box's reward
 * alone.
 */
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FlyBoxTests
    {
        /// <summary>
        /// The screen line of the box's button while a box is flying.
        /// </summary>
        private const string Box = "button FlyableBox(Clone)/m_Btn";

        [Fact]
        public void TheBoxFliesOnItsTimerPaysWhatItsTipSaysAndComesAgainWhenGone()
        {
            using (var game = new GameHost())
            {
                var cuts = game.RecordCuts();
                // The box must be absent at about 35 s and present by about 37 s.
                game.Run("wait 35");
                Assert.DoesNotContain(Box, game.Screen());
                game.Run("wait 2");
                Assert.Contains(Box, game.Screen());

                // Coins net of cut income before the click. The same subtraction after it leaves
                // only the box's payout.
                double coins = game.Player.GetCoinNum() - cuts.Sum();
                int diamonds = game.Player.GetDiamondNum();
                game.Run("click m_Btn");
                game.Run("wait 0.1");
                string tip = game.Screen();
                Assert.Contains("[EffectActivePanel]", tip);
                Assert.DoesNotContain(Box, tip);
                // Only the EffectActivePanel section, up to the next line that starts a panel, is
                // searched, so a confirm button elsewhere on screen does not count.
                Assert.DoesNotContain("m_ConfirmBtn", tip.Split("[EffectActivePanel]")[1].Split("\n[")[0]);
                game.Run("click m_CloseBtn");

                double gotCoins = game.Player.GetCoinNum() - cuts.Sum() - coins;
                int gotDiamonds = game.Player.GetDiamondNum() - diamonds;
                // ^ is exclusive or: exactly one of coins or diamonds was paid, and the tip must
                // name that amount.
                Assert.True(gotCoins > 0 ^ gotDiamonds > 0);
                Assert.Contains(gotDiamonds > 0
                    ? string.Format(TDLanguageTable.Get("effect_active_diamond_detail"), gotDiamonds)
                    : string.Format(TDLanguageTable.Get("effect_active_gold_detail"), StringHelper.MinifyFormat(gotCoins)), tip);
                Assert.Equal(1, game.Player.totalWatchADCount);

                // About 73 s after the click a new box flies. Left unclicked, it is gone within 31
                // s, and another comes within the next 72 s.
                game.Run("wait 71");
                Assert.DoesNotContain(Box, game.Screen());
                game.Run("wait 2");
                Assert.Contains(Box, game.Screen());

                game.Run("wait 31");
                Assert.DoesNotContain(Box, game.Screen());
                game.Run("wait 72");
                Assert.Contains(Box, game.Screen());
            }
        }

        [Fact]
        public void ACoinBoxPaysItsWholeRewardPastTheIntRange()
        {
            using (var game = new GameHost())
            {
                // Level 1 plus 299 gives level 300. The final assert checks that even the low
                // bound, 120 × 10 × the level 300 cut value, exceeds int.MaxValue, so a reward
                // inside the expected range cannot fit in an int.
                game.Player.AddFoodValueLevel(299);
                var cuts = game.RecordCuts();
                var panel = Object.FindObjectOfType<MainGamePanel>();
                // A box is spawned straight under the main panel and flown as a coin box, without
                // waiting for its timer.
                var box = Object.Instantiate(ResLoader.Allocate("FlyableBox").LoadSync("FlyableBox"), panel.transform, false) as GameObject;
                box.GetComponent<FlyableBox>().Fly("", FlyableBox.FlyBoxType.Coin);
                double coins = game.Player.GetCoinNum() - cuts.Sum();

                Assert.Equal("", game.Run("click m_Btn"));
                game.Run("wait 0.1");
                game.Run("click m_CloseBtn");

                double cutValue = TDFoodValueTable.GetCutValue(300);
                Assert.InRange(game.Player.GetCoinNum() - cuts.Sum() - coins, 120 * 10 * cutValue, 210 * 10 * cutValue);
                Assert.True(120 * 10 * cutValue > int.MaxValue);
            }
        }

        [Fact]
        public void TheFlyBoxRewardPanelGivesItsDiamondsForTheAdAndNothingOnCancel()
        {
            using (var game = new GameHost())
            {
                // Opened directly through UIMgr. The cancel click must close it.
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.FlyBoxRewardPanel, null, 0);
                game.Run("wait 0.1");
                game.Run("click m_CancelBtn");
                game.Run("wait 1");
                Assert.DoesNotContain("[FlyBoxRewardPanel]", game.Screen());

                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.FlyBoxRewardPanel, null, 0);
                game.Run("wait 0.1");
                Assert.Contains("[FlyBoxRewardPanel]", game.Screen());
                // The ad click alone pays nothing. The 100 diamonds arrive only after closing and
                // a 3 s wait, and the panel is gone by then.
                game.Run("click m_AdBtn");
                game.Run("wait 1");
                Assert.Equal(0, game.Player.GetDiamondNum());
                game.Run("click m_CloseBtn");
                game.Run("wait 3");

                Assert.Equal(100, game.Player.GetDiamondNum());
                Assert.DoesNotContain("[FlyBoxRewardPanel]", game.Screen());
            }
        }
    }
}

/*
 * These tests drive a GameHost through text commands such as "click" and "wait", then check the
 * player and shop state and a text dump of the screen after buying, selecting or randomizing
 * foods, knives and boards. OpenShop and CloseShop wrap the panel toggles. KnifeModel and
 * SeenOverPasses read which world prefabs are shown by matching regexes against that dump. Each
 * test builds its own GameHost inside a using block and calls Restart to check that purchases and
 * selections are still there after reloading.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Each toggle helper clicks the button and then waits half a second, so the panel change
        /// has run before the next command or query.
        /// </summary>
        private static void OpenShop(GameHost game)
        {
            game.Run("click m_ShopBtn");
            game.Run("wait 0.5");
        }

        private static void CloseShop(GameHost game)
        {
            game.Run("click m_CloseBtn");
            game.Run("wait 0.5");
        }

        /// <summary>
        /// The knife model the world line shows placed under the knife.
        /// </summary>
        private static string KnifeModel(GameHost game)
        {
            // Group 1 is the word ending in "(Clone)" inside the parentheses after "Knife(Clone)".
            // For example, "Knife(Clone) (Knife4_Machete(Clone))" yields "Knife4_Machete(Clone)".
            // With no match the result is the empty string.
            return Regex.Match(game.Screen(), @"Knife\(Clone\) \((\w+\(Clone\))\)").Groups[1].Value;
        }

        /// <summary>
        /// The prefab names of the foods and knife models the world line shows over some seconds of play.
        /// </summary>
        private static HashSet<string> SeenOverPasses(GameHost game, string prefix)
        {
            var seen = new HashSet<string>();
            // Forty one-second waits cover forty seconds of play, so items chosen at random have
            // many chances to appear. The HashSet drops repeats.
            for (int i = 0; i < 40; i++)
            {
                game.Run("wait 1");
                // Only text after the first "world: " marker is searched, and the call throws if
                // the marker is missing. The lookahead leaves "(Clone)" out of the match:
                // "Knife1_Cleaver(Clone)" gives "Knife1_Cleaver", and a bare "Knife(Clone)" gives
                // "Knife", which is why "Knife" is one of the expected names later.
                foreach (Match name in Regex.Matches(game.Screen().Split("world: ")[1], prefix + @"\w*(?=\(Clone\))"))
                {
                    seen.Add(name.Value);
                }
            }
            return seen;
        }

        [Fact]
        public void AFoodBoughtWithCoinsIsInUseAndComesNextWhenTheShopCloses()
        {
            using (var game = new GameHost())
            {
                OpenShop(game);
                game.Player.SetCoinNum(1500);
                game.Run("click m_FoodTab/m_ShopItemViewList1/m_BuyObj/m_BuyBtn");

                // Starting from 1500 and ending at 500, the second food costs 1000 coins.
                Assert.Equal(500, game.Player.GetCoinNum());
                // Purchase order is kept: the starting food 1001 comes first, then 1002, and the
                // new purchase becomes the selection.
                Assert.Equal(new[] { 1001, 1002 }, game.Shop.boughtFoodIdList);
                Assert.Equal(1002, game.Shop.curSelectedFoodId);
                string screen = game.Screen();
                Assert.Contains("m_FoodTab/m_ShopItemViewList1/m_InUsingObj/m_InUsingText: In use", screen);
                // The food that was in use before now offers a use button instead of the in-use
                // mark.
                Assert.Contains("button m_FoodTab/m_ShopItemViewList0/m_BoughtObj/m_UseBtn", screen);
                Assert.Contains("m_TextCoinNum: 500", screen);

                // The knife stands still while the shop is open.
                game.Run("wait 5");
                Assert.Equal(500, game.Player.GetCoinNum());

                CloseShop(game);
                // The bought cucumber food is the next object spawned once the shop closes.
                Assert.Contains("CutObj2_Cucumber(Clone)", game.Screen());
                game.Run("wait 5");
                Assert.True(game.Player.GetCoinNum() > 500);

                // Restart reloads the game, and the bought list and the selection must come back
                // unchanged.
                game.Restart();
                Assert.Equal(new[] { 1001, 1002 }, game.Shop.boughtFoodIdList);
                Assert.Equal(1002, game.Shop.curSelectedFoodId);
            }
        }

        [Fact]
        public void DiamondsBuyAKnifeAndABoardThatChangeTheWorldAndShortFundsShowTheTip()
        {
            using (var game = new GameHost())
            {
                OpenShop(game);
                // With zero coins the purchase fails, shows a toast and leaves food 1002 unbought.
                game.Player.SetCoinNum(0);
                game.Run("click m_FoodTab/m_ShopItemViewList1/m_BuyObj/m_BuyBtn");
                Assert.Contains("[ToastPanel]\n  text m_Text: Not enough coins", game.Screen());
                Assert.False(game.Shop.IsFoodBought(1002));

                game.Player.AddDiamondNum(100);
                game.Run("click m_ToggleKnife");
                game.Run("click m_KnifeTab/m_ShopItemViewList3/m_BuyObj/m_BuyBtn");
                Assert.Equal(2004, game.Shop.curSelectedKnifeId);
                // The knife's world model switches right away, even while the shop is open.
                Assert.Equal("Knife4_Machete(Clone)", KnifeModel(game));

                game.Run("click m_ToggleBoard");
                game.Run("click m_BoardTab/m_ShopItemViewList3/m_BuyObj/m_BuyBtn");
                game.Run("click m_ToggleFood");
                game.Run("click m_FoodTab/m_ShopItemViewList3/m_BuyObj/m_BuyBtn");
                // Of the 100 diamonds, 80 went to the knife and the board, and the remaining 20
                // are too few for food 1004. The lifetime total stays at 100 because spending does
                // not lower it.
                Assert.Equal(20, game.Player.GetDiamondNum());
                Assert.Equal(100, game.Player.totalGetDiamond);
                Assert.False(game.Shop.IsFoodBought(1004));
                Assert.Contains("text m_Text: Not enough diamonds", game.Screen());
                Assert.Contains("Board4_Birch(Clone)", game.Screen());

                // An owned item is used again from its use button or its icon.
                game.Run("click m_ToggleBoard");
                game.Run("click m_BoardTab/m_ShopItemViewList0/m_BoughtObj/m_UseBtn");
                game.Run("click m_ToggleKnife");
                game.Run("click m_KnifeTab/m_ShopItemViewList0/m_ItemIcon");
                game.Run("wait 0.1");
                Assert.Contains("Board1_Oak(Clone)", game.Screen());
                Assert.DoesNotContain("Board4_Birch", game.Screen());
                Assert.Equal("Knife1_Cleaver(Clone)", KnifeModel(game));
                // Knife 2004 is no longer in use, so it shows "Owned".
                Assert.Contains("m_KnifeTab/m_ShopItemViewList3/m_BoughtObj/m_BoughtText: Owned", game.Screen());

                game.Run("click m_ToggleBoard");
                // Birch is chosen again before Restart to show that the board and knife choices
                // are each saved.
                game.Run("click m_BoardTab/m_ShopItemViewList3/m_BoughtObj/m_UseBtn");
                game.Restart();
                Assert.Contains("Board4_Birch(Clone)", game.Screen());
                Assert.Equal("Knife1_Cleaver(Clone)", KnifeModel(game));
            }
        }

        [Fact]
        public void RandomPicksTheNextFoodAndKnifeAmongTheUnlockedOnes()
        {
            using (var game = new GameHost())
            {
                OpenShop(game);
                // 1e+100 coins remove coin price as a limit for the rest of the test.
                game.Player.AddCoinNum(1e+100);
                game.Player.AddDiamondNum(100);
                game.Run("click m_FoodTab/m_ShopItemViewList1/m_BuyObj/m_BuyBtn");
                game.Run("click m_FoodTab/Random/m_UseObj/m_useBtn");
                game.Run("click m_ToggleKnife");
                game.Run("click m_KnifeTab/m_ShopItemViewList3/m_BuyObj/m_BuyBtn");
                game.Run("wait 0.1");
                game.Run("click m_KnifeTab/Random/m_UseObj/m_useBtn");
                Assert.Contains("m_KnifeTab/Random/m_InUseObj/m_inUseText: In use", game.Screen());
                Assert.DoesNotContain("m_InUsingText", game.Screen());
                CloseShop(game);

                Assert.Subset(new HashSet<string> { "CutObj1_CarrotYellow", "CutObj2_Cucumber" }, SeenOverPasses(game, "CutObj"));
                Assert.Subset(new HashSet<string> { "Knife", "Knife1_Cleaver", "Knife4_Machete" }, SeenOverPasses(game, "Knife"));
                // Each draw packs a food id and a knife id into one number so that they can be
                // split again. For example, 1002 * 10000 + 2004 = 10022004, and / 10000 gives 1002
                // while % 10000 gives 2004. The sorted distinct ids must equal exactly the
                // unlocked ones, so locked ids never come up and both unlocked ids do.
                var picks = Enumerable.Range(0, 50).Select(i => game.Shop.GetRandomUnlockedFoodId() * 10000 + game.Shop.GetRandomUnlockedKnifeId()).ToList();
                Assert.Equal(new[] { 1001, 1002 }, picks.Select(p => p / 10000).Distinct().OrderBy(id => id));
                Assert.Equal(new[] { 2001, 2004 }, picks.Select(p => p % 10000).Distinct().OrderBy(id => id));

                game.Restart();
                // The random choices are saved as flags and survive Restart.
                Assert.True(game.Shop.selectRandomFood && game.Shop.selectRandomKnife);
                OpenShop(game);
                Assert.Contains("m_FoodTab/Random/m_InUseObj/m_inUseText: In use", game.Screen());

                // The closed shop's random item no longer follows the selection.
                GameObject inUse = GameObject.Find("m_FoodTab/Random/m_InUseObj");
                CloseShop(game);
                game.Shop.OnFoodSelected(1001);
                TSingleton<EventSystem>.S.Send(EventID.OnNewItemSelected, ShopItemType.Food);
                Assert.True(inUse.activeSelf);
            }
        }

        [Fact]
        public void AdsBuyAnAdItemAndLifetimeAdsUnlockATotalAdItem()
        {
            using (var game = new GameHost())
            {
                OpenShop(game);
                // Food slot 4 is paid for with ads: each click counts one watch, and the price
                // text shows the progress.
                game.Run("click m_FoodTab/m_ShopItemViewList4/m_BuyObj/m_BuyBtn");
                game.Run("wait 0.1");
                Assert.Contains("m_FoodTab/m_ShopItemViewList4/m_BuyObj/m_PriceText: 1/3", game.Screen());
                Assert.Equal(1, game.Shop.GetCurADCount(1005));
                for (int i = 0; i < 2; i++)
                {
                    game.Run("click m_FoodTab/m_ShopItemViewList4/m_BuyObj/m_BuyBtn");
                    game.Run("wait 0.1");
                }
                // The third ad completes the price, and the food is bought and selected.
                Assert.True(game.Shop.IsFoodBought(1005));
                Assert.Equal(1005, game.Shop.curSelectedFoodId);

                // Pear unlocks at 10 lifetime ads; its prestige level still keeps it from use.
                game.Player.AddTotalWatchADCount(6);
                Assert.False(game.Shop.IsFoodBought(1012));
                // Three shop ads plus 6 make 9, which is still locked, and the seventh extra ad
                // reaches 10.
                game.Player.AddTotalWatchADCount(1);
                Assert.True(game.Shop.IsFoodBought(1012));
                // After 2.5 seconds a one-button confirm panel is showing. Clicking the unlocked
                // food's icon then leaves 1005 selected.
                game.Run("wait 2.5");
                Assert.Contains("[ConfirmOneBtnPanel]", game.Screen());
                game.Run("click m_FoodTab/m_ShopItemViewList11/m_ItemIcon");
                Assert.Equal(1005, game.Shop.curSelectedFoodId);
            }
        }
    }
}

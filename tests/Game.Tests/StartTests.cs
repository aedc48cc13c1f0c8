/*
 * A single test checks that a new game opens on the main panel and that pressing A leaves diamonds
 * at 0. It then adds coins and checks that their amount is saved and shown in minified form after
 * Restart.
 */
using Ixberex;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsOnTheMainPanelWithTheSavedCoins()
        {
            using (var game = new GameHost())
            {
                Assert.Contains("[MainGamePanel]", game.Screen());
                game.Run("key A");
                Assert.Equal(0, game.Player.GetDiamondNum());
                game.Player.AddCoinNum(1234);
                double coins = game.Player.GetCoinNum();

                game.Restart();

                Assert.Equal(coins, game.Player.GetCoinNum());
                Assert.Contains("m_CoinNumText: " + StringHelper.MinifyFormat(coins), game.Screen());
            }
        }
    }
}

/*
 * Tests the cutting loop: each stroke pays its table value, a critical multiplies it, the waiting
 * food slides onto the board, taps quicken the knife, and a restart keeps the save.
 * CutsWithCriticRate rewrites the loaded KnifeCritic table so that the critic chance is fixed at 0
 * or 100. It then runs ten seconds, checks that the coin total grew by exactly the recorded cuts,
 * and puts the original table back in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ixberex;
using ShatterToolkit;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CuttingTests
    {
        /// <summary>
        /// Runs the game with every critic rate of the table set to the given percentage.
        /// </summary>
        private static List<double> CutsWithCriticRate(int rate)
        {
            // The table is tab-separated with a header line. From the second line on, column 2 of
            // each row with at least three cells is overwritten with the rate. Shorter lines, such
            // as a trailing blank one, are left unchanged.
            string table = Resources.Load<TextAsset>("Data/KnifeCritic").text;
            string[] lines = table.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                if (cells.Length > 2)
                {
                    cells[2] = rate.ToString();
                    lines[i] = string.Join("\t", cells);
                }
            }
            // The change is parsed into the static table, outside any GameHost, so it has to be
            // undone explicitly.
            TDKnifeCriticTable.Parse(Encoding.UTF8.GetBytes(string.Join("\n", lines)));
            try
            {
                using (var game = new GameHost())
                {
                    var cuts = game.RecordCuts();
                    double before = game.Player.GetCoinNum();
                    game.Run("wait 10");

                    // The balance must rise by exactly the sum of the reported cuts, so no payment
                    // is missed or counted twice.
                    Assert.Equal(before + cuts.Sum(), game.Player.GetCoinNum());
                    // A ShatterTool named with a "piece" ending shows that the food was really
                    // split.
                    Assert.Contains(Object.FindObjectsOfType<ShatterTool>(), tool => tool.name.EndsWith("piece"));
                    Assert.Contains("m_CoinNumText: " + StringHelper.MinifyFormat(game.Player.GetCoinNum()), game.Screen());
                    return cuts;
                }
            }
            finally
            {
                // Runs even when an assertion throws, so later tests see the real critic rates
                // again.
                TDKnifeCriticTable.Parse(Encoding.UTF8.GetBytes(table));
            }
        }

        [Fact]
        public void EachStrokeSplitsTheFoodAndPaysTheTableValue()
        {
            var cuts = CutsWithCriticRate(0);

            Assert.NotEmpty(cuts);
            // At rate 0, every cut pays level 1's cut value.
            Assert.All(cuts, coins => Assert.Equal(TDFoodValueTable.GetCutValue(1), coins));
        }

        [Fact]
        public void ACriticFromTheTableMultipliesTheCut()
        {
            var cuts = CutsWithCriticRate(100);

            Assert.NotEmpty(cuts);
            // At rate 100, every cut pays level 1's value times level 1's critic multiplier.
            Assert.All(cuts, coins => Assert.Equal(TDFoodValueTable.GetCutValue(1) * TDCriticValueTable.GetCriticValue(1), coins));
        }

        [Fact]
        public void AfterAPassTheWaitingFoodSlidesOntoTheBoard()
        {
            using (var game = new GameHost())
            {
                // Foods are told apart by x: 0 is the board and -6 the waiting spot. Single fails
                // unless exactly one food sits at each.
                CutObjConfig cut = Object.FindObjectsOfType<CutObjConfig>().Single(food => food.transform.position.x == 0);
                CutObjConfig waiting = Object.FindObjectsOfType<CutObjConfig>().Single(food => food.transform.position.x == -6);

                game.Run("wait 30");

                // Unity's overloaded == reports a destroyed object as null, so this checks that
                // the cut food was destroyed.
                Assert.True(cut == null);
                // Compared to three decimal places, since the slide ends on a float position.
                Assert.Equal(0, waiting.transform.position.x, 3);
                // A new food must have taken the waiting spot.
                Assert.Contains(Object.FindObjectsOfType<CutObjConfig>(), food => food.transform.position.x == -6);
            }
        }

        [Fact]
        public void TappingQuickensTheKnife()
        {
            using (var game = new GameHost())
            {
                var cuts = game.RecordCuts();
                game.Run("wait 20");
                // The number of cuts in 20 s without taps is the baseline. A hundred taps 0.18 s
                // apart span only 18 s, so more cuts in less time show the knife was quickened.
                int alone = cuts.Count;

                cuts.Clear();
                for (int i = 0; i < 100; i++)
                {
                    game.Run("tap");
                    game.Run("wait 0.18");
                }

                Assert.True(cuts.Count > alone, cuts.Count + " cuts with taps, " + alone + " without");

                // A quickened cut shows the food's effect, which goes back to its pool a second later.
                game.Run("wait 1.1");
                Transform pool = Object.FindObjectOfType<GameObjectPoolMgr>().transform;
                // The returned effect is looked for by its name prefix among the children of the
                // pool manager's transform.
                Assert.Contains(Enumerable.Range(0, pool.childCount).Select(pool.GetChild), effect => effect.name.StartsWith("RabishBlock"));
            }
        }

        [Fact]
        public void AStartAgainKeepsCoinsDiamondsLevelsAndTheShop()
        {
            using (var game = new GameHost())
            {
                // Coins, diamonds, the food value level and a bought knife are all changed before
                // the restart.
                game.Player.AddCoinNum(1e+100);
                game.Player.AddDiamondNum(100);
                game.Player.AddFoodValueLevel(4);
                game.Shop.OnKnifeBought(2002);
                // Saved under a comma locale, read under another.
                GameHost.InCulture("de-DE", () => game.Player.AddCoinNum(5e99));
                double coins = game.Player.GetCoinNum();

                game.Restart();

                Assert.Equal(coins, game.Player.GetCoinNum());
                Assert.Equal(100, game.Player.GetDiamondNum());
                // Adding 4 levels is expected to give level 5, so a new save starts at level 1.
                Assert.Equal(5, game.Player.foodValuelLevel);
                Assert.Contains(2002, game.Shop.boughtKnifeIdList);
            }
        }
    }
}

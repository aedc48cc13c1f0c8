/*
 * Tests the garage, which the garage_system_test remote config key switches on: badges buy and
 * level up kits, kits pay coins on their cool-down, the level stops at the table's last row, and a
 * restart spawns the unlocked kits again. Kits() lists the spawned kits by sorted name, so
 * comparisons do not depend on scene order. RecordPayments captures each kit payment from its own
 * event.
 */
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GarageTests
    {
        /// <summary>
        /// Passed to GameHost, which writes it as RemoteConfig.json into the save folder before the
        /// game boots.
        /// </summary>
        private const string GarageOn = "{\"garage_system_test\": \"1\"}";

        /// <summary>
        /// The coins of each kit payment, as the kits report them.
        /// </summary>
        private static List<double> RecordPayments()
        {
            var payments = new List<double>();
            TSingleton<EventSystem>.S.Register(EventID.OnShowGarageKitCoinNum, (key, args) => payments.Add((double)args[0]));
            return payments;
        }

        private static string[] Kits()
        {
            // Sorted by name so the arrays below compare the same whatever order the scene
            // returns.
            return Object.FindObjectsOfType<GarageKit>().Select(kit => kit.name).OrderBy(name => name).ToArray();
        }

        [Fact]
        public void BuyingTheFirstBadgeSpawnsAKitThatPaysAndALevelUpRaisesItsPay()
        {
            using (var game = new GameHost(GarageOn))
            {
                Assert.Contains("[GarageHomePanel]", game.Screen());
                Assert.Contains("m_Badge1/m_Button", game.Screen());
                Assert.DoesNotContain("m_Badge2", game.Screen());
                var payments = RecordPayments();

                // Exactly the level 0 upgrade cost is added, enough to reach level 1.
                game.Player.AddCoinNum(TDGarageKit1ConfigTable.GetUpgradeCost(0));
                game.Run("click m_Badge1/m_Button");
                game.Run("wait 7");

                Assert.Equal(1, game.Player.garageKit1Level);
                Assert.Equal(new[] { "GarageKit1(Clone)" }, Kits());
                Assert.Contains("m_Badge2/m_Button", game.Screen());
                Assert.NotEmpty(payments);
                // Each payment must equal the level's coin value times its cool-down time, here
                // for level 1.
                Assert.All(payments, coins => Assert.Equal(TDGarageKit1ConfigTable.GetCoinValue(1) * TDGarageKit1ConfigTable.GetCDTime(1), coins));

                game.Player.AddCoinNum(TDGarageKit1ConfigTable.GetUpgradeCost(1));
                game.Run("click m_Badge1/m_Button");
                // Cleared after the upgrade click, so only payments made at level 2 are checked.
                payments.Clear();
                game.Run("wait 7");

                Assert.Equal(2, game.Player.garageKit1Level);
                Assert.NotEmpty(payments);
                Assert.All(payments, coins => Assert.Equal(TDGarageKit1ConfigTable.GetCoinValue(2) * TDGarageKit1ConfigTable.GetCDTime(2), coins));
            }
        }

        [Fact]
        public void ShortOfCoinsABadgeShowsTheTipAndUnlocksNothing()
        {
            using (var game = new GameHost(GarageOn))
            {
                // No coins are added first, so the badge click is expected to fail: a toast, level
                // 0 and no kit.
                game.Run("click m_Badge1/m_Button");

                Assert.Contains("[ToastPanel]", game.Screen());
                Assert.Equal(0, game.Player.garageKit1Level);
                Assert.Empty(Kits());
            }
        }

        [Fact]
        public void WithTheSwitchOffNoGarageShows()
        {
            using (var game = new GameHost())
            {
                string screen = game.Screen();

                Assert.Contains("[MainGamePanel]", screen);
                // With no remote config, nothing named Garage or any badge may appear on screen.
                Assert.DoesNotContain("Garage", screen);
                Assert.DoesNotContain("m_Badge", screen);
            }
        }

        [Fact]
        public void AKitClimbsToTheTopOfItsShortLadderWithoutErrorsAndFreeLevelsStopThere()
        {
            using (var game = new GameHost(GarageOn))
            {
                // Past the free-level offer's cool-down, with coins for two levels only, so the
                // second click weighs the offer against the rest of the ladder.
                game.Run("wait 51");
                var errors = new List<string>();
                Application.LogCallback onLog = (condition, stack, type) =>
                {
                    if (type == LogType.Error || type == LogType.Exception)
                    {
                        errors.Add(condition);
                    }
                };
                Application.logMessageReceived += onLog;
                try
                {
                    // GetUpgradeLevelsCost(0, 2) is the price of levels 1 and 2 together, and the
                    // level must be exactly 2 afterwards.
                    game.Player.AddCoinNum(TDGarageKit1ConfigTable.GetUpgradeLevelsCost(0, 2));
                    game.Run("click m_Badge1/m_Button");
                    game.Run("click m_Badge1/m_Button");
                    Assert.Equal(2, game.Player.garageKit1Level);

                    game.Player.AddCoinNum(1e+100);
                    // Twelve more clicks with ample coins must reach the top level, count − 1, and
                    // stop there.
                    for (int i = 0; i < 12; i++)
                    {
                        game.Run("click m_Badge1/m_Button");
                    }
                    Assert.Equal(TDGarageKit1ConfigTable.count - 1, game.Player.garageKit1Level);
                    // The badge's level text must show the same top level.
                    Assert.Contains("m_Badge1/m_LevelText: Level:" + game.Player.garageKit1Level, game.Screen());

                    // Twenty free levels at the top must neither push past count − 1 nor log an
                    // error.
                    game.Player.AddGarageKit1Level(20);
                    game.Run("wait 4");
                    Assert.Equal(TDGarageKit1ConfigTable.count - 1, game.Player.garageKit1Level);
                }
                finally
                {
                    Application.logMessageReceived -= onLog;
                }
                // Checked after the handler is removed, so errors from the whole climb are
                // covered.
                Assert.Empty(errors);
            }
        }

        [Fact]
        public void AStartAgainRespawnsTheUnlockedKitsAndKeySSpawnsTheNext()
        {
            using (var game = new GameHost(GarageOn))
            {
                game.Player.AddCoinNum(TDGarageKit1ConfigTable.GetUpgradeCost(0));
                game.Run("click m_Badge1/m_Button");

                // The restart uses the same save, so the level 1 kit must be spawned again and
                // badge 2 still offered.
                game.Restart();

                Assert.Equal(new[] { "GarageKit1(Clone)" }, Kits());
                Assert.Contains("m_Badge2/m_Button", game.Screen());

                // The S key is expected to spawn the next kit, so both kits then exist.
                game.Run("key S");

                Assert.Equal(new[] { "GarageKit1(Clone)", "GarageKit2(Clone)" }, Kits());
            }
        }
    }
}

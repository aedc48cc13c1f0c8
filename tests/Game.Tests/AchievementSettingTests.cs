/*
 * Drives the game through GameHost with scripted taps, waits, clicks and key presses, then checks
 * the statistics in the statics data, the settings panel text, the achievement list and toasts,
 * the audio switches, the feedback and privacy hand-offs, and the back key. Each test builds its
 * own GameHost in a using block, so it starts on a fresh save folder that is removed even when an
 * assertion throws. The helpers read the singletons on every call, so they see what the game holds
 * at that moment, including after a restart. Screen text is matched as "name: value" lines from
 * the host's screen description.
 */
using System.Collections.Generic;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AchievementSettingTests
    {
        /// <summary>
        /// Fetched anew on each access instead of being cached, so assertions made after
        /// game.Restart read the state the game holds then.
        /// </summary>
        private static StaticsData Statics
        {
            get { return TSingleton<GameDataMgr>.S.GetStaticsData(); }
        }

        private static AchievementMgr.AchievementData Achievement(int id)
        {
            return TSingleton<AchievementMgr>.S.GetAchievementData(id);
        }

        /// <summary>
        /// GameObject.Find yields null for an absent name, so a missing image ends the test with an
        /// exception instead of reading as hidden.
        /// </summary>
        private static bool Shown(string imageName)
        {
            return GameObject.Find(imageName).GetComponent<Image>().enabled;
        }

        [Fact]
        public void CutsTapsAndBoostsCountInTheStatisticsAndTheAchievementList()
        {
            using (var game = new GameHost())
            {
                // Twenty taps 0.18 s apart, 3.6 s in all, raise the tap counter clickTime and
                // produce cuts before the long wait.
                for (int i = 0; i < 20; i++)
                {
                    game.Run("tap");
                    game.Run("wait 0.18");
                }
                // Brings the clock to about 41.7 s (0.1 s boot, plus 3.6 s of tapping, plus 38 s).
                // That is past the 41 s at which BoostTests also finds the speed boost button, so
                // it can be taken once here.
                game.Run("wait 38");
                game.Run("click m_VideoBoostSpeedBtn");
                game.Run("wait 1");
                game.Run("click m_CloseBtn");
                game.Run("wait 1");
                // The panel shows the totals as they stand when it opens.
                double gold = game.Player.totalGetCoinNum;
                // gold is read before this click because the knife keeps earning while the panel
                // is open.
                game.Run("click m_SettingBtn");
                string settings = game.Screen();

                Assert.True(Statics.allFoodCutCount > 0 && Statics.clickTime > 0);
                // The test expects every cut so far to have landed on food 1001, so that food's
                // count equals the overall total.
                Assert.Equal(Statics.allFoodCutCount, Statics.GetFoodCutData(1001).cutCount);
                Assert.Equal(1, Statics.useSpeedBoostTime);
                Assert.Contains("m_CutCountDetail: " + Statics.clickTime, settings);
                Assert.Contains("m_CutFoodCountDetail: " + Statics.allFoodCutCount, settings);
                // Formatted with MinifyFormat, as the panel's text is expected to be, so the match
                // holds however large the total has grown.
                Assert.Contains("m_DataGoldDetail: " + StringHelper.MinifyFormat(gold), settings);

                game.Run("click m_CloseBtn");
                game.Run("wait 1");
                game.Run("click m_AchievementBtn");
                // The bracketed index picks one of the cloned achievement rows. Selecting its
                // toggle makes that row's progress text appear on screen.
                game.Run("click AchievementItem(Clone)[11]/m_SelectedToggle");
                Assert.Contains("m_ProgressText: 1/3", game.Screen());
                game.Run("click AchievementItem(Clone)[22]/m_SelectedToggle");
                // Row 22's progress is expected to follow clickTime against a target of 100.
                Assert.Contains("m_ProgressText: " + Statics.clickTime + "/100", game.Screen());
            }
        }

        [Fact]
        public void AReachedAchievementShowsItsToastAndStaysDoneAfterARestart()
        {
            using (var game = new GameHost())
            {
                // One grant of 1e+100 coins crosses two coin achievements at once. The test
                // expects achievement 8's toast first and achievement 9's only 1.5 s later, so the
                // toasts follow one another instead of overlapping.
                game.Player.AddCoinNum(1e+100);
                Assert.Contains("m_Content: " + Achievement(8).description, game.Screen());
                game.Run("wait 1.5");
                Assert.Contains("m_Content: " + Achievement(9).description, game.Screen());

                // Restart quits and boots again on the same save folder. The done flags must
                // therefore come from the save, and no toast may replay for achievements that are
                // already done.
                game.Restart();

                Assert.True(Achievement(8).isDone && Achievement(9).isDone);
                Assert.DoesNotContain("[AchievementToastPanel]", game.Screen());
                game.Run("click m_AchievementBtn");
                // The two coin achievements count as done, out of 23 in the list.
                Assert.Contains("m_AllProgressText: 2/23", game.Screen());
                game.Run("click AchievementItem(Clone)[9]/m_SelectedToggle");
                // The expected line fills the achievement_finishdata template from the language
                // table with achievement 9's globalFinish value.
                Assert.Contains("m_GlobalText: " + string.Format(TDLanguageTable.Get("achievement_finishdata"), Achievement(9).globalFinish), game.Screen());
            }
        }

        [Fact]
        public void TheHundredthCutFinishesTheTotalAndTheSelectedFoodTargets()
        {
            using (var game = new GameHost())
            {
                var done = new List<int>();
                // Registered before the counters are changed, so every completion during the wait
                // is captured in order. args[0] carries the finished achievement's data.
                TSingleton<EventSystem>.S.Register(EventID.OnAchievementDone, (key, args) => done.Add(((AchievementMgr.AchievementData)args[0]).id));
                // Both the total and food 1001's count sit one short of 100. The next cut during
                // the 45 s wait crosses both, and the test expects achievements 1 and 3 in that
                // order, while achievement 2 stays open.
                Statics.allFoodCutCount = 99;
                Statics.GetFoodCutData(1001).cutCount = 99;

                game.Run("wait 45");

                Assert.Equal(new[] { 1, 3 }, done);
                Assert.False(Achievement(2).isDone);
            }
        }

        [Fact]
        public void BuyingFinishesOnlyTheAchievementOfThatItem()
        {
            using (var game = new GameHost())
            {
                // Each purchase is written to the shop data and then reported to AchievementMgr as
                // a separate call. The test performs both steps for each item.
                game.Shop.OnFoodBought(1003);
                TSingleton<AchievementMgr>.S.OnFoodUnlocked(1003);
                game.Shop.OnKnifeBought(2002);
                TSingleton<AchievementMgr>.S.OnKnifeUnlocked(2002);

                Assert.False(Achievement(5).isDone);
                Assert.True(Achievement(7).isDone);
                // Achievement 6 is expected to count both purchases, while achievement 5 stays
                // open.
                Assert.Equal(2, Achievement(6).curValue);
            }
        }

        [Fact]
        public void MusicAndSoundSwitchesFlipAndLastAcrossARestart()
        {
            using (var game = new GameHost())
            {
                game.Run("click m_SettingBtn");
                // One click on each switch turns it off, so the off images show and the on images
                // are hidden.
                game.Run("click m_MusicBtn");
                game.Run("click m_SoundBtn");

                Assert.True(Shown("m_MusicOffImage") && !Shown("m_MusicOnImage") && Shown("m_SoundOffImage"));

                game.Restart();
                game.Run("click m_SettingBtn");

                // After the restart, both flags must come back off from the save. One more click
                // on the music switch turns only music back on.
                Assert.False(TMonoSingleton<AudioMgr>.S.isMusicEnable || TMonoSingleton<AudioMgr>.S.isSoundEnable);
                Assert.True(Shown("m_MusicOffImage") && Shown("m_SoundOffImage"));
                game.Run("click m_MusicBtn");
                Assert.True(TMonoSingleton<AudioMgr>.S.isMusicEnable && Shown("m_MusicOnImage"));
            }
        }

        [Fact]
        public void FeedbackAndPrivacyAreHandedOn()
        {
            // Every Unity log line is collected, because the feedback mail and the opened link are
            // observed only through what the game logs.
            var log = new List<string>();
            Application.LogCallback record = (condition, stackTrace, type) => log.Add(condition);
            // Removed in the finally block, so a failing assertion does not leave the handler
            // attached while later tests run; they run one at a time.
            Application.logMessageReceived += record;
            try
            {
                using (var game = new GameHost())
                {
                    game.Run("click m_SettingBtn");
                    game.Run("click m_FeedbackBtn");
                    // The test expects the host's reply to typing into InputField to be empty. The
                    // second feedback click then sends the typed text.
                    Assert.Equal("", game.Run("type InputField more knives"));
                    game.Run("click m_FeedbackBtn");
                    game.Run("click m_PrivacyBtn");
                }
            }
            finally
            {
                Application.logMessageReceived -= record;
            }

            // Exactly one feedback mail line may be logged, and it must end with the typed text.
            Assert.Single(log, line => line.StartsWith("feedback mail"));
            Assert.EndsWith("more knives", log.Find(line => line.StartsWith("feedback mail")));
            Assert.Contains("OpenURL https://www.privacy.example/privacy/policy.html", log);
        }

        [Fact]
        public void TheBackKeyHidesTheSettingsAndNotTheMainPanel()
        {
            using (var game = new GameHost())
            {
                game.Run("click m_SettingBtn");
                // The first Escape closes the settings panel. The second must leave the main panel
                // in place.
                game.Run("key Escape");
                game.Run("wait 1");

                Assert.DoesNotContain("[SettingPanel]", game.Screen());

                game.Run("key Escape");
                game.Run("wait 1");

                Assert.Contains("[MainGamePanel]", game.Screen());
            }
        }
    }
}

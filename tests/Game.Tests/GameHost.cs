using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Ixberex;
using SydaTia.Game;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the example host does, with a save folder of its own, and drives it with
    /// the host's commands.
    /// </summary>
    public sealed class GameHost : IDisposable
    {
        private readonly string m_DataDir;

        public GameHost(string remoteConfig = null)
        {
            m_DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_DataDir);
            if (remoteConfig != null)
            {
                File.WriteAllText(Path.Combine(m_DataDir, "RemoteConfig.json"), remoteConfig);
            }
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_DataDir);
            Start();
        }

        public PlayerInfoData Player
        {
            get { return TSingleton<GameDataMgr>.S.GetPlayerInfoData(); }
        }

        public ShopData Shop
        {
            get { return TSingleton<GameDataMgr>.S.GetShopData(); }
        }

        /// <summary>
        /// The coins of each stroke from now on, as the knife reports them.
        /// </summary>
        public List<double> RecordCuts()
        {
            var cuts = new List<double>();
            TSingleton<EventSystem>.S.Register(EventID.OnShowCoinNum, (key, args) => cuts.Add((double)args[0]));
            return cuts;
        }

        /// <summary>
        /// Runs the action under the named culture, then puts the current one back.
        /// </summary>
        public static void InCulture(string name, Action action)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try
            {
                action();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        public string Run(string line)
        {
            return EngineHost.Execute(line);
        }

        public string Screen()
        {
            return EngineHost.DescribeScreen();
        }

        /// <summary>
        /// Quits and starts again on the same save.
        /// </summary>
        public void Restart()
        {
            EngineHost.Quit();
            Start();
        }

        /// <summary>
        /// Sends the game to the background, moves the saved last play time the given seconds
        /// back, and brings the game back.
        /// </summary>
        public void Away(long seconds)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationPauseChange, true);
            Player.lastPlayTime = ((long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds - seconds).ToString();
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationPauseChange, false);
        }

        public void Dispose()
        {
            EngineHost.Quit();
            EngineHost.Reset();
            Directory.Delete(m_DataDir, true);
        }

        private static void Start()
        {
            EngineHost.Boot();
            UnityEngine.Random.InitState(1);
            new GameObject("GameMgr").AddComponent<GameMgr>();
            EngineHost.RunSeconds(0.1f);
        }
    }
}

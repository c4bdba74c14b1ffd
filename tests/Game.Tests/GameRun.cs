using System;
using System.IO;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One game started as the host starts it (GameplayMgr on the stand-in's player loop), on a
    /// data folder of its own, driven by host commands.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public readonly string DataPath;
        private readonly string[] m_Config;

        public GameRun(params string[] config)
        {
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            m_Config = config;
            StartLog = Start();
        }

        /// <summary>
        /// The running game's player data.
        /// </summary>
        public static PlayerInfoData PlayerInfo
        {
            get { return TSingleton<GameDataMgr>.S.GetPlayerInfoData(); }
        }

        /// <summary>
        /// What the game printed while it started.
        /// </summary>
        public string StartLog { get; private set; }

        private string Start()
        {
            StringWriter output = new StringWriter();
            Player.Output = output;
            Player.Start(typeof(GameplayMgr), DataPath, 1, m_Config);
            return output.ToString();
        }

        /// <summary>
        /// Runs the commands and returns what they printed.
        /// </summary>
        public string Run(params string[] commands)
        {
            StringWriter output = new StringWriter();
            Player.Output = output;
            foreach (string command in commands)
            {
                Player.Execute(command);
            }
            return output.ToString();
        }

        /// <summary>
        /// Quits (which saves) and starts again on the same data folder.
        /// </summary>
        public string Restart()
        {
            Player.Quit();
            StartLog = Start();
            return StartLog;
        }

        /// <summary>
        /// The text or sprite the ui command shows for the object at path, or null.
        /// </summary>
        public string Ui(string path)
        {
            foreach (string line in Run("ui").Split('\n'))
            {
                if (line.StartsWith(path + " "))
                {
                    return line.Substring(path.Length + 1).Trim();
                }
            }
            return null;
        }

        public void Dispose()
        {
            Player.Reset();
            if (Directory.Exists(DataPath))
            {
                Directory.Delete(DataPath, true);
            }
        }
    }
}

using System;
using System.IO;
using System.Reflection;
using LeaderboardServerStandIn;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test gets a fresh data folder and a reset engine.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        private LeaderboardServer m_server;

        protected GameTest()
        {
            Directory.CreateDirectory(DataDir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("SIGNIN", null);
            Environment.SetEnvironmentVariable("STORAGE_PERMISSION", null);
            Environment.SetEnvironmentVariable("LEADERBOARD_PORT", null);
            Player.Reset();
            ForgetSingletons();
            TimeManager.Reset();
        }

        /// <summary>A new launch of the game: its singletons are made again on first use, and what a run remembers is forgotten.</summary>
        protected static void ForgetSingletons()
        {
            foreach (Type type in typeof(UserProfile).Assembly.GetTypes())
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool runState = field.FieldType == type || type == typeof(StaticData) || field.Name == "m_played" || field.Name == "m_gamepadConnected";
                    if (runState && !field.IsInitOnly && !field.IsLiteral && !type.ContainsGenericParameters)
                    {
                        field.SetValue(null, null);
                    }
                }
            }
        }

        /// <summary>The game is quit and started again from the same saved data.</summary>
        protected static void Relaunch()
        {
            Player.Quit();
            Player.Reset();
            ForgetSingletons();
        }

        /// <summary>A promo in the data folder's promo/, its data and a 256 pixel wide spring.png, served at the settings' address.</summary>
        protected void ServePromo(string p_promoData)
        {
            string promo = Path.Combine(DataDir, "promo");
            Directory.CreateDirectory(promo);
            File.WriteAllText(Path.Combine(promo, "promo_data.json"), p_promoData);
            File.WriteAllBytes(Path.Combine(promo, "spring.png"), new byte[24] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 1, 0, 0, 0, 0, 64 });
            m_server = LeaderboardServer.Start(0);
            Environment.SetEnvironmentVariable("LEADERBOARD_PORT", m_server.Port.ToString());
        }

        public void Dispose()
        {
            m_server?.Stop();
            Player.Reset();
            Directory.Delete(DataDir, true);
        }
    }
}

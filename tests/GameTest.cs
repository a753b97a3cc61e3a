using System;
using System.IO;
using System.Reflection;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test gets a fresh data folder and a reset engine.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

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

        public void Dispose()
        {
            Player.Reset();
            Directory.Delete(DataDir, true);
        }
    }
}

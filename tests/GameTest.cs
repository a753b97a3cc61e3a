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
            Environment.SetEnvironmentVariable("LEADERBOARD_PORT", null);
            Player.Reset();
            ForgetSingletons();
        }

        /// <summary>A new launch of the game: its singletons are made again on first use.</summary>
        protected static void ForgetSingletons()
        {
            foreach (Type type in typeof(UserProfile).Assembly.GetTypes())
            {
                FieldInfo instance = type.GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic);
                if (instance != null && !type.ContainsGenericParameters)
                {
                    instance.SetValue(null, null);
                }
            }
        }

        public void Dispose()
        {
            Player.Reset();
            Directory.Delete(DataDir, true);
        }
    }
}

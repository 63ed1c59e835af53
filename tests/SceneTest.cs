using System;
using System.IO;
using System.Linq;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A fresh start of the game for each test: its own data folder, a fixed random seed, scene 0
    /// built by the start program; typed commands drive it as a player would.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected readonly Session game = new Session();
        readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        protected SceneTest()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            Environment.SetEnvironmentVariable("GAME_SEED", "7");
            game.Begin();
        }

        /// <summary>Runs the commands in order and returns what the last one printed; a step that finds nothing to act on fails.</summary>
        protected string Do(params string[] commands)
        {
            string output = "";
            foreach (string command in commands)
            {
                output = game.Run(command);
                Assert.False(output.StartsWith("no active ") || output.StartsWith("unknown "), command + ": " + output + "\n" + Screen);
            }
            return output;
        }

        protected string Screen => game.Screen();

        protected static bool Logged(string text) => UnityEngine.Debug.History.Any(l => l.Contains(text));

        /// <summary>A new player logs in as a guest, names itself and reaches the main menu.</summary>
        protected void LoginAsGuest(string name = "Rex")
        {
            Do("wait 2", "press OnButtonDeviceLogIn", "wait 1", "type NameInput " + name, "press OnBtnSetName", "wait 3");
        }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
        }
    }
}

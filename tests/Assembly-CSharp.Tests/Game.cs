using System;
using System.IO;
using Host;
using UnityEngine;

namespace GameTests
{
    // A test's game: its own save folder, booted and driven through the start's own code and commands.
    public class Game : IDisposable
    {
        public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        public Game()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
        }

        // Boots and waits on the main screen.
        public Game Boot()
        {
            GameStart.Boot();
            Run("wait 5");
            return this;
        }

        // Runs start commands, one a line; returns what they print.
        public string Run(string commands)
        {
            StringWriter output = new StringWriter();
            foreach (string line in commands.Split('\n'))
            {
                GameStart.Execute(line, output);
            }
            return output.ToString();
        }

        public int Errors
        {
            get { return EngineLoop.ErrorCount; }
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            if (Directory.Exists(SaveFolder))
            {
                Directory.Delete(SaveFolder, true);
            }
        }
    }
}

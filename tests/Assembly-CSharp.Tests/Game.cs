using System;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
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

        // The saved PlayerData store.
        public string SaveFile
        {
            get { return Path.Combine(SaveFolder, "PlayerData.json"); }
        }

        public JsonNode Save()
        {
            return JsonNode.Parse(File.ReadAllText(SaveFile));
        }

        // Between boots: edits a part of the save as an earlier day (or the player's clock) left it.
        public void EditSave(string part, Action<JsonNode> edit)
        {
            JsonNode save = Save();
            edit(save[part]);
            File.WriteAllText(SaveFile, save.ToJsonString());
        }

        // The number that follows the pattern in what show prints.
        public static float Number(string screen, string pattern)
        {
            return float.Parse(Regex.Match(screen, pattern + @"(-?[\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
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

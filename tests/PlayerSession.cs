using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;

namespace Tests
{
    /// <summary>
    /// Runs the player (the program's start) in its own process on a fresh data folder, feeds it
    /// the host's commands, and returns what it printed. Each game starts clean, as the player does.
    /// </summary>
    public sealed class PlayerSession
    {
        public readonly string dataPath;

        public int exitCode;
        public string output;
        public string errors;

        /// <summary>A given dataPath runs the game again on an earlier session's data, as after a restart.</summary>
        public PlayerSession(string dataPath = null)
        {
            this.dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>The profile file of the data folder: the save slots.</summary>
        public string saveFile
        {
            get { return Path.Combine(dataPath, "Save", "Data", "datas.json"); }
        }

        /// <summary>A player with a save slot made through the game: New Game, the first slot, Confirm.</summary>
        public static PlayerSession WithNewSave()
        {
            return new PlayerSession().Run("wait 2", "click New Game", "click Slot_0", "click Confirm", "wait 2", "quit");
        }

        /// <summary>Changes the first save slot as a player who had played more would have it.</summary>
        public PlayerSession ChangeSave(Action<JsonNode> change)
        {
            JsonNode pack = JsonNode.Parse(File.ReadAllText(saveFile));
            change(pack["saveDatas"][0]);
            File.WriteAllText(saveFile, pack.ToJsonString());
            return this;
        }

        /// <summary>Marks every tutorial of a save slot as done.</summary>
        public static void FinishTutorials(JsonNode save)
        {
            foreach (JsonNode tutorial in save["tutorials"].AsArray())
            {
                tutorial["isOver"] = true;
            }
        }

        public PlayerSession Run(params string[] commands)
        {
            string player = Path.Combine(AppContext.BaseDirectory, "Player.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            info.ArgumentList.Add(player);
            info.ArgumentList.Add("--data");
            info.ArgumentList.Add(dataPath);
            using (Process process = Process.Start(info))
            {
                var stderr = process.StandardError.ReadToEndAsync();
                foreach (string command in commands)
                {
                    process.StandardInput.WriteLine(command);
                }
                process.StandardInput.Close();
                output = process.StandardOutput.ReadToEnd();
                errors = stderr.Result;
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                }
                exitCode = process.ExitCode;
            }
            return this;
        }
    }
}

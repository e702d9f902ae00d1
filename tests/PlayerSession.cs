using System;
using System.Diagnostics;
using System.IO;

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
